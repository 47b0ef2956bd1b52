/*
 * Carries the filter for an analytic maintenance-cost report, with one on/off flag per dimension
 * (crop years, business units, farms, categories, period) next to the id lists and period those
 * flags go with. Copia overwrites every field of a destination from a source. Clona builds a fresh
 * instance and fills it through Copia, so both methods share one copy routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDeCustosDeManutencaoAnaliticoDTO
    {
        public Boolean IsFiltrarAnosAgricolas { get; set; }
        public Boolean IsFiltrarUnidadesDeNegocio { get; set; }
        public Boolean IsFiltrarFazendas { get; set; }
        public Boolean IsFiltrarCategorias { get; set; }
        public Boolean IsFiltrarPeriodo { get; set; }
        public List<Int32> IdsAnosAgricolas { get; set; }
        public List<Int32> IdsUnidadesDeNegocio { get; set; }
        public List<Int32> IdsFazendas { get; set; }
        public List<Int32> IdsCategorias { get; set; }
        public BasicPeriodoDTO Periodo { get; set; }

        /// <summary>
        /// Every field of destino is replaced, so nothing it held before survives the call.
        /// </summary>
        public static void Copia(FiltroDeCustosDeManutencaoAnaliticoDTO origem, FiltroDeCustosDeManutencaoAnaliticoDTO destino)
        {
            destino.IsFiltrarAnosAgricolas = origem.IsFiltrarAnosAgricolas;
            destino.IsFiltrarUnidadesDeNegocio = origem.IsFiltrarUnidadesDeNegocio;
            destino.IsFiltrarFazendas = origem.IsFiltrarFazendas;
            destino.IsFiltrarCategorias = origem.IsFiltrarCategorias;
            destino.IsFiltrarPeriodo = origem.IsFiltrarPeriodo;
            // ToList gives destino its own list, so adding or removing ids on one filter leaves
            // the other unchanged; a null list stays null.
            destino.IdsAnosAgricolas = origem.IdsAnosAgricolas == null ? null : origem.IdsAnosAgricolas.ToList();
            destino.IdsUnidadesDeNegocio = origem.IdsUnidadesDeNegocio == null ? null : origem.IdsUnidadesDeNegocio.ToList();
            destino.IdsFazendas = origem.IdsFazendas == null ? null : origem.IdsFazendas.ToList();
            destino.IdsCategorias = origem.IdsCategorias == null ? null : origem.IdsCategorias.ToList();
            // Unlike the lists, Periodo has no null check, so the source must have a Periodo for
            // this call to complete.
            destino.Periodo = origem.Periodo.Clone();
        }

        /// <summary>
        /// Returns an independent filter that can be edited without touching the original.
        /// </summary>
        public FiltroDeCustosDeManutencaoAnaliticoDTO Clona()
        {
            FiltroDeCustosDeManutencaoAnaliticoDTO retorno = new FiltroDeCustosDeManutencaoAnaliticoDTO();
            FiltroDeCustosDeManutencaoAnaliticoDTO.Copia(this, retorno);
            return retorno;
        }
    }
}
