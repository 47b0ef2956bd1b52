using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class ServicoDAO : GenericDAO<Servico>
    {
        /// <summary>
        /// Null when there is none with this id.
        /// </summary>
        public Servico Consulta(int id)
        {
            return WorkingUnit.GetDb().GetTable<Servico>().FirstOrDefault(e => e.Id == id);
        }

        public List<Servico> Lista()
        {
            return WorkingUnit.GetDb().GetTable<Servico>().OrderBy(e => e.Nome).ToList();
        }

        /// <summary>
        /// Inserts it when new (Id 0) or writes its changes, and submits.
        /// </summary>
        public Servico Salva(Servico servico)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, servico);
            db.SubmitChanges();
            return servico;
        }
    }
}
