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
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                Lancamentos = new DiarioContabilReader().ListaLancamentos(filtro.DataInicial, filtro.DataFinal, idsEmpresas, true)
            };
        }
    }
}
