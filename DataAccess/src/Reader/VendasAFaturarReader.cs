/*
 * Lists a client's sales notes for one agricultural year that no invoice item references yet,
 * turned into billable lines. It runs two database queries. The first reads the open notes with
 * company, client and year names. The second reads all items of those notes with their stock item,
 * unit, contract and storage place names. The lines are then assembled in memory, one per note.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Sales invoices of a client and crop year that no invoice (fatura) carries yet, one line per
    /// note priced as the invoice factory prices it: net value over the total quantity of its items.
    /// </summary>
    public class VendasAFaturarReader : BasicReader
    {
        /// <summary>
        /// This label marks invoice items whose origin is a sales note. It is used both in the
        /// exclusion filter and on each produced line, so those two uses stay consistent.
        /// </summary>
        public const string NotaFiscalDeSaida = "NF DE SAÍDA";

        public VendasAFaturarDTO Lista(int idAnoAgricola, int idCliente)
        {
            // This deferred query is not run by itself; it becomes part of the next query's
            // filter. As a result, a note leaves this list as soon as any invoice item points at
            // it.
            var faturadas = Db.GetTable<ItemDeFaturaEntity>().Where(i => i.TipoDeOrigem == NotaFiscalDeSaida).Select(i => i.IdOrigem);
            // These are inner joins, so a note whose company, client or year row is missing is not
            // listed.
            var notas = (from nota in Db.GetTable<NotaFiscalDeSaidaEntity>()
                         join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                         join ano in Db.GetTable<AnoAgricolaEntity>() on nota.IdAnoAgricola equals ano.Id
                         where nota.IdAnoAgricola == idAnoAgricola && nota.IdCliente == idCliente && !faturadas.Contains(nota.Id)
                         orderby nota.DataDeSaida, nota.NumeroNotaFiscal
                         select new { nota, NomeDaEmpresa = empresa.Nome, NomeDoCliente = cliente.Nome, ano.AnoFormatado }).ToList();

            // The items of all listed notes are read in one query and matched to their notes in
            // memory below.
            var ids = notas.Select(n => n.nota.Id).ToList();
            var itens = (from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                         join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItem equals itemDeEstoque.Id into itensDeEstoque
                         from itemDeEstoque in itensDeEstoque.DefaultIfEmpty()
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>() on item.IdContratoDeVendaDeGraos equals contrato.Id into contratos
                         from contrato in contratos.DefaultIfEmpty()
                         join local in Db.GetTable<LocalDeArmazenagemEntity>() on item.IdLocalDeArmazenagem equals local.Id into locais
                         from local in locais.DefaultIfEmpty()
                         where ids.Contains(item.IdNota)
                         orderby item.Id
                         select new { item, NomeDoItem = itemDeEstoque.Nome, unidade.Abreviatura, NumeroDoContrato = contrato.Numero, NomeDoLocal = local.Nome }).ToList();

            var dto = new VendasAFaturarDTO
            {
                Itens = notas.Select(n =>
                {
                    // Items keep their id order, so primeiro is the lowest-id item. Its stock
                    // item, storage place, unit and names stand for the whole note.
                    var itensDaNota = itens.Where(i => i.item.IdNota == n.nota.Id).ToList();
                    var primeiro = itensDaNota.FirstOrDefault();
                    // The contract comes from the first item that has one, which need not be
                    // primeiro.
                    var contrato = itensDaNota.FirstOrDefault(i => i.item.IdContratoDeVendaDeGraos.HasValue);
                    var quantidade = itensDaNota.Sum(i => i.item.Quantidade);
                    // The unit price is the net value divided by the summed quantity, rounded to 8
                    // decimals. For example, 1000 over items totalling 30 gives 33.33333333. With
                    // zero quantity, such as a note without items, the whole net value is used as
                    // the price.
                    return new VendasAFaturarDTO.Item
                    {
                        TipoDeOrigem = NotaFiscalDeSaida,
                        IdOrigem = n.nota.Id,
                        IdAnoAgricola = idAnoAgricola,
                        IdItemDeEstoque = primeiro?.item.IdItem,
                        IdCliente = n.nota.IdCliente,
                        IdContrato = contrato?.item.IdContratoDeVendaDeGraos,
                        IdEmpresa = n.nota.IdEmpresa,
                        DataDaOperacao = n.nota.DataDeSaida,
                        TipoDeDocumento = "NF",
                        NumeroDoDocumento = string.Format("{0}/{1}", n.nota.NumeroNotaFiscal, n.nota.SerieNotaFiscal),
                        IdLocalOrigem = primeiro?.item.IdLocalDeArmazenagem,
                        UnidadeDeMedida = primeiro?.Abreviatura,
                        Quantidade = quantidade,
                        PrecoUnitario = quantidade == 0 ? n.nota.ValorLiquido : decimal.Round(n.nota.ValorLiquido / quantidade, 8),
                        ValorTotal = n.nota.ValorLiquido,
                        NomeDoAnoAgricola = n.AnoFormatado,
                        NomeDoItemDeEstoque = primeiro?.NomeDoItem,
                        NomeDaEmpresa = n.NomeDaEmpresa,
                        NomeDoCliente = n.NomeDoCliente,
                        NumeroDoContrato = contrato?.NumeroDoContrato,
                        NomeDoLocalDeOrigem = primeiro?.NomeDoLocal
                    };
                }).ToList()
            };
            dto.Normaliza();
            return dto;
        }
    }
}
