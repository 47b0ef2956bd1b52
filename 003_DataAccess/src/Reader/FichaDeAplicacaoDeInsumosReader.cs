using System.Collections.Generic;
using System.Linq;
using DataAccess.Repository;
using Domain.ControleAgricola;

namespace DataAccess.Reader
{
    /// <summary>
    /// Input application sheets.
    /// </summary>
    public class FichaDeAplicacaoDeInsumosReader : BasicReader
    {
        /// <summary>
        /// The sheets of the given ids with their applications, as the sheet repository reads
        /// them; ids with no sheet are left out.
        /// </summary>
        public List<FichaDeAplicacaoDeInsumosBO> ListaFichas(IEnumerable<int> idsFichas)
        {
            var repositorio = new FichaDeAplicacaoDeInsumosRepository();
            return idsFichas.Distinct().Select(repositorio.ConsultaFicha).Where(f => f != null).ToList();
        }
    }
}
