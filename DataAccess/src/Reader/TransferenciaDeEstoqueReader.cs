/*
 * Loads one stock transfer in a single query that left-joins its origin place, destination place,
 * stock item and lot, then copies the row into a DTO in memory. The left joins keep the transfer
 * even when a referenced place, item or lot row is missing. In that case the matching name comes
 * back null and the lot becomes a null Lote.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads a stock transfer with the names of its places and item and its lot.
    /// </summary>
    public class TransferenciaDeEstoqueReader : BasicReader
    {
        /// <summary>
        /// The transfer with the given Id, or null.
        /// </summary>
        public TransferenciaDeEstoqueDTO Consulta(int idTransferencia)
        {
            // Each join-into followed by DefaultIfEmpty is a left outer join. A transfer with no
            // matching lot, for example, still returns its row, with lote null. From the places
            // and the item only the names are projected, but the whole lot entity is kept to build
            // the nested DTO.
            var transferencia = (from t in Db.GetTable<TransferenciaDeEstoqueEntity>()
                                 join origem in Db.GetTable<LocalDeArmazenagemEntity>() on t.IdLocalDeOrigem equals origem.Id into origens
                                 from origem in origens.DefaultIfEmpty()
                                 join destino in Db.GetTable<LocalDeArmazenagemEntity>() on t.IdLocalDeDestino equals destino.Id into destinos
                                 from destino in destinos.DefaultIfEmpty()
                                 join item in Db.GetTable<ItemDeEstoqueEntity>() on t.IdItemDeEstoque equals item.Id into itens
                                 from item in itens.DefaultIfEmpty()
                                 join lote in Db.GetTable<LoteDeEstoqueEntity>() on t.IdLote equals lote.Id into lotes
                                 from lote in lotes.DefaultIfEmpty()
                                 where t.Id == idTransferencia
                                 select new { t, NomeDaOrigem = origem.Nome, NomeDoDestino = destino.Nome, NomeDoItem = item.Nome, lote }).FirstOrDefault();
            // Null only when no transfer has the Id. Missing related rows never cause it.
            if (transferencia == null)
                return null;

            var t0 = transferencia.t;
            // The lot check runs in memory on the fetched entity. A missing lot gives a null Lote,
            // not an empty LoteDTO.
            return new TransferenciaDeEstoqueDTO
            {
                Id = t0.Id,
                TimeStamp = t0.TimeStamp,
                DataReferencia = t0.DataReferencia,
                IdLocalDeOrigem = t0.IdLocalDeOrigem,
                NomeDoLocalDeOrigem = transferencia.NomeDaOrigem,
                IdLocalDeDestino = t0.IdLocalDeDestino,
                NomeDoLocalDeDestino = transferencia.NomeDoDestino,
                IdItemDeEstoque = t0.IdItemDeEstoque,
                NomeDoItemDeEstoque = transferencia.NomeDoItem,
                Lote = transferencia.lote == null ? null : new TransferenciaDeEstoqueDTO.LoteDTO
                {
                    Id = transferencia.lote.Id,
                    TimeStamp = transferencia.lote.TimeStamp,
                    Numero = transferencia.lote.Numero,
                    DataDeValidade = transferencia.lote.DataDeValidade
                },
                NumeroDocumento = t0.NumeroDocumento,
                Quantidade = t0.Quantidade
            };
        }
    }
}
