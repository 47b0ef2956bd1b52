using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class DescricaoParaNotaDeDebitoDAO : GenericDAO<DescricaoParaNotaDeDebito>
    {
        /// <summary>
        /// Null when there is none with this id.
        /// </summary>
        public DescricaoParaNotaDeDebito Consulta(int id)
        {
            return WorkingUnit.GetDb().GetTable<DescricaoParaNotaDeDebito>().FirstOrDefault(e => e.Id == id);
        }

        public List<DescricaoParaNotaDeDebito> Lista()
        {
            return WorkingUnit.GetDb().GetTable<DescricaoParaNotaDeDebito>().OrderBy(e => e.Nome).ToList();
        }

        /// <summary>
        /// Inserts it when new (Id 0) or writes its changes, and submits.
        /// </summary>
        public DescricaoParaNotaDeDebito Salva(DescricaoParaNotaDeDebito descricaoParaNotaDeDebito)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, descricaoParaNotaDeDebito);
            db.SubmitChanges();
            return descricaoParaNotaDeDebito;
        }
    }
}
