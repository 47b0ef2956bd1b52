/*
 * Maps a document's foreign-currency values to DocumentoEmMoedaEstrangeiraBO: principal, interest
 * and total at the opening and closing exchange rates, the variation between them and the exchange
 * situation. Rows are found either by their own Id or by the pair of document type and document
 * Id. CarregaPool loads a set of BOs into an in-memory dictionary that Consulta checks before
 * querying. Salva and both Exclui overloads only queue changes for the caller's submit and do not
 * update that dictionary.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The foreign-currency side of documents (payables, receivables, purchase orders): each row
    /// belongs to one document, named by its type and Id. Documents loaded with CarregaPool are
    /// answered from memory by Consulta.
    /// </summary>
    public class DocumentoEmMoedaEstrangeiraRepository : RepositoryBase, IDocumentoEmMoedaEstrangeiraRepository
    {
        /// <summary>
        /// Keyed by document type and document Id. Tuple compares by value, so a key built from the
        /// same two values finds the entry. Stays null until CarregaPool is called.
        /// </summary>
        private Dictionary<Tuple<string, int>, DocumentoEmMoedaEstrangeiraBO> pool;

        private IQueryable<DocumentoEmMoedaEstrangeiraBO> QueryDocumentos
        {
            get
            {
                return from d in Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>()
                       select new DocumentoEmMoedaEstrangeiraBO
                       {
                           Id = d.Id,
                           TimeStamp = d.TimeStamp,
                           TipoDeDocumento = d.TipoDeDocumento,
                           IdDocumento = d.IdDocumento,
                           IdMoeda = d.IdMoeda,
                           ValorPrincipal = d.ValorPrincipal,
                           ValorDosJuros = d.ValorDosJuros,
                           ValorTotal = d.ValorTotal,
                           DataDoCambioInicial = d.DataDoCambioInicial,
                           DataDoCambioFinal = d.DataDoCambioFinal,
                           TaxaDeCambioInicial = d.TaxaDeCambioInicial,
                           TaxaDeCambioFinal = d.TaxaDeCambioFinal,
                           ValorPrincipalAoCambioInicial = d.ValorPrincipalAoCambioInicial,
                           ValorDosJurosAoCambioInicial = d.ValorDosJurosAoCambioInicial,
                           ValorTotalAoCambioInicial = d.ValorTotalAoCambioInicial,
                           ValorPrincipalAoCambioFinal = d.ValorPrincipalAoCambioFinal,
                           ValorDosJurosAoCambioFinal = d.ValorDosJurosAoCambioFinal,
                           ValorTotalAoCambioFinal = d.ValorTotalAoCambioFinal,
                           ValorDaVariacaoCambialDoPrincipal = d.ValorDaVariacaoCambialDoPrincipal,
                           ValorDaVariacaoCambialDosJuros = d.ValorDaVariacaoCambialDosJuros,
                           ValorDaVariacaoCambialTotal = d.ValorDaVariacaoCambialTotal,
                           IdSituacaoDoCambio = d.IdSituacaoDoCambio
                       };
            }
        }

        /// <summary>
        /// Replaces any earlier pool. ToDictionary throws if two BOs share the same document type
        /// and Id, so the set passed in must hold at most one BO per document.
        /// </summary>
        public void CarregaPool(IEnumerable<DocumentoEmMoedaEstrangeiraBO> documentos)
        {
            pool = documentos.ToDictionary(d => Tuple.Create(d.TipoDeDocumento, d.IdDocumento));
        }

        /// <summary>
        /// The foreign-currency record of the document; null when it has none.
        /// </summary>
        public DocumentoEmMoedaEstrangeiraBO Consulta(string tipoDeDocumento, int idDocumento)
        {
            DocumentoEmMoedaEstrangeiraBO documento;
            // A pool hit returns the pooled instance itself, so a caller that changes it changes
            // what later calls receive.
            if (pool != null && pool.TryGetValue(Tuple.Create(tipoDeDocumento, idDocumento), out documento)) return documento;
            // On a miss, or with no pool, the database is queried. If a document has several rows,
            // ordering by Id returns the one with the lowest Id, and no row gives null. A miss is
            // not added to the pool.
            return QueryDocumentos.Where(d => d.TipoDeDocumento == tipoDeDocumento && d.IdDocumento == idDocumento).OrderBy(d => d.Id).FirstOrDefault();
        }

        public List<DocumentoEmMoedaEstrangeiraBO> Lista(IEnumerable<int> ids)
        {
            // The ids are made a list once so Contains can be translated into the query. These are
            // row Ids, while the overload taking a type matches document Ids.
            var lista = ids.ToList();
            return QueryDocumentos.Where(d => lista.Contains(d.Id)).ToList();
        }

        /// <summary>
        /// The documents of the type kept in the currency.
        /// </summary>
        public List<DocumentoEmMoedaEstrangeiraBO> Lista(string tipoDeDocumento, int idMoeda)
        {
            return QueryDocumentos.Where(d => d.TipoDeDocumento == tipoDeDocumento && d.IdMoeda == idMoeda).ToList();
        }

        public List<DocumentoEmMoedaEstrangeiraBO> Lista(string tipoDeDocumento, IEnumerable<int> idsDocumentos)
        {
            var ids = idsDocumentos.ToList();
            return QueryDocumentos.Where(d => d.TipoDeDocumento == tipoDeDocumento && ids.Contains(d.IdDocumento)).ToList();
        }

        /// <summary>
        /// The documents of the type kept in the currency whose exchange is in the given situation
        /// (e.g. SituacaoDeCambioVO.EmAberto).
        /// </summary>
        public List<DocumentoEmMoedaEstrangeiraBO> Lista(string tipoDeDocumento, int idMoeda, int idSituacaoDoCambio)
        {
            return QueryDocumentos.Where(d => d.TipoDeDocumento == tipoDeDocumento && d.IdMoeda == idMoeda && d.IdSituacaoDoCambio == idSituacaoDoCambio).ToList();
        }

        public void Salva(IEnumerable<DocumentoEmMoedaEstrangeiraBO> documentos)
        {
            // Each document is queued by the single-item overload; nothing is submitted here.
            foreach (var documento in documentos) Salva(documento);
        }

        public void Salva(DocumentoEmMoedaEstrangeiraBO documento)
        {
            var table = Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>();

            if (documento.Id == 0)
            {
                // A new row gets no Id here. Subscribing after adapta keeps these assignments from
                // being reported back; only the entity's later property changes reach the BO
                // through EntityChanged.
                var entity = new DocumentoEmMoedaEstrangeiraEntity(); adapta(documento, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += documento.EntityChanged;
            }
            else
            {
                // An update loads the stored row by its own Id and throws when it is gone, before
                // anything is queued for this document.
                var entity = table.FirstOrDefault(d => d.Id == documento.Id);
                if (entity == null) throw new Exception("Documento em moeda estrangeira não encontrado!");
                adapta(documento, entity);
                entity.PropertyChanged += documento.EntityChanged;
            }
        }

        public void Exclui(string tipoDeDocumento, int idDocumento)
        {
            var table = Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>();
            // Every row of the document is queued for deletion, and a document with none queues
            // nothing. The rows are loaded first because DeleteAllOnSubmit takes entities, not a
            // filter.
            table.DeleteAllOnSubmit(table.Where(d => d.TipoDeDocumento == tipoDeDocumento && d.IdDocumento == idDocumento).ToList());
        }

        public void Exclui(string tipoDeDocumento, IEnumerable<int> idsDocumentos)
        {
            var ids = idsDocumentos.ToList();
            var table = Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>();
            table.DeleteAllOnSubmit(table.Where(d => d.TipoDeDocumento == tipoDeDocumento && ids.Contains(d.IdDocumento)).ToList());
        }

        /// <summary>
        /// Copies every field but Id onto the entity, the same for inserts and updates, with the
        /// TimeStamp handed to Copia last.
        /// </summary>
        private void adapta(DocumentoEmMoedaEstrangeiraBO bo, DocumentoEmMoedaEstrangeiraEntity entity)
        {
            entity.TipoDeDocumento = bo.TipoDeDocumento;
            entity.IdDocumento = bo.IdDocumento;
            entity.IdMoeda = bo.IdMoeda;
            entity.ValorPrincipal = bo.ValorPrincipal;
            entity.ValorDosJuros = bo.ValorDosJuros;
            entity.ValorTotal = bo.ValorTotal;
            entity.DataDoCambioInicial = bo.DataDoCambioInicial;
            entity.DataDoCambioFinal = bo.DataDoCambioFinal;
            entity.TaxaDeCambioInicial = bo.TaxaDeCambioInicial;
            entity.TaxaDeCambioFinal = bo.TaxaDeCambioFinal;
            entity.ValorPrincipalAoCambioInicial = bo.ValorPrincipalAoCambioInicial;
            entity.ValorDosJurosAoCambioInicial = bo.ValorDosJurosAoCambioInicial;
            entity.ValorTotalAoCambioInicial = bo.ValorTotalAoCambioInicial;
            entity.ValorPrincipalAoCambioFinal = bo.ValorPrincipalAoCambioFinal;
            entity.ValorDosJurosAoCambioFinal = bo.ValorDosJurosAoCambioFinal;
            entity.ValorTotalAoCambioFinal = bo.ValorTotalAoCambioFinal;
            entity.ValorDaVariacaoCambialDoPrincipal = bo.ValorDaVariacaoCambialDoPrincipal;
            entity.ValorDaVariacaoCambialDosJuros = bo.ValorDaVariacaoCambialDosJuros;
            entity.ValorDaVariacaoCambialTotal = bo.ValorDaVariacaoCambialTotal;
            entity.IdSituacaoDoCambio = bo.IdSituacaoDoCambio;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
