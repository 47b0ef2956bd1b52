/*
 * Lists the user links of one farm as a BindingList for data binding, in the order the database
 * returns them.
 */
using DataAccess.Context;
using Domain.entity;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.DAO
{
    public class UsuarioEmGranjaDAO : GenericDAO<UsuarioEmGranja>
    {
        public static BindingList<UsuarioEmGranja> GetUsuariosByGranja(int idGranja)
        {
            return new BindingList<UsuarioEmGranja>(WorkingUnit.GetDb().GetTable<UsuarioEmGranja>().Where(u => u.IdGranja == idGranja).ToList());
        }
    }
}
