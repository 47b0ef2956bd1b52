/*
 * Maps a supplier's value of a given class to the Id of its equivalent here. The lookup needs an
 * exact match on supplier, class and value. Saving inserts or updates a single mapping and only
 * queues the change.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// What a supplier's own codes (of one class, e.g. product or unit) stand for in this system.
    /// </summary>
    public class EquivalenciaFornecedorRepository : RepositoryBase, IEquivalenciaFornecedorRepository
    {
        /// <summary>
        /// Null when the supplier's value has no equivalent recorded yet.
        /// </summary>
        public EquivalenciaFornecedorBO ConsultaEquivalencia(int idFornecedor, string classe, string valor)
        {
            // When several rows match the supplier, class and value, FirstOrDefault returns just
            // one of them, and no ordering is applied to choose it.
            return Db.GetTable<EquivalenciaFornecedorEntity>()
                .Where(e => e.IdFornecedor == idFornecedor && e.Classe == classe && e.Valor == valor)
                .Select(e => new EquivalenciaFornecedorBO { Id = e.Id, TimeStamp = e.TimeStamp, IdFornecedor = e.IdFornecedor, Classe = e.Classe, Valor = e.Valor, IdEquivalente = e.IdEquivalente })
                .FirstOrDefault();
        }

        public void SalvaEquivalencia(EquivalenciaFornecedorBO equivalencia)
        {
            var table = Db.GetTable<EquivalenciaFornecedorEntity>();
            EquivalenciaFornecedorEntity entity;
            // An Id of 0 always queues a new row, and nothing checks for an existing row with the
            // same supplier, class and value.
            if (equivalencia.Id == 0)
            {
                entity = new EquivalenciaFornecedorEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == equivalencia.Id);
                // A non-zero Id with no row throws before any field is set.
                if (entity == null) throw new Exception("Equivalência não encontrada!");
            }
            entity.IdFornecedor = equivalencia.IdFornecedor;
            entity.Classe = equivalencia.Classe;
            entity.Valor = equivalencia.Valor;
            entity.IdEquivalente = equivalencia.IdEquivalente;
            Copia(equivalencia.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += equivalencia.EntityChanged;
        }
    }
}
