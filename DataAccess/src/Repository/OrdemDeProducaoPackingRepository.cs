/*
 * Reads, saves and deletes packing production orders and their links to outgoing invoices, which
 * are kept as rows of RelacaoNotaFiscalDeSaidaPackingEntity. ListaOrdens loads orders and links
 * separately and attaches the invoice ids in memory before passing the list to
 * Repositorio.Associa. SalvaOrdem maps the order and then rewrites its links through
 * salvaRelacoes, which SalvaRelacaoNotasFiscaisDeSaida also calls.
 */
using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrdemDeProducaoPackingRepository : RepositoryBase, IOrdemDeProducaoPackingRepository
    {
        /// <summary>
        /// Null when there is no such order.
        /// </summary>
        public OrdemDeProducaoPackingBO ConsultaOrdem(int idOrdemDeProducaoPacking)
        {
            return ListaOrdens(new[] { idOrdemDeProducaoPacking }).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the orders with their links to outgoing invoices.
        /// </summary>
        public void ExcluiOrdens(IEnumerable<int> listaIds)
        {
            var ids = listaIds.ToList();
            // The links are queued before the orders they point at. Ids without rows are ignored,
            // and nothing is submitted.
            Db.GetTable<RelacaoNotaFiscalDeSaidaPackingEntity>().DeleteAllOnSubmit(Db.GetTable<RelacaoNotaFiscalDeSaidaPackingEntity>().Where(r => ids.Contains(r.IdOrdemDeProducao)).ToList());
            Db.GetTable<OrdemDeProducaoPackingEntity>().DeleteAllOnSubmit(Db.GetTable<OrdemDeProducaoPackingEntity>().Where(o => ids.Contains(o.Id)).ToList());
        }

        public List<OrdemDeProducaoPackingBO> ListaOrdens(IEnumerable<int> listaIds)
        {
            var ids = listaIds.ToList();
            // Orders come back sorted by DataDeLancamento; unknown ids are simply absent.
            var ordens = Db.GetTable<OrdemDeProducaoPackingEntity>().Where(o => ids.Contains(o.Id)).OrderBy(o => o.DataDeLancamento)
                           .Select(o => new OrdemDeProducaoPackingBO
                           {
                               Id = o.Id,
                               TimeStamp = o.TimeStamp,
                               IdPackingHouse = o.IdPackingHouse,
                               IdLavouraDeOrigem = o.IdLavouraDeOrigem,
                               IdCliente = o.IdCliente,
                               IdProduto = o.IdProduto,
                               IdFichaTecnica1 = o.IdFichaTecnica1,
                               IdFichaTecnica2 = o.IdFichaTecnica2,
                               IdFichaTecnica3 = o.IdFichaTecnica3,
                               DataDeLancamento = o.DataDeLancamento
                           }).ToList();
            var notas = Db.GetTable<RelacaoNotaFiscalDeSaidaPackingEntity>().Where(r => ids.Contains(r.IdOrdemDeProducao)).ToList().ToLookup(r => r.IdOrdemDeProducao, r => r.IdNotaFiscalDeSaida);
            // Each order gets its own list of invoice ids, which is empty when it has no links.
            foreach (var ordem in ordens) ordem.IdsNotasFiscaisDeSaida = notas[ordem.Id].ToList();
            // Associa is handed the orders after their invoice ids are set, using a Repositorio
            // created for this call.
            new DataAccess.Context.Repositorio().Associa(ordens);
            return ordens;
        }

        public void SalvaOrdem(OrdemDeProducaoPackingBO ordemBO)
        {
            var table = Db.GetTable<OrdemDeProducaoPackingEntity>();
            OrdemDeProducaoPackingEntity entity;
            if (ordemBO.Id == 0)
            {
                entity = new OrdemDeProducaoPackingEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(o => o.Id == ordemBO.Id);
                if (entity == null) throw new Exception("Ordem de produção não encontrada!");
                Copia(ordemBO.TimeStamp, entity.TimeStamp);
            }
            // A null IdPackingHouse is stored as 0.
            entity.IdPackingHouse = ordemBO.IdPackingHouse ?? 0;
            entity.IdLavouraDeOrigem = ordemBO.IdLavouraDeOrigem;
            entity.IdCliente = ordemBO.IdCliente;
            entity.IdProduto = ordemBO.IdProduto;
            entity.IdFichaTecnica1 = ordemBO.IdFichaTecnica1;
            entity.IdFichaTecnica2 = ordemBO.IdFichaTecnica2;
            entity.IdFichaTecnica3 = ordemBO.IdFichaTecnica3;
            entity.DataDeLancamento = ordemBO.DataDeLancamento;
            entity.PropertyChanged += ordemBO.EntityChanged;
            // A new order is written at once, so entity.Id holds its database Id before the links,
            // which need a plain int, are built. This SubmitChanges also writes every other change
            // pending in Db. An existing order is only queued.
            if (ordemBO.Id == 0) Db.SubmitChanges();
            salvaRelacoes(entity.Id, ordemBO.IdsNotasFiscaisDeSaida);
        }

        /// <summary>
        /// Replaces the order's links to outgoing invoices by those of the BO (SalvaOrdem does this
        /// too); the order must have its id already.
        /// </summary>
        public void SalvaRelacaoNotasFiscaisDeSaida(OrdemDeProducaoPackingBO ordemBO)
        {
            salvaRelacoes(ordemBO.Id, ordemBO.IdsNotasFiscaisDeSaida);
        }

        private void salvaRelacoes(int idOrdem, IEnumerable<int> idsNotasFiscaisDeSaida)
        {
            var table = Db.GetTable<RelacaoNotaFiscalDeSaidaPackingEntity>();
            // A null list counts as empty, so every stored link of the order is deleted; duplicate
            // ids count once.
            var ids = (idsNotasFiscaisDeSaida ?? new List<int>()).Distinct().ToList();
            var gravadas = table.Where(r => r.IdOrdemDeProducao == idOrdem).ToList();
            table.DeleteAllOnSubmit(gravadas.Where(r => !ids.Contains(r.IdNotaFiscalDeSaida)));
            // Only invoices not yet linked are inserted. With stored links {10, 11} and BO ids
            // {11, 12}, the link to 10 is deleted, 11 is kept and 12 is inserted. ProximoId
            // supplies the Id of each new link.
            foreach (var id in ids.Where(id => !gravadas.Any(r => r.IdNotaFiscalDeSaida == id)))
                table.InsertOnSubmit(new RelacaoNotaFiscalDeSaidaPackingEntity { Id = ProximoId<RelacaoNotaFiscalDeSaidaPackingEntity>(), IdOrdemDeProducao = idOrdem, IdNotaFiscalDeSaida = id });
        }
    }
}
