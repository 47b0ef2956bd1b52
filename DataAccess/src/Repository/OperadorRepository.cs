/*
 * Keeps machine operators in OperadorEntity, read into OperadorBO objects through the shared
 * Query. CriaPool loads them all into a dictionary that ConsultaOperador then answers from, and
 * ExcluiOperadores keeps that dictionary in step by removing the deleted ids. Deletes and saves
 * are only queued in Db; the caller submits.
 */
using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Machine operators. After CriaPool, look-ups by id are answered from the operators read
    /// then.
    /// </summary>
    public class OperadorRepository : RepositoryBase, IOperadorRepository
    {
        private Dictionary<int, OperadorBO> pool;

        private IQueryable<OperadorBO> Query
        {
            get
            {
                return from o in Db.GetTable<OperadorEntity>()
                       select new OperadorBO
                       {
                           Id = o.Id,
                           TimeStamp = o.TimeStamp,
                           Nome = o.Nome,
                           Funcao = o.Funcao,
                           IsAtivo = o.IsAtivo,
                           IdFazenda = o.IdFazenda,
                           IdFuncionario = o.IdFuncionario,
                           CodigoNuntec = o.CodigoNuntec
                       };
            }
        }

        /// <summary>
        /// Null when there is no such operator.
        /// </summary>
        public OperadorBO ConsultaOperador(int idOperador)
        {
            if (pool != null)
            {
                OperadorBO encontrado;
                // With the pool set, an unknown id gives null without a database query.
                return pool.TryGetValue(idOperador, out encontrado) ? encontrado : null;
            }
            return Query.FirstOrDefault(o => o.Id == idOperador);
        }

        public void CriaPool()
        {
            pool = Query.ToDictionary(o => o.Id);
        }

        public void ExcluiOperadores(IEnumerable<int> idsOperadores)
        {
            // Distinct makes repeated ids harmless. Ids with no stored operator are skipped
            // without error, and an empty list deletes nothing.
            var ids = idsOperadores.Distinct().ToList();
            var table = Db.GetTable<OperadorEntity>();
            table.DeleteAllOnSubmit(table.Where(o => ids.Contains(o.Id)).ToList());
            // The ids leave the pool at once, although the rows are only deleted when the caller
            // submits.
            if (pool != null) foreach (var id in ids) pool.Remove(id);
        }

        public void SalvaOperador(OperadorBO operador)
        {
            var table = Db.GetTable<OperadorEntity>();
            OperadorEntity entity;

            // Id 0 queues a new operator; any other Id must be stored, or an exception is thrown.
            if (operador.Id == 0)
            {
                entity = new OperadorEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(o => o.Id == operador.Id);
                if (entity == null) throw new Exception("Operador não encontrado!");
            }
            entity.Nome = operador.Nome;
            entity.Funcao = operador.Funcao;
            entity.IsAtivo = operador.IsAtivo;
            entity.IdFazenda = operador.IdFazenda;
            entity.IdFuncionario = operador.IdFuncionario;
            entity.CodigoNuntec = operador.CodigoNuntec;
            Copia(operador.TimeStamp, entity.TimeStamp);
            // Attached after all fields are set, so the assignments above are not passed to the
            // BO; only changes the entity reports later are.
            entity.PropertyChanged += operador.EntityChanged;
        }
    }
}
