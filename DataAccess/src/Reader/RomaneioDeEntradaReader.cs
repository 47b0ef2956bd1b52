/*
 * ConsultaRomaneio loads one reception ticket in a single joined query, copies the entity's
 * columns and the looked-up names into a DTO, and then runs a second query for its grading
 * discounts. ConsultaIds matches outside tickets to registered ones. It loads candidates by origin
 * ticket number, compares the harvest in memory, and writes the found Id back onto the objects
 * passed in.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the grain reception tickets with the names of their place, item, crop year, producer,
    /// freight account and cost centre, their weighing and their grading discounts.
    /// </summary>
    public class RomaneioDeEntradaReader : BasicReader
    {
        public RomaneioDeEntradaDTO ConsultaRomaneio(int idRomaneio)
        {
            // Place, item and crop year are inner joins, so a ticket missing any of them is not
            // found and the method returns null. Producer, weighing, lot, freight account and cost
            // centre are left joins, so their names or entities may be null.
            var r = (from romaneio in Db.GetTable<RomaneioDeEntradaEntity>()
                     join local in Db.GetTable<LocalDeArmazenagemEntity>() on romaneio.IdLocalDeArmazenagem equals local.Id
                     join item in Db.GetTable<ItemDeEstoqueEntity>() on romaneio.IdItemDeEstoque equals item.Id
                     join ano in Db.GetTable<AnoAgricolaEntity>() on romaneio.IdAnoAgricola equals ano.Id
                     join produtor in Db.GetTable<ClienteFornecedorEntity>() on romaneio.IdProdutor equals produtor.Id into produtores
                     from produtor in produtores.DefaultIfEmpty()
                     join pesagem in Db.GetTable<PesagemEntity>() on romaneio.IdPesagem equals pesagem.Id into pesagens
                     from pesagem in pesagens.DefaultIfEmpty()
                     join lote in Db.GetTable<LoteDeEstoqueEntity>() on romaneio.IdLote equals lote.Id into lotes
                     from lote in lotes.DefaultIfEmpty()
                     join conta in Db.GetTable<ContaContabilEntity>() on romaneio.IdContaDebitoFrete equals conta.Id into contas
                     from conta in contas.DefaultIfEmpty()
                     join centro in Db.GetTable<CentroDeCustoEntity>() on romaneio.IdCentroDeCustoFrete equals centro.Id into centros
                     from centro in centros.DefaultIfEmpty()
                     where romaneio.Id == idRomaneio
                     select new
                     {
                         // The whole entity is selected, along with the weighing and lot entities,
                         // because the DTO copies many of their columns.
                         romaneio,
                         NomeDoLocal = local.Nome,
                         NomeDoItem = item.Nome,
                         ano.AnoFormatado,
                         NomeDoProdutor = produtor.Nome,
                         pesagem,
                         lote,
                         NomeDaConta = conta.Nome,
                         NomeDoCentro = centro.Nome
                     }).FirstOrDefault();
            // Null means the id matched no ticket, or one of the inner joins failed.
            if (r == null)
                return null;

            var rom = r.romaneio;
            // DescricaoDaPesagem pads the ticket number to six digits and adds the entry date and
            // time. For example, ticket 42 gives "000042 - " followed by dd/MM/yyyy HH:mm.
            var dto = new RomaneioDeEntradaDTO
            {
                Id = rom.Id,
                TimeStamp = rom.TimeStamp,
                DataDaEntrada = rom.DataDaEntrada,
                HoraDaEntrada = rom.HoraDaEntrada,
                IdLocalDeArmazenagem = rom.IdLocalDeArmazenagem,
                IdPesagem = rom.IdPesagem,
                DescricaoDaPesagem = r.pesagem == null ? null : string.Format("{0:000000} - {1:dd/MM/yyyy HH:mm}", r.pesagem.NumeroDoTicket, r.pesagem.DataEHoraDaEntrada),
                PlacaDoVeiculo1 = r.pesagem?.PrimeiraPlaca,
                PlacaDoVeiculo2 = r.pesagem?.SegundaPlaca,
                NomeDoMotorista = rom.NomeDoMotorista,
                IdItemDeEstoque = rom.IdItemDeEstoque,
                Lote = r.lote == null ? null : new RomaneioDeEntradaDTO.LoteDTO { Id = r.lote.Id, TimeStamp = r.lote.TimeStamp, Numero = r.lote.Numero, DataDeValidade = r.lote.DataDeValidade },
                IdAnoAgricola = rom.IdAnoAgricola,
                AnoFormatado = r.AnoFormatado,
                Safra = rom.Safra,
                TipoDeOrigem = rom.TipoDeOrigem,
                IdLavoura = rom.IdLavoura,
                IdFazenda = rom.IdFazenda,
                IdProdutor = rom.IdProdutor,
                NomeDoProdutor = r.NomeDoProdutor,
                NumeroRomaneioOrigem = rom.NumeroRomaneioOrigem,
                NumeroNotaFiscalOrigem = rom.NumeroNotaFiscalOrigem,
                IdTabelaDeClassificacao = rom.IdTabelaDeClassificacao,
                IdUsuario = rom.IdUsuario,
                PesoBruto = rom.PesoBruto,
                Tara = rom.Tara,
                PesoLiquido = rom.PesoLiquido,
                PesoDesconto = rom.PesoDesconto,
                PesoLimpoESeco = rom.PesoLimpoESeco,
                Observacoes = rom.Observacoes,
                ValorUnitario = rom.ValorUnitario,
                NomeDoLocalDeArmazenagem = r.NomeDoLocal,
                NomeDoItemDeEstoque = r.NomeDoItem,
                IdTransportadora = rom.IdTransportadora,
                NumeroDoConhecimento = rom.NumeroDoConhecimento,
                PesoBaseFrete = rom.PesoBaseFrete,
                FretePorTonelada = rom.FretePorTonelada,
                ValorBrutoFrete = rom.ValorBrutoFrete,
                PesoBaseDescontoFrete = rom.PesoBaseDescontoFrete,
                PrecoReferenciaDescontoFrete = rom.PrecoReferenciaDescontoFrete,
                ValorDescontoFrete = rom.ValorDescontoFrete,
                ValorLiquidoFrete = rom.ValorLiquidoFrete,
                DataFechamentoFrete = rom.DataFechamentoFrete,
                IdContaDebitoFrete = rom.IdContaDebitoFrete,
                DescricaoDaContaDebitoFrete = r.NomeDaConta,
                IdCentroDeCustoFrete = rom.IdCentroDeCustoFrete,
                NomeDoCentroDeCustoFrete = r.NomeDoCentro,
                IdDeterminacaoDeUmidade = rom.IdDeterminacaoDeUmidade,
                PMSUmido = rom.PMSUmido,
                PMSSeco = rom.PMSSeco,
                DeclarouSojaIntacta = rom.DeclarouSojaIntacta,
                NumeroTesteSojaIntacta = rom.NumeroTesteSojaIntacta,
                TesteSojaIntactaPositivo = rom.TesteSojaIntactaPositivo,
                NumeroDeContentores = rom.NumeroDeContentores,
                PesoPorContentor = rom.PesoPorContentor,
                QuantidadeDescartePreLimpeza = rom.QuantidadeDescartePreLimpeza,
                QuantidadeDescarteDeColheita = rom.QuantidadeDescarteDeColheita,
                QuantidadeDescarteDeEmbalamento = rom.QuantidadeDescarteDeEmbalamento
            };
            // The left join keeps a discount whose grading variable no longer exists. Its
            // NomeDoParametro is then null. Discounts are ordered by the variable's sequence.
            dto.Descontos = (from desconto in Db.GetTable<DescontoDeRomaneioDeEntradaEntity>()
                             join variavel in Db.GetTable<VariavelDeClassificacaoDeGraosEntity>() on desconto.IdVariavel equals variavel.Id into variaveis
                             from variavel in variaveis.DefaultIfEmpty()
                             where desconto.IdRomaneio == idRomaneio
                             orderby variavel.Sequencia
                             select new RomaneioDeEntradaDTO.Desconto
                             {
                                 // These rows are returned as stored, and no discount value is
                                 // recomputed here.
                                 Id = desconto.Id,
                                 IdRomaneio = desconto.IdRomaneio,
                                 IdVariavel = desconto.IdVariavel,
                                 NomeDoParametro = variavel.Nome,
                                 PesoBase = desconto.PesoBase,
                                 PercentagemObservada = desconto.PercentagemObservada,
                                 PercentagemDesconto = desconto.PercentagemDesconto,
                                 PesoDesconto = desconto.PesoDesconto,
                                 IsDescontoFixado = desconto.IsDescontoFixado,
                                 Tipo = desconto.Tipo
                             }).ToList();
            // The discount list is an empty list, not null, when the ticket has no discounts.
            return dto;
        }

        /// <summary>
        /// Fills each outside ticket with the Id of the reception ticket registered from it (same
        /// ticket number of origin and harvest), or 0 when none was.
        /// </summary>
        public void ConsultaIds(IEnumerable<RomaneioZalratiaDTO> romaneios)
        {
            // A null argument changes nothing.
            if (romaneios == null)
                return;
            // The input is materialised once because it is enumerated twice. The Id assignments
            // must land on the same objects the caller holds.
            var lista = romaneios.ToList();
            // Only the ticket numbers narrow the query, and the harvest is compared in memory
            // below.
            var numeros = lista.Select(r => (int?)r.NumeroDoRomaneio).Distinct().ToList();
            // One query serves the whole batch instead of one query per outside ticket.
            var registrados = Db.GetTable<RomaneioDeEntradaEntity>()
                .Where(r => numeros.Contains(r.NumeroRomaneioOrigem))
                .Select(r => new { r.Id, r.NumeroRomaneioOrigem, r.Safra })
                .ToList();
            // Each Id is overwritten: with 0 when no registered ticket has the same number and
            // harvest, or with the first match in the returned order when several do.
            foreach (var romaneio in lista)
                romaneio.Id = registrados.Where(r => r.NumeroRomaneioOrigem == romaneio.NumeroDoRomaneio && r.Safra == romaneio.Safra)
                    .Select(r => r.Id).FirstOrDefault();
        }
    }
}
