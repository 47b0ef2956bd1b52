/*
 * Maps service receipts and their item rows, kept in two tables, to and from ReciboDeServicosBO.
 * ListaRecibos reads both tables in two queries and attaches the items to each receipt, and
 * ConsultaRecibo reuses it for a single id. SalvaRecibo treats the BO's Itens as the full set of
 * items and reconciles the stored rows against it. ExcluiRecibo queues the deletes of the items
 * alongside the receipt's.
 */
using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Service receipts and their items. Saving queues the writes for the caller's SubmitChanges:
    /// a new receipt's Id reaches its items through ReciboChanged, and from them the rows still
    /// waiting to be inserted. The receipt's invoice (IdFatura) is kept by whoever invoices it.
    /// </summary>
    public class ReciboDeServicosRepository : RepositoryBase, IReciboDeServicosRepository
    {
        /// <summary>
        /// Null when there is no such receipt.
        /// </summary>
        public ReciboDeServicosBO ConsultaRecibo(int idRecibo)
        {
            // A one-element list reuses ListaRecibos. A missing id gives an empty list, and so
            // null.
            return ListaRecibos(new List<int> { idRecibo }).FirstOrDefault();
        }

        public void ExcluiRecibo(int idRecibo)
        {
            var table = Db.GetTable<ReciboDeServicosEntity>();
            var entity = table.FirstOrDefault(r => r.Id == idRecibo);
            if (entity == null) throw new Exception("Recibo não encontrado!");
            var itens = Db.GetTable<ItemDeReciboDeServicosEntity>();
            // The items are queued for deletion together with their receipt, so both leave in the
            // same submit.
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdRecibo == idRecibo).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// The receipts with their items.
        /// </summary>
        public List<ReciboDeServicosBO> ListaRecibos(IEnumerable<int> idsRecibos)
        {
            var ids = idsRecibos.Distinct().ToList();
            // An empty id list returns before any query runs. For example, ids 5, 5, 3 become 5, 3
            // after Distinct, and the receipts come back ordered 3, 5.
            if (!ids.Any()) return new List<ReciboDeServicosBO>();

            var recibos = (from r in Db.GetTable<ReciboDeServicosEntity>()
                           where ids.Contains(r.Id)
                           orderby r.Id
                           select new ReciboDeServicosBO
                           {
                               Id = r.Id,
                               TimeStamp = r.TimeStamp,
                               DataDeEmissao = r.DataDeEmissao,
                               DataDeVencimento = r.DataDeVencimento,
                               IdEmpresa = r.IdEmpresa,
                               IdCliente = r.IdCliente,
                               ValorDoDesconto = r.ValorDoDesconto,
                               Observacoes = r.Observacoes
                           }).ToList();

            // All items of the requested receipts come back in a single query, ordered by Id and
            // grouped by IdRecibo in memory.
            var itens = (from i in Db.GetTable<ItemDeReciboDeServicosEntity>()
                         where ids.Contains(i.IdRecibo)
                         orderby i.Id
                         select new ReciboDeServicosBO.Item
                         {
                             Id = i.Id,
                             TimeStamp = i.TimeStamp,
                             IdRecibo = i.IdRecibo,
                             IdContaCredito = i.IdContaCredito,
                             IdUnidadeDeNegocio = i.IdUnidadeDeNegocio,
                             Descricao = i.Descricao,
                             Valor = i.Valor,
                             IdContrato = i.IdContrato
                         }).ToList().ToLookup(i => i.IdRecibo);

            foreach (var recibo in recibos)
                recibo.AdicionaItens(itens[recibo.Id]);

            return recibos;
        }

        /// <summary>
        /// Writes the receipt and makes its stored items exactly the BO's items: new items are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaRecibo(ReciboDeServicosBO recibo)
        {
            var table = Db.GetTable<ReciboDeServicosEntity>();
            ReciboDeServicosEntity entity;

            // Id 0 inserts a new receipt. Any other Id must be stored or the call throws.
            if (recibo.Id == 0)
            {
                entity = new ReciboDeServicosEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(r => r.Id == recibo.Id);
                if (entity == null) throw new Exception("Recibo não encontrado!");
            }
            entity.DataDeEmissao = recibo.DataDeEmissao;
            entity.DataDeVencimento = recibo.DataDeVencimento;
            entity.IdEmpresa = recibo.IdEmpresa;
            entity.IdCliente = recibo.IdCliente;
            entity.ValorDoDesconto = recibo.ValorDoDesconto;
            entity.Observacoes = recibo.Observacoes;
            Copia(recibo.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += recibo.EntityChanged;

            var itens = Db.GetTable<ItemDeReciboDeServicosEntity>();
            // A new receipt has no stored items, so the dictionary starts empty. Otherwise it
            // holds the stored rows by Id, and whatever is left in it after the loop gets deleted.
            var gravados = recibo.Id == 0 ? new Dictionary<int, ItemDeReciboDeServicosEntity>() : itens.Where(i => i.IdRecibo == recibo.Id).ToDictionary(i => i.Id);

            foreach (var item in recibo.Itens)
            {
                ItemDeReciboDeServicosEntity linha;
                // For example, stored items 10, 11 and 12, with BO items 10, 12 and one with Id 0,
                // give two updates, one insert and the delete of 11.
                if (item.Id == 0)
                {
                    linha = new ItemDeReciboDeServicosEntity();
                    itens.InsertOnSubmit(linha);
                }
                else
                {
                    // An Id not stored under this receipt throws, and so does an Id repeated in
                    // the BO, because its first use removed it from the dictionary. Changes queued
                    // earlier in the call stay queued.
                    if (!gravados.TryGetValue(item.Id, out linha)) throw new Exception(string.Format("Item {0} do recibo não encontrado!", item.Id));
                    gravados.Remove(item.Id);
                }
                linha.IdRecibo = item.IdRecibo;
                linha.IdContaCredito = item.IdContaCredito;
                linha.IdUnidadeDeNegocio = item.IdUnidadeDeNegocio;
                linha.Descricao = item.Descricao;
                linha.Valor = item.Valor;
                linha.IdContrato = item.IdContrato;
                Copia(item.TimeStamp, linha.TimeStamp);

                // These per-iteration copies make each handler capture its own row and item.
                var registro = linha;
                var itemDoRecibo = item;
                // Only IdRecibo is forwarded from the item to its row. Other changes made to the
                // item after this call do not reach the row.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDoRecibo.IdRecibo)) registro.IdRecibo = itemDoRecibo.IdRecibo; };
                linha.PropertyChanged += item.EntityChanged;
            }

            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);
        }

        public void SalvaRecibos(IEnumerable<ReciboDeServicosBO> recibos)
        {
            // Each receipt is saved in turn. An exception stops the loop, with the earlier
            // receipts already queued.
            foreach (var recibo in recibos) SalvaRecibo(recibo);
        }
    }
}
