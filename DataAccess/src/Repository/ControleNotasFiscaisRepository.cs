/*
 * Reads and writes the numbering control row of one company, invoice type and series. Consulta
 * filters on all three keys and projects the matching row into a ControleNotasFiscaisBO. Salva
 * inserts when the business object has Id 0, and otherwise loads the stored row and overwrites it.
 * Both paths fill the entity through adapta and subscribe the business object's EntityChanged
 * handler. Nothing is submitted here.
 */
using DataAccess.Entity;
using Domain.interfaces;
using Domain.Servicos;
using System;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The last numbers used for each company's invoices of one type and series.
    /// </summary>
    public class ControleNotasFiscaisRepository : RepositoryBase, IControleNotasFiscaisRepository
    {
        /// <summary>
        /// Null when the company never numbered invoices of this type and series.
        /// </summary>
        public ControleNotasFiscaisBO Consulta(int idEmpresa, string tipoDeNota, string serie)
        {
            // The projection runs inside the query, so only the listed columns are read, and no
            // tracked entity is returned.
            return Db.GetTable<ControleNotasFiscaisEntity>()
                .Where(c => c.IdEmpresa == idEmpresa && c.TipoDeNota == tipoDeNota && c.Serie == serie)
                .Select(c => new ControleNotasFiscaisBO
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    IdEmpresa = c.IdEmpresa,
                    TipoDeNota = c.TipoDeNota,
                    Serie = c.Serie,
                    NumeroDaUltimaNota = c.NumeroDaUltimaNota,
                    NumeroDoUltimoRPS = c.NumeroDoUltimoRPS,
                    NumeroDoUltimoLoteDeRPS = c.NumeroDoUltimoLoteDeRPS
                })
                .FirstOrDefault();
        }

        public void Salva(ControleNotasFiscaisBO controle)
        {
            var table = Db.GetTable<ControleNotasFiscaisEntity>();

            // Id 0 marks a control that has not been stored yet.
            if (controle.Id == 0)
            {
                var entity = new ControleNotasFiscaisEntity(); adapta(controle, entity);
                // InsertOnSubmit only queues the row. It reaches the table when the caller submits
                // the data context.
                table.InsertOnSubmit(entity); entity.PropertyChanged += controle.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(c => c.Id == controle.Id);
                // An Id that has no row throws instead of falling back to an insert.
                if (entity == null) throw new Exception("Controle de notas fiscais não encontrado!");
                adapta(controle, entity);
                entity.PropertyChanged += controle.EntityChanged;
            }
        }

        /// <summary>
        /// Copies every column except Id. The key is never assigned from the business object.
        /// </summary>
        private void adapta(ControleNotasFiscaisBO bo, ControleNotasFiscaisEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.TipoDeNota = bo.TipoDeNota;
            entity.Serie = bo.Serie;
            entity.NumeroDaUltimaNota = bo.NumeroDaUltimaNota;
            entity.NumeroDoUltimoRPS = bo.NumeroDoUltimoRPS;
            entity.NumeroDoUltimoLoteDeRPS = bo.NumeroDoUltimoLoteDeRPS;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
