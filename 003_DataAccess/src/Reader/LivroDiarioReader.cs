using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class LivroDiarioReader : BasicReader
    {
        /// <summary>
        /// The journal book of the chosen companies (all when none) in the period, apportionment
        /// entries included.
        /// </summary>
        public LivroDiarioDTO ConsultaLivroDiario(FiltroDoLivroDiarioDTO filtro)
        {
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            return new LivroDiarioDTO
            {
                Periodo = filtro.DataInicial.ToString("dd/MM/yyyy") + " a " + filtro.DataFinal.ToString("dd/MM/yyyy"),
                NomesDasEmpresas = !idsEmpresas.Any() ? "TODAS" : string.Join(", ", Db.GetTable<EmpresaEntity>().Where(e => idsEmpresas.Contains(e.Id)).Select(e => e.Nome).ToList()),
                Lancamentos = new DiarioContabilReader().ListaLancamentos(filtro.DataInicial, filtro.DataFinal, idsEmpresas, true)
            };
        }
    }
}
