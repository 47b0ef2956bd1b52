/*
 * Lists uncancelled weighings with a positive net weight whose remaining weight, under one of
 * three rules, is still above zero. Each public method picks the movement types and the rule.
 * Lista reads the weighings with scale, item, unit and field details, then asks
 * VinculoDePesagemReader for their links. It totals, per weighing, the weight linked to
 * NotaFiscalDeSaida documents and to every other document, and applies the rule to those totals.
 * The result is in ticket order.
 */
using System.Collections.Generic;
using System.Linq;
using Constants.Constants;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Finished, uncancelled weighings whose net weight is not yet all taken by linked documents:
    /// receptions against incoming documents, shipments against outgoing ones, and receptions
    /// still to be shipped out (outgoing documents).
    /// </summary>
    public class SumariosDePesagensReader : BasicReader
    {
        public SumariosDePesagensDTO ListaPesagensDeRecepcaoComSaldoAVincular()
        {
            // RecepcaoExpedicao weighings enter each of the three lists; here the balance is net
            // weight less the weight that entry-side documents take.
            return Lista(new[] { TiposDeMovimentacaoEmBalancas.Recepcao, TiposDeMovimentacaoEmBalancas.RecepcaoExpedicao }, p => p.PesoLiquido - p.PesoVinculadoEntrada);
        }

        public SumariosDePesagensDTO ListaPesagensDeExpedicaoComSaldoAVincular()
        {
            // Shipments are measured against the weight linked to NotaFiscalDeSaida documents.
            return Lista(new[] { TiposDeMovimentacaoEmBalancas.Expedicao, TiposDeMovimentacaoEmBalancas.RecepcaoExpedicao }, p => p.PesoLiquido - p.PesoVinculadoSaida);
        }

        public SumariosDePesagensDTO ListaPesagensDeRecepcaoComSaldoDeSaidaAVincular()
        {
            // Uses the same types as the first list but measures against outgoing links, so a
            // reception fully linked on entry can still appear here.
            return Lista(new[] { TiposDeMovimentacaoEmBalancas.Recepcao, TiposDeMovimentacaoEmBalancas.RecepcaoExpedicao }, p => p.PesoLiquido - p.PesoVinculadoSaida);
        }

        private SumariosDePesagensDTO Lista(string[] tipos, System.Func<SumariosDePesagensDTO.Pesagem, decimal> saldo)
        {
            // Every join after the scale is an outer join, so a weighing without an item, unit,
            // field, plot or variety is kept with nulls; the nullable casts let those missing rows
            // come back as null.
            var pesagens = (from pesagem in Db.GetTable<PesagemEntity>()
                            join balanca in Db.GetTable<BalancaEntity>() on pesagem.IdBalanca equals balanca.Id
                            join item in Db.GetTable<ItemDeEstoqueEntity>() on pesagem.IdItemDeEstoque equals item.Id into itens
                            from item in itens.DefaultIfEmpty()
                            join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                            from unidade in unidades.DefaultIfEmpty()
                            join lavoura in Db.GetTable<Lavoura>() on pesagem.IdLavoura equals lavoura.Id into lavouras
                            from lavoura in lavouras.DefaultIfEmpty()
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                            from talhao in talhoes.DefaultIfEmpty()
                            join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                            from variedade in variedades.DefaultIfEmpty()
                            where tipos.Contains(pesagem.TipoDeMovimentacao) && pesagem.DataEHoraDoCancelamento == null
                                  && pesagem.PesoLiquido != null && pesagem.PesoLiquido > 0
                            orderby pesagem.DataEHoraDaEmissaoDoTicket, pesagem.NumeroDoTicket
                            select new
                            {
                                // Below, gross weight is the larger of the entry and exit readings
                                // and tare the smaller, with a missing reading counted as 0; e.g.
                                // 42000 in and 15000 out give gross 42000 and tare 15000. The
                                // ticket date falls back to exit time, then entry time, then
                                // DateTime's default.
                                pesagem,
                                balanca.Prefixo,
                                NomeDoItem = item.Nome,
                                IdUnidade = (int?)unidade.Id,
                                unidade.Abreviatura,
                                IdLavoura = (int?)lavoura.Id,
                                CodigoDoTalhao = talhao.Codigo,
                                NomeDaVariedade = variedade.Nome,
                                Area = (decimal?)lavoura.Area
                            }).ToList()
                .Select(p => new SumariosDePesagensDTO.Pesagem
                {
                    IdPesagem = p.pesagem.Id,
                    TipoDeMovimentacao = p.pesagem.TipoDeMovimentacao,
                    PrefixoDaBalanca = p.Prefixo,
                    NumeroDoTicket = p.pesagem.NumeroDoTicket,
                    DataEHoraDaEmissaoDoTicket = p.pesagem.DataEHoraDaEmissaoDoTicket ?? p.pesagem.DataEHoraDaSaida ?? p.pesagem.DataEHoraDaEntrada ?? default(System.DateTime),
                    NomeDoMotorista = p.pesagem.NomeDoMotorista,
                    PrimeiraPlaca = p.pesagem.PrimeiraPlaca,
                    SegundaPlaca = p.pesagem.SegundaPlaca,
                    PesoBruto = System.Math.Max(p.pesagem.PesoNaEntrada ?? 0, p.pesagem.PesoNaSaida ?? 0),
                    Tara = System.Math.Min(p.pesagem.PesoNaEntrada ?? 0, p.pesagem.PesoNaSaida ?? 0),
                    PesoLiquido = p.pesagem.PesoLiquido ?? 0,
                    IdItemDeEstoque = p.pesagem.IdItemDeEstoque,
                    NomeDoItemDeEstoque = p.NomeDoItem,
                    IdUnidadeDeMedida = p.IdUnidade,
                    AbreviaturaDaUnidadeDeMedida = p.Abreviatura,
                    LavouraDeOrigem = p.IdLavoura.HasValue ? new SumariosDePesagensDTO.Lavoura
                    {
                        IdLavoura = p.IdLavoura.Value,
                        CodigoDoTalhao = p.CodigoDoTalhao,
                        NomeDaVariedade = p.NomeDaVariedade,
                        AreaPlantada = p.Area ?? 0
                    } : null
                }).ToList();

            // Links are fetched once for all listed weighings and matched to each weighing in
            // memory below.
            var vinculos = new VinculoDePesagemReader().ListaVinculos(pesagens.Select(p => p.IdPesagem).ToList());
            foreach (var pesagem in pesagens)
            {
                var documentos = vinculos.Where(v => v.IdPesagem == pesagem.IdPesagem).ToList();
                pesagem.NumeroDeDocumentosVinculados = documentos.Count;
                pesagem.PesoVinculadoSaida = documentos.Where(v => v.TipoDeDocumento == VinculoDePesagemReader.NotaFiscalDeSaida).Sum(v => v.PesoVinculado);
                // Anything that is not NotaFiscalDeSaida counts as entry, so each link lands in
                // exactly one of the two totals; e.g. 10000 net with 6000 linked to an incoming
                // document leaves 4000 to link on entry.
                pesagem.PesoVinculadoEntrada = documentos.Where(v => v.TipoDeDocumento != VinculoDePesagemReader.NotaFiscalDeSaida).Sum(v => v.PesoVinculado);
            }
            // Weighings whose balance is zero or negative, such as ones linked beyond their net
            // weight, are left out.
            return new SumariosDePesagensDTO { Pesagens = pesagens.Where(p => saldo(p) > 0).ToList() };
        }
    }
}
