using DataAccess.Context;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    /// <summary>
    /// Stock movements. Salva and Exclui write at once.
    /// </summary>
    public class MovimentoDeEstoqueDAO : GenericDAO<MovimentoDeEstoque>
    {
        /// <summary>
        /// The movement of the origin record; null when it has none.
        /// </summary>
        public MovimentoDeEstoque Consulta(string origem, int idOrigem)
        {
            return WorkingUnit.GetDb().GetTable<MovimentoDeEstoque>().FirstOrDefault(m => m.Origem == origem && m.IdOrigem == idOrigem);
        }

        /// <summary>
        /// The earliest movement of the item in the location (by reference date, then Id); null
        /// when it never moved there.
        /// </summary>
        public MovimentoDeEstoque ConsultaPrimeiro(int idLocal, int idItem)
        {
            return WorkingUnit.GetDb().GetTable<MovimentoDeEstoque>().Where(m => m.IdLocal == idLocal && m.IdItem == idItem).OrderBy(m => m.DataReferencia).ThenBy(m => m.Id).FirstOrDefault();
        }

        /// <summary>
        /// The earliest movement of one origin (e.g. "ImplantacaoDeSaldo") of the item in the
        /// location; null when there is none.
        /// </summary>
        public MovimentoDeEstoque ConsultaPrimeiro(string origem, int idLocal, int idItem)
        {
            return WorkingUnit.GetDb().GetTable<MovimentoDeEstoque>().Where(m => m.Origem == origem && m.IdLocal == idLocal && m.IdItem == idItem).OrderBy(m => m.DataReferencia).ThenBy(m => m.Id).FirstOrDefault();
        }

        public List<MovimentoDeEstoque> ListaImplantacoesDeSaldo(int idLocal, int idItem)
        {
            return WorkingUnit.GetDb().GetTable<MovimentoDeEstoque>().Where(m => m.Origem == "ImplantacaoDeSaldo" && m.IdLocal == idLocal && m.IdItem == idItem).ToList();
        }

        public MovimentoDeEstoque Salva(MovimentoDeEstoque movimento)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, movimento);
            db.SubmitChanges();
            return movimento;
        }

        public void Exclui(MovimentoDeEstoque movimento)
        {
            if (movimento == null) throw new Exception("Movimento de estoque não encontrado!");
            var db = WorkingUnit.GetDb();
            Remove(db, movimento);
            db.SubmitChanges();
        }

        /// <summary>
        /// Writes all the movements in one submit.
        /// </summary>
        public void Salva(List<MovimentoDeEstoque> movimentos)
        {
            var db = WorkingUnit.GetDb();
            foreach (var movimento in movimentos) Grava(db, movimento);
            db.SubmitChanges();
        }

        /// <summary>
        /// Deletes all the movements in one submit.
        /// </summary>
        public void Exclui(List<MovimentoDeEstoque> movimentos)
        {
            var db = WorkingUnit.GetDb();
            foreach (var movimento in movimentos) Remove(db, movimento);
            db.SubmitChanges();
        }
    }
}
