/*
 * Carries production-by-type filter settings, with each id list paired to a flag saying whether it
 * applies, and can copy or clone itself.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDeProducaoPorTipoDTO
    {
        public bool IsFiltrarAnosAgricolas { get; set; }
        public bool IsFiltrarFazendas { get; set; }

        public int IdCultura { get; set; }

        public List<int> IdsAnosAgricolas { get; set; }
        public List<int> IdsFazendas { get; set; }

        /// <summary>
        /// Overwrites every property of destino; a null origem or destino throws
        /// NullReferenceException.
        /// </summary>
        public static void Copia(FiltroDeProducaoPorTipoDTO origem, FiltroDeProducaoPorTipoDTO destino)
        {
            destino.IsFiltrarAnosAgricolas = origem.IsFiltrarAnosAgricolas;
            destino.IsFiltrarFazendas = origem.IsFiltrarFazendas;
            destino.IdCultura = origem.IdCultura;
            // ToList builds a new list, so later edits to either object's ids leave the other
            // untouched, and a null list stays null instead of failing.
            destino.IdsAnosAgricolas = origem.IdsAnosAgricolas?.ToList();
            destino.IdsFazendas = origem.IdsFazendas?.ToList();
        }

        public FiltroDeProducaoPorTipoDTO Clona()
        {
            var filtroClonado = new FiltroDeProducaoPorTipoDTO();
            Copia(this, filtroClonado);

            return filtroClonado;
        }
    }
}
