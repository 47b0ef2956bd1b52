/*
 * Reads e-mail templates and queues their inserts and updates on Db for a later SubmitChanges.
 * Both readers share one projection of the template columns into the BO. Saving copies the BO onto
 * a new or loaded entity and links the entity's later property changes to the BO.
 */
using DataAccess.Entity;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// E-mail templates: one of each type (the origin) for each company.
    /// </summary>
    public class ModeloDeEmailRepository : RepositoryBase, IModeloDeEmailRepository
    {
        private IQueryable<ModeloDeEmailBO> QueryModelos
        {
            get
            {
                return from m in Db.GetTable<ModeloDeEmailEntity>()
                       select new ModeloDeEmailBO
                       {
                           Id = m.Id,
                           TimeStamp = m.TimeStamp,
                           Tipo = m.Tipo,
                           IdEmpresa = m.IdEmpresa,
                           IdConta = m.IdConta,
                           Assunto = m.Assunto,
                           Texto = m.Texto
                       };
            }
        }

        /// <summary>
        /// The company's (idOrigem) template of this type (origem); null when it has none.
        /// </summary>
        public ModeloDeEmailBO Consulta(string origem, int idOrigem)
        {
            // If a company has several templates of the same type, the one with the lowest Id is
            // returned.
            return QueryModelos.Where(m => m.Tipo == origem && m.IdEmpresa == idOrigem).OrderBy(m => m.Id).FirstOrDefault();
        }

        public ModeloDeEmailBO Consulta(int idModelo)
        {
            // The result is null when the Id matches no template.
            return QueryModelos.FirstOrDefault(m => m.Id == idModelo);
        }

        public void Salva(ModeloDeEmailBO bo)
        {
            var table = Db.GetTable<ModeloDeEmailEntity>();
            ModeloDeEmailEntity entity;

            // Id 0 inserts; any other Id must exist, or the save throws before anything is queued.
            if (bo.Id == 0)
            {
                entity = new ModeloDeEmailEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(m => m.Id == bo.Id);
                if (entity == null) throw new Exception("Modelo não encontrado!");
            }
            entity.Tipo = bo.Tipo;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdConta = bo.IdConta;
            entity.Assunto = bo.Assunto;
            entity.Texto = bo.Texto;
            Copia(bo.TimeStamp, entity.TimeStamp);
            // Later property changes on the entity reach the BO's EntityChanged.
            entity.PropertyChanged += bo.EntityChanged;
        }
    }
}
