/*
 * Holds four on/off filter flags with their criteria: company, agricultural-year and crop id
 * lists, plus a period. Copia overwrites every property of destino from origem, and Clona applies
 * Copia to a new instance to return an independent copy.
 */
namespace DataTransfer.DTO
{
    using System.Collections.Generic;
    using System.Linq;

    public class FiltroDeAtivacoesDeCustosDTO
    {
        public bool IsFiltrarEmpresas { get; set; }

        public bool IsFiltrarAnosAgricolas { get; set; }

        public bool IsFiltrarCulturas { get; set; }

        public bool IsFiltrarPeriodo { get; set; }

        public List<int> IdsEmpresas { get; set; }

        public List<int> IdsAnosAgricolas { get; set; }

        public List<int> IdsCulturas { get; set; }

        public BasicPeriodoDTO Periodo { get; set; }

        public static void Copia(FiltroDeAtivacoesDeCustosDTO origem, FiltroDeAtivacoesDeCustosDTO destino)
        {
            destino.IsFiltrarEmpresas = origem.IsFiltrarEmpresas;
            destino.IsFiltrarAnosAgricolas = origem.IsFiltrarAnosAgricolas;
            destino.IsFiltrarCulturas = origem.IsFiltrarCulturas;
            destino.IsFiltrarPeriodo = origem.IsFiltrarPeriodo;
            // Each id list gets a new list through ToList, so adding to the clone's list leaves
            // the source's list unchanged; null stays null.
            destino.IdsEmpresas = origem.IdsEmpresas?.ToList();
            destino.IdsAnosAgricolas = origem.IdsAnosAgricolas?.ToList();
            destino.IdsCulturas = origem.IdsCulturas?.ToList();
            // Called without a null check, so a filter whose Periodo is null cannot be copied or
            // cloned.
            destino.Periodo = origem.Periodo.Clone();
        }

        public FiltroDeAtivacoesDeCustosDTO Clona()
        {
            var clone = new FiltroDeAtivacoesDeCustosDTO();
            FiltroDeAtivacoesDeCustosDTO.Copia(this, clone);
            return clone;
        }
    }
}
