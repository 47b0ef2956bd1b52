/*
 * Reads and writes links between supplier invoices and other records, one row per link holding the
 * invoice id, a link type, the linked object's id, a date, a value and an invoice uid. Most reads
 * go through the Query projection and return BOs, and some filter by type: ContaAPagar for
 * payables, BaixaDeAdiantamento for advances. Deletes and saves only queue changes on Db and leave
 * the submit to the caller. A saved row reports its later changes to its BO through EntityChanged.
 */
using Constants.Constants;
using Domain.Compras;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Links of supplier invoices to the payables, advances and entries they were integrated with.
    /// Through the interface the links come as BOs and saving queues the writes for the caller's
    /// SubmitChanges; the managers that use the class itself read the mapped rows.
    /// </summary>
    public class IntegracaoDeNotaFiscalDeFornecedorRepository : RepositoryBase, IIntegracaoDeNotaFiscalDeFornecedorRepository
    {
        /// <summary>
        /// Projects each row into a new BO. It stays an IQueryable, so the Where, OrderBy and
        /// FirstOrDefault that the methods add are composed into the same table query.
        /// </summary>
        private IQueryable<IntegracaoDeNotaFiscalDeFornecedorBO> Query
        {
            get
            {
                return from e in Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>()
                       select new IntegracaoDeNotaFiscalDeFornecedorBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdNotaFiscal = e.IdNotaFiscal,
                           TipoDeIntegracao = e.TipoDeIntegracao,
                           Data = e.Data,
                           IdObjeto = e.IdObjeto,
                           Valor = e.Valor,
                           UidFatura = e.UidFatura
                       };
            }
        }

        /// <summary>
        /// Null when there is no such link.
        /// </summary>
        public IntegracaoDeNotaFiscalDeFornecedorBO ConsultaIntegracao(int id)
        {
            return Query.FirstOrDefault(i => i.Id == id);
        }

        public void ExcluiIntegracao(int id)
        {
            ExcluiIntegracoes(new[] { id });
        }

        public void ExcluiIntegracoes(IEnumerable<int> ids)
        {
            // The ids are materialized once so the Contains below works on a fixed list. An empty
            // list matches no rows, and ids with no row are skipped without error, so
            // ExcluiIntegracao of an unknown id does nothing.
            var lista = ids.ToList();
            var table = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>();
            // Only queues the deletes; they take effect at the caller's SubmitChanges.
            table.DeleteAllOnSubmit(table.Where(i => lista.Contains(i.Id)).ToList());
        }

        /// <summary>
        /// The interface form of the query: the same payables filter as the public method below,
        /// but projected into BOs instead of returning the rows.
        /// </summary>
        List<IntegracaoDeNotaFiscalDeFornecedorBO> IIntegracaoDeNotaFiscalDeFornecedorRepository.ListaIntegracoesDasContasAPagar(IEnumerable<int> idsContasAPagars)
        {
            var ids = idsContasAPagars.ToList();
            // Only links of type ContaAPagar whose IdObjeto is one of the ids, in Id order; an
            // empty id list gives an empty list.
            return Query.Where(i => i.TipoDeIntegracao == TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar && ids.Contains(i.IdObjeto)).OrderBy(i => i.Id).ToList();
        }

        /// <summary>
        /// The rows linking invoices to the payables.
        /// </summary>
        public List<IntegracaoDeNotaFiscalDeFornecedor> ListaIntegracoesDasContasAPagar(IEnumerable<int> idsContasAPagars)
        {
            var ids = idsContasAPagars.ToList();
            return Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>()
                .Where(i => i.TipoDeIntegracao == TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar && ids.Contains(i.IdObjeto))
                .OrderBy(i => i.Id).ToList();
        }

        public List<IntegracaoDeNotaFiscalDeFornecedorBO> ListaIntegracoesDaContaAPagar(int idContaOrigem)
        {
            return Query.Where(i => i.TipoDeIntegracao == TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar && i.IdObjeto == idContaOrigem).OrderBy(i => i.Id).ToList();
        }

        /// <summary>
        /// The links of the payable, for the payable row the managers read.
        /// </summary>
        public List<IntegracaoDeNotaFiscalDeFornecedorBO> ListaIntegracoesDaContaAPagarEntity(int idContaAPagar)
        {
            // Returns exactly what ListaIntegracoesDaContaAPagar returns, the BOs in Id order.
            return ListaIntegracoesDaContaAPagar(idContaAPagar);
        }

        /// <summary>
        /// The rows linking invoices to the write-offs of the advance.
        /// </summary>
        public List<IntegracaoDeNotaFiscalDeFornecedor> ListaIntegracoesDoAdiantamento(int idAdiantamento)
        {
            return Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>()
                .Where(i => i.TipoDeIntegracao == TiposDeIntegracaoDeNotasFiscaisDeFornecedores.BaixaDeAdiantamento && i.IdObjeto == idAdiantamento)
                .OrderBy(i => i.Id).ToList();
        }

        public List<IntegracaoDeNotaFiscalDeFornecedorBO> ListaIntegracoesDaNota(int id)
        {
            // All links of the invoice whatever their type, in Id order.
            return Query.Where(i => i.IdNotaFiscal == id).OrderBy(i => i.Id).ToList();
        }

        public void SalvaIntegracao(IntegracaoDeNotaFiscalDeFornecedorBO integracao)
        {
            var table = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>();
            IntegracaoDeNotaFiscalDeFornecedor entity;
            // Id 0 marks a link not yet stored, so a new row is queued for insert; any other id
            // must already have a row.
            if (integracao.Id == 0)
            {
                entity = new IntegracaoDeNotaFiscalDeFornecedor();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(i => i.Id == integracao.Id);
                // An Id with no row is an error rather than a silent insert.
                if (entity == null) throw new Exception("Integração não encontrada!");
                Copia(integracao.TimeStamp, entity.TimeStamp);
            }

            entity.IdNotaFiscal = integracao.IdNotaFiscal;
            entity.TipoDeIntegracao = integracao.TipoDeIntegracao;
            entity.Data = integracao.Data;
            entity.IdObjeto = integracao.IdObjeto;
            entity.Valor = integracao.Valor;
            entity.UidFatura = integracao.UidFatura;
            // Subscribes the BO to the row's change events. Saving the same stored link twice on
            // one repository adds the handler twice to the same tracked row.
            entity.PropertyChanged += integracao.EntityChanged;
        }

        public void SalvaIntegracoes(IEnumerable<IntegracaoDeNotaFiscalDeFornecedorBO> integracoesParaIncluir)
        {
            // Saves in list order. If one link is not found, the exception stops the loop and the
            // links before it stay queued.
            foreach (var integracao in integracoesParaIncluir) SalvaIntegracao(integracao);
        }
    }
}
