/*
 * Stores and reads records of NF-e number ranges declared unused, one row per request with the
 * issuer data, model, series, first and last number, justification, status and XML file.
 * ConsultaInutilizacao reads through the Query projection into a fresh BO. SalvaInutilizacao and
 * ExcluiInutilizacao only queue inserts, updates and deletes on Db for the caller's SubmitChanges.
 * Both save paths copy the fields through adapta and then hook the BO to the row's change events.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Voided electronic invoice number ranges.
    /// </summary>
    public class InutilizacaoDeNFesRepository : RepositoryBase, IInutilizacaoDeNFesRepository
    {
        private IQueryable<InutilizacaoDeNFesBO> Query
        {
            get
            {
                // Each read builds a new BO from the row's columns; filters added by callers are
                // composed into this query.
                return from e in Db.GetTable<InutilizacaoDeNFesEntity>()
                       select new InutilizacaoDeNFesBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Data = e.Data,
                           IdInscricaoEstadual = e.IdInscricaoEstadual,
                           IdEmpresa = e.IdEmpresa,
                           CnpjCpf = e.CnpjCpf,
                           ModeloNFe = e.ModeloNFe,
                           SerieNFe = e.SerieNFe,
                           NumeroInicialNFe = e.NumeroInicialNFe,
                           NumeroFinalNFe = e.NumeroFinalNFe,
                           Justificativa = e.Justificativa,
                           Situacao = e.Situacao,
                           ArquivoXml = e.ArquivoXml
                       };
            }
        }

        /// <summary>
        /// Null when there is no such inutilização de NF-e.
        /// </summary>
        public InutilizacaoDeNFesBO ConsultaInutilizacao(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void ExcluiInutilizacao(int id)
        {
            var table = Db.GetTable<InutilizacaoDeNFesEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // Deleting a record that does not exist throws instead of doing nothing.
            if (entity == null) throw new Exception("Registro de inutilização de NF-e não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void SalvaInutilizacao(InutilizacaoDeNFesBO bo)
        {
            var table = Db.GetTable<InutilizacaoDeNFesEntity>();

            // Id 0 means the record is new; any other id must already have a row, or the save
            // throws.
            if (bo.Id == 0)
            {
                var entity = new InutilizacaoDeNFesEntity(); adapta(bo, entity);
                // From here on, the BO hears the new row's changes through EntityChanged.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de inutilização de NF-e não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Copies every stored field from the BO, the range NumeroInicialNFe to NumeroFinalNFe
        /// included. Id is never written here, so a row keeps its own.
        /// </summary>
        private void adapta(InutilizacaoDeNFesBO bo, InutilizacaoDeNFesEntity entity)
        {
            entity.Data = bo.Data;
            entity.IdInscricaoEstadual = bo.IdInscricaoEstadual;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.CnpjCpf = bo.CnpjCpf;
            entity.ModeloNFe = bo.ModeloNFe;
            entity.SerieNFe = bo.SerieNFe;
            entity.NumeroInicialNFe = bo.NumeroInicialNFe;
            entity.NumeroFinalNFe = bo.NumeroFinalNFe;
            entity.Justificativa = bo.Justificativa;
            entity.Situacao = bo.Situacao;
            entity.ArquivoXml = bo.ArquivoXml;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
