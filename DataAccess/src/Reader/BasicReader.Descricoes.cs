using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;

namespace DataAccess.Reader
{
    public abstract partial class BasicReader
    {
        /// <summary>
        /// The names of the chosen companies for a report's header, "TODAS" when none is chosen.
        /// </summary>
        protected string DescreveEmpresas(List<int> idsEmpresas)
        {
            return !idsEmpresas.Any() ? "TODAS" : string.Join(", ", Db.GetTable<EmpresaEntity>().Where(e => idsEmpresas.Contains(e.Id)).Select(e => e.Nome).ToList());
        }

        /// <summary>
        /// A report's period as "dd/MM/yyyy a dd/MM/yyyy".
        /// </summary>
        protected static string DescrevePeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            return dataInicial.ToString("dd/MM/yyyy") + " a " + dataFinal.ToString("dd/MM/yyyy");
        }
    }
}
