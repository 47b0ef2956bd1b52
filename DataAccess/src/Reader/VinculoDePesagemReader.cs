/*
 * Collects, for a set of weighings, every linked sales note, purchase note and grain reception
 * ticket. Each becomes one link with its type label, number, date and weight, and all links are
 * merged into one list ordered by date. Three separate queries run, one per document type. The
 * single-weighing overload wraps its id in a list.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The documents linked to weighings and the weight each one takes from them: sales invoices
    /// (outgoing weight, the quantity of their items), purchase invoices (incoming weight, the
    /// quantity of their items) and grain reception tickets (incoming weight, their net weight).
    /// </summary>
    public class VinculoDePesagemReader : BasicReader
    {
        public const string NotaFiscalDeSaida = "Nota Fiscal de Saída";
        public const string NotaFiscalDeCompra = "Nota Fiscal de Compra";
        public const string RomaneioDeEntrada = "Romaneio de Entrada";

        public List<VinculoDePesagemDTO> ListaVinculos(int idPesagem)
        {
            return ListaVinculos(new List<int> { idPesagem });
        }

        internal List<VinculoDePesagemDTO> ListaVinculos(List<int> idsPesagens)
        {
            var vinculos = new List<VinculoDePesagemDTO>();
            // An empty id list returns an empty list without querying the database.
            if (!idsPesagens.Any())
                return vinculos;

            // The weight is the sum of the note's item quantities, computed in a correlated
            // subquery. The cast to decimal? lets a note with no items give null, which ?? turns
            // into 0.
            vinculos.AddRange((from nota in Db.GetTable<NotaFiscalDeSaidaEntity>()
                               where nota.IdPesagem != null && idsPesagens.Contains(nota.IdPesagem.Value)
                               select new VinculoDePesagemDTO
                               {
                                   IdPesagem = nota.IdPesagem.Value,
                                   TipoDeDocumento = NotaFiscalDeSaida,
                                   IdDocumento = nota.Id,
                                   NumeroDoDocumento = nota.NumeroNotaFiscal,
                                   DataDeReferencia = nota.DataDeSaida,
                                   PesoVinculado = Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>().Where(i => i.IdNota == nota.Id).Sum(i => (decimal?)i.Quantidade) ?? 0
                               }).ToList());
            // Rows are materialized first and reshaped in memory, where the numeric note number is
            // turned into text.
            vinculos.AddRange((from nota in Db.GetTable<NotaFiscalDeCompraEntity>()
                               where nota.IdPesagem != null && idsPesagens.Contains(nota.IdPesagem.Value)
                               select new
                               {
                                   IdPesagem = nota.IdPesagem.Value,
                                   nota.Id,
                                   nota.NumeroNotaFiscal,
                                   nota.DataDeEntrada,
                                   Peso = Db.GetTable<ItemDeNotaFiscalDeCompraEntity>().Where(i => i.IdNota == nota.Id).Sum(i => (decimal?)i.Quantidade) ?? 0
                               }).ToList()
                               .Select(nota => new VinculoDePesagemDTO
                               {
                                   IdPesagem = nota.IdPesagem,
                                   TipoDeDocumento = NotaFiscalDeCompra,
                                   IdDocumento = nota.Id,
                                   NumeroDoDocumento = nota.NumeroNotaFiscal.ToString(),
                                   DataDeReferencia = nota.DataDeEntrada,
                                   PesoVinculado = nota.Peso
                               }));
            // A ticket has no separate number, so its id is shown as the number. Its weight is its
            // net weight, not a sum over items.
            vinculos.AddRange((from romaneio in Db.GetTable<RomaneioDeEntradaEntity>()
                               where romaneio.IdPesagem != null && idsPesagens.Contains(romaneio.IdPesagem.Value)
                               select new
                               {
                                   IdPesagem = romaneio.IdPesagem.Value,
                                   romaneio.Id,
                                   romaneio.DataDaEntrada,
                                   romaneio.PesoLiquido
                               }).ToList()
                               .Select(romaneio => new VinculoDePesagemDTO
                               {
                                   IdPesagem = romaneio.IdPesagem,
                                   TipoDeDocumento = RomaneioDeEntrada,
                                   IdDocumento = romaneio.Id,
                                   NumeroDoDocumento = romaneio.Id.ToString(),
                                   DataDeReferencia = romaneio.DataDaEntrada,
                                   PesoVinculado = romaneio.PesoLiquido
                               }));
            // Links are sorted by date only. Because the sort is stable, links with the same date
            // keep the query order: sales notes, then purchase notes, then tickets.
            return vinculos.OrderBy(v => v.DataDeReferencia).ToList();
        }
    }
}
