/*
 * Reads and writes document templates, shaped as a BO for Consulta and as a DTO for the other
 * readers, all through the same projection of the template columns. SalvaModelo and ExcluiModelo
 * call Db.SubmitChanges themselves, so any other changes pending on the same Db are sent along
 * with theirs.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Document templates (text with placeholders) by type and name. Saving and deleting write at
    /// once.
    /// </summary>
    public class ModeloDeDocumentoRepository : RepositoryBase, IModeloDeDocumentoRepository
    {
        /// <summary>
        /// This query is deferred, so each reader adds its own filter or order before it runs.
        /// </summary>
        private IQueryable<ModeloDeDocumentoDTO> QueryModelos
        {
            get
            {
                return Db.GetTable<ModeloDeDocumentoEntity>().Select(m => new ModeloDeDocumentoDTO { Id = m.Id, TimeStamp = m.TimeStamp, TipoDeDocumento = m.TipoDeDocumento, Nome = m.Nome, Texto = m.Texto });
            }
        }

        /// <summary>
        /// Null when there is no such template.
        /// </summary>
        public ModeloDeDocumentoBO Consulta(int idModelo)
        {
            return Db.GetTable<ModeloDeDocumentoEntity>().Where(m => m.Id == idModelo)
                .Select(m => new ModeloDeDocumentoBO { Id = m.Id, TimeStamp = m.TimeStamp, TipoDeDocumento = m.TipoDeDocumento, Nome = m.Nome, Texto = m.Texto })
                .FirstOrDefault();
        }

        public List<ModeloDeDocumentoDTO> ListaModelos()
        {
            // Templates are sorted by document type, then by name within each type.
            return QueryModelos.OrderBy(m => m.TipoDeDocumento).ThenBy(m => m.Nome).ToList();
        }

        public ModeloDeDocumentoDTO ConsultaModelo(int idModelo)
        {
            return QueryModelos.FirstOrDefault(m => m.Id == idModelo);
        }

        public ModeloDeDocumentoDTO ConsultaModelo(string tipoDeDocumento, string nome)
        {
            // Both type and name must match exactly; the result is null when none does.
            return QueryModelos.FirstOrDefault(m => m.TipoDeDocumento == tipoDeDocumento && m.Nome == nome);
        }

        /// <summary>
        /// Inserts (Id 0) or updates the template; the DTO gets the Id and version it was saved
        /// with.
        /// </summary>
        public void SalvaModelo(ModeloDeDocumentoDTO modelo)
        {
            var table = Db.GetTable<ModeloDeDocumentoEntity>();
            ModeloDeDocumentoEntity entity;
            if (modelo.Id == 0)
            {
                entity = new ModeloDeDocumentoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(m => m.Id == modelo.Id);
                if (entity == null) throw new Exception("Modelo de documento não encontrado!");
                // Copia is applied only when updating; a new entity's TimeStamp is left as
                // created.
                Copia(modelo.TimeStamp, entity.TimeStamp);
            }
            entity.TipoDeDocumento = modelo.TipoDeDocumento;
            entity.Nome = modelo.Nome;
            entity.Texto = modelo.Texto;
            // The submit has to run before the two lines below, which read back what the database
            // stored.
            Db.SubmitChanges();
            modelo.Id = entity.Id;
            modelo.TimeStamp = entity.TimeStamp;
        }

        public void ExcluiModelo(int idModelo)
        {
            var table = Db.GetTable<ModeloDeDocumentoEntity>();
            var entity = table.FirstOrDefault(m => m.Id == idModelo);
            // An unknown id throws before anything is queued or submitted.
            if (entity == null) throw new Exception("Modelo de documento não encontrado!");
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }
    }
}
