using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class PreferenciaDeColunaDAO : GenericDAO<PreferenciaDeColuna>
    {
        /// <summary>
        /// The user's column settings for one screen.
        /// </summary>
        public List<PreferenciaDeColuna> Lista(int idUsuario, string nomeDaTela)
        {
            return WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>()
                .Where(p => p.IdUsuario == idUsuario && p.NomeDaTela == nomeDaTela)
                .OrderBy(p => p.Id)
                .ToList();
        }

        /// <summary>
        /// Writes every preference in one submit: new ones are inserted, the others updated.
        /// </summary>
        public void Salva(IEnumerable<PreferenciaDeColuna> preferencias)
        {
            var db = WorkingUnit.GetDb();
            foreach (var preferencia in preferencias) Grava(db, preferencia);
            db.SubmitChanges();
        }
    }
}
