/*
 * Loads and saves grain reception tickets, each with its list of grading discounts, through the
 * LINQ to SQL tables on Db. ConsultaRomaneio projects the ticket columns into the BO, sets Id
 * afterwards, and then reads the discounts in a separate query. SalvaRomaneio queues the ticket
 * insert or update and reconciles the stored discounts against the BO's list. Each discount row is
 * tied to the ticket entity by a PropertyChanged handler, which copies the ticket's Id into the
 * row when the entity reports an Id change. Nothing is written until the caller calls
 * SubmitChanges.
 */
using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Grain reception tickets with their grading discounts. Saving queues the writes for the
    /// caller's SubmitChanges; the Id of a new ticket reaches its discounts when it is inserted.
    /// </summary>
    public class RomaneioDeEntradaRepository : RepositoryBase, IRomaneioDeEntradaRepository
    {
        /// <summary> Null when there is no such ticket. </summary>
        public RomaneioDeEntradaBO ConsultaRomaneio(int idRomaneio)
        {
            // The filter runs in the database, and FirstOrDefault yields either one ticket BO or
            // null.
            var romaneio = (from r in Db.GetTable<RomaneioDeEntradaEntity>()
                            where r.Id == idRomaneio
                            select new RomaneioDeEntradaBO
                            {
                               TimeStamp = r.TimeStamp,
                                DataDaEntrada = r.DataDaEntrada,
                                HoraDaEntrada = r.HoraDaEntrada,
                                IdLocalDeArmazenagem = r.IdLocalDeArmazenagem,
                                IdPesagem = r.IdPesagem,
                                NomeDoMotorista = r.NomeDoMotorista,
                                IdItemDeEstoque = r.IdItemDeEstoque,
                                IdLote = r.IdLote,
                                IdAnoAgricola = r.IdAnoAgricola,
                                Safra = r.Safra,
                                TipoDeOrigem = r.TipoDeOrigem,
                                IdLavoura = r.IdLavoura,
                                IdFazenda = r.IdFazenda,
                                IdProdutor = r.IdProdutor,
                                NumeroRomaneioOrigem = r.NumeroRomaneioOrigem,
                                NumeroNotaFiscalOrigem = r.NumeroNotaFiscalOrigem,
                                IdTabelaDeClassificacao = r.IdTabelaDeClassificacao,
                                IdUsuario = r.IdUsuario,
                                NumeroDeContentores = r.NumeroDeContentores,
                                PesoPorContentor = r.PesoPorContentor,
                                PesoBruto = r.PesoBruto,
                                Tara = r.Tara,
                                PesoLiquido = r.PesoLiquido,
                                PesoDesconto = r.PesoDesconto,
                                PesoLimpoESeco = r.PesoLimpoESeco,
                                Observacoes = r.Observacoes,
                                ValorUnitario = r.ValorUnitario,
                                IdTransportadora = r.IdTransportadora,
                                NumeroDoConhecimento = r.NumeroDoConhecimento,
                                PesoBaseFrete = r.PesoBaseFrete,
                                FretePorTonelada = r.FretePorTonelada,
                                ValorBrutoFrete = r.ValorBrutoFrete,
                                PesoBaseDescontoFrete = r.PesoBaseDescontoFrete,
                                PrecoReferenciaDescontoFrete = r.PrecoReferenciaDescontoFrete,
                                ValorDescontoFrete = r.ValorDescontoFrete,
                                ValorLiquidoFrete = r.ValorLiquidoFrete,
                                DataFechamentoFrete = r.DataFechamentoFrete,
                                IdContaDebitoFrete = r.IdContaDebitoFrete,
                                IdCentroDeCustoFrete = r.IdCentroDeCustoFrete,
                                IdDeterminacaoDeUmidade = r.IdDeterminacaoDeUmidade,
                                PMSUmido = r.PMSUmido,
                                PMSSeco = r.PMSSeco,
                                DeclarouSojaIntacta = r.DeclarouSojaIntacta,
                                QuantidadeDescartePreLimpeza = r.QuantidadeDescartePreLimpeza,
                                QuantidadeDescarteDeColheita = r.QuantidadeDescarteDeColheita,
                                QuantidadeDescarteDeEmbalamento = r.QuantidadeDescarteDeEmbalamento,
                                NumeroTesteSojaIntacta = r.NumeroTesteSojaIntacta,
                                TesteSojaIntactaPositivo = r.TesteSojaIntactaPositivo,
                                IdAutorizacaoDePagamentoDoFrete = r.IdAutorizacaoDePagamentoDoFrete
                            }).FirstOrDefault();
            // For an unknown id the method returns here, so neither the Id assignment nor the
            // discount query runs.
            if (romaneio == null) return null;
            // The BO overrides Id with a getter only, which a projection cannot assign.
            romaneio.Id = idRomaneio;

            // Discounts are filtered by idRomaneio and ordered by ascending Id, then handed to
            // AdicionaDescontos as one list. IdRomaneio is not among the projected fields.
            romaneio.AdicionaDescontos((from d in Db.GetTable<DescontoDeRomaneioDeEntradaEntity>()
                                        where d.IdRomaneio == idRomaneio
                                        orderby d.Id
                                        select new RomaneioDeEntradaBO.Desconto
                                        {
                                Id = d.Id,
                                TimeStamp = d.TimeStamp,
                                IdVariavel = d.IdVariavel,
                                PesoBase = d.PesoBase,
                                PercentagemObservada = d.PercentagemObservada,
                                PercentagemDesconto = d.PercentagemDesconto,
                                PesoDesconto = d.PesoDesconto,
                                Tipo = d.Tipo,
                                IsDescontoFixado = d.IsDescontoFixado
                                        }).ToList());
            return romaneio;
        }

        /// <summary>
        /// Writes the ticket and makes its stored discounts exactly the BO's: new ones are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void SalvaRomaneio(RomaneioDeEntradaBO romaneio)
        {
            var romaneios = Db.GetTable<RomaneioDeEntradaEntity>();
            RomaneioDeEntradaEntity entity;
            // Id 0 marks a ticket not yet stored: a new entity is queued for insert, and its Id is
            // known only after the caller submits.
            if (romaneio.Id == 0)
            {
                entity = new RomaneioDeEntradaEntity();
                romaneios.InsertOnSubmit(entity);
            }
            else
            {
                // An existing ticket is loaded as a tracked entity, so the assignments below
                // become an update; an unknown Id throws before this call queues anything.
                entity = romaneios.FirstOrDefault(r => r.Id == romaneio.Id);
                if (entity == null) throw new Exception("Romaneio não encontrado!");
            }
            entity.DataDaEntrada = romaneio.DataDaEntrada;
            entity.HoraDaEntrada = romaneio.HoraDaEntrada;
            entity.IdLocalDeArmazenagem = romaneio.IdLocalDeArmazenagem;
            entity.IdPesagem = romaneio.IdPesagem;
            entity.NomeDoMotorista = romaneio.NomeDoMotorista;
            entity.IdItemDeEstoque = romaneio.IdItemDeEstoque;
            entity.IdLote = romaneio.IdLote;
            entity.IdAnoAgricola = romaneio.IdAnoAgricola;
            entity.Safra = romaneio.Safra;
            entity.TipoDeOrigem = romaneio.TipoDeOrigem;
            entity.IdLavoura = romaneio.IdLavoura;
            entity.IdFazenda = romaneio.IdFazenda;
            entity.IdProdutor = romaneio.IdProdutor;
            entity.NumeroRomaneioOrigem = romaneio.NumeroRomaneioOrigem;
            entity.NumeroNotaFiscalOrigem = romaneio.NumeroNotaFiscalOrigem;
            entity.IdTabelaDeClassificacao = romaneio.IdTabelaDeClassificacao;
            entity.IdUsuario = romaneio.IdUsuario;
            entity.NumeroDeContentores = romaneio.NumeroDeContentores;
            entity.PesoPorContentor = romaneio.PesoPorContentor;
            entity.PesoBruto = romaneio.PesoBruto;
            entity.Tara = romaneio.Tara;
            entity.PesoLiquido = romaneio.PesoLiquido;
            entity.PesoDesconto = romaneio.PesoDesconto;
            entity.PesoLimpoESeco = romaneio.PesoLimpoESeco;
            entity.Observacoes = romaneio.Observacoes;
            entity.ValorUnitario = romaneio.ValorUnitario;
            entity.IdTransportadora = romaneio.IdTransportadora;
            entity.NumeroDoConhecimento = romaneio.NumeroDoConhecimento;
            entity.PesoBaseFrete = romaneio.PesoBaseFrete;
            entity.FretePorTonelada = romaneio.FretePorTonelada;
            entity.ValorBrutoFrete = romaneio.ValorBrutoFrete;
            entity.PesoBaseDescontoFrete = romaneio.PesoBaseDescontoFrete;
            entity.PrecoReferenciaDescontoFrete = romaneio.PrecoReferenciaDescontoFrete;
            entity.ValorDescontoFrete = romaneio.ValorDescontoFrete;
            entity.ValorLiquidoFrete = romaneio.ValorLiquidoFrete;
            entity.DataFechamentoFrete = romaneio.DataFechamentoFrete;
            entity.IdContaDebitoFrete = romaneio.IdContaDebitoFrete;
            entity.IdCentroDeCustoFrete = romaneio.IdCentroDeCustoFrete;
            entity.IdDeterminacaoDeUmidade = romaneio.IdDeterminacaoDeUmidade;
            entity.PMSUmido = romaneio.PMSUmido;
            entity.PMSSeco = romaneio.PMSSeco;
            entity.DeclarouSojaIntacta = romaneio.DeclarouSojaIntacta;
            entity.QuantidadeDescartePreLimpeza = romaneio.QuantidadeDescartePreLimpeza;
            entity.QuantidadeDescarteDeColheita = romaneio.QuantidadeDescarteDeColheita;
            entity.QuantidadeDescarteDeEmbalamento = romaneio.QuantidadeDescarteDeEmbalamento;
            entity.NumeroTesteSojaIntacta = romaneio.NumeroTesteSojaIntacta;
            entity.TesteSojaIntactaPositivo = romaneio.TesteSojaIntactaPositivo;
            entity.IdAutorizacaoDePagamentoDoFrete = romaneio.IdAutorizacaoDePagamentoDoFrete;
            Copia(romaneio.TimeStamp, entity.TimeStamp);
            // Changes the entity reports after this point, including on submit, reach the BO's
            // EntityChanged handler.
            entity.PropertyChanged += romaneio.EntityChanged;

            var descontos = Db.GetTable<DescontoDeRomaneioDeEntradaEntity>();
            // For a new ticket nothing is stored yet. Otherwise every stored discount row for the
            // ticket is keyed by Id; the loop removes the matched ones, and whatever remains is
            // deleted.
            var gravados = romaneio.Id == 0 ? new Dictionary<int, DescontoDeRomaneioDeEntradaEntity>() : descontos.Where(d => d.IdRomaneio == romaneio.Id).ToDictionary(d => d.Id);
            foreach (var desconto in romaneio.Descontos)
            {
                DescontoDeRomaneioDeEntradaEntity linha;
                // Unlike a mismatched Id elsewhere, a non-zero Id with no stored row here does not
                // throw; it is inserted as a new row. A repeated Id in the BO also becomes a new
                // row the second time, because the first occurrence already removed it.
                if (desconto.Id == 0 || !gravados.TryGetValue(desconto.Id, out linha))
                {
                    linha = new DescontoDeRomaneioDeEntradaEntity();
                    descontos.InsertOnSubmit(linha);
                }
                else
                    gravados.Remove(desconto.Id);
                // The row first takes the discount's own IdRomaneio. For a new ticket, the handler
                // below overwrites it with the entity's Id when that Id changes.
                linha.IdRomaneio = desconto.IdRomaneio;
                linha.IdVariavel = desconto.IdVariavel;
                linha.PesoBase = desconto.PesoBase;
                linha.PercentagemObservada = desconto.PercentagemObservada;
                linha.PercentagemDesconto = desconto.PercentagemDesconto;
                linha.PesoDesconto = desconto.PesoDesconto;
                linha.Tipo = desconto.Tipo;
                linha.IsDescontoFixado = desconto.IsDescontoFixado;
                var registro = linha;
                // One handler is added to the ticket entity per discount. It reacts only to a
                // change reported for Id, which is how rows queued before the ticket existed
                // receive its Id; for an existing ticket the Id does not change, so the handler
                // does nothing.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdRomaneio = entity.Id; };
                // Changes the discount row reports reach the BO discount's EntityChanged handler.
                linha.PropertyChanged += desconto.EntityChanged;
            }
            // Example: stored discounts 3 and 4, and a BO holding 3, 9 and one discount with Id 0.
            // Row 3 is updated, 9 and the Id 0 discount are inserted as new rows, and only 4 is
            // deleted.
            if (gravados.Any()) descontos.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
