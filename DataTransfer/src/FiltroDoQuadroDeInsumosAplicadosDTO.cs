/*
 * Holds the applied-inputs board filter: four IsFiltrar flags, an agricultural-year id, a Safra
 * string, three id lists and a BasicPeriodoDTO period. Copia moves every value from one instance
 * to another. Clona builds a fresh instance and fills it through Copia, so both follow one copying
 * rule.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoQuadroDeInsumosAplicadosDTO
    {
        public bool IsFiltrarCulturas { get; set; }
        public bool IsFiltrarFazendas { get; set; }
        public bool IsFiltrarGruposDeEstoque { get; set; }
        public bool IsFiltrarPeriodo { get; set; }

        public int IdAnoAgricola { get; set; }
        public string Safra { get; set; }
        public List<int> IdsCulturas { get; set; }
        public List<int> IdsFazendas { get; set; }
        public List<int> IdsGruposDeEstoque { get; set; }
        public BasicPeriodoDTO Periodo { get; set; }

        public static void Copia(FiltroDoQuadroDeInsumosAplicadosDTO origem, FiltroDoQuadroDeInsumosAplicadosDTO destino)
        {
            destino.IsFiltrarCulturas = origem.IsFiltrarCulturas;
            destino.IsFiltrarFazendas = origem.IsFiltrarFazendas;
            destino.IsFiltrarGruposDeEstoque = origem.IsFiltrarGruposDeEstoque;
            destino.IsFiltrarPeriodo = origem.IsFiltrarPeriodo;
            destino.IdAnoAgricola = origem.IdAnoAgricola;
            // Strings are immutable, so sharing the reference is enough here.
            destino.Safra = origem.Safra;
            // Each list is duplicated with ToList, so the two objects never share a list, and null
            // lists stay null.
            destino.IdsCulturas = origem.IdsCulturas?.ToList();
            destino.IdsFazendas = origem.IdsFazendas?.ToList();
            destino.IdsGruposDeEstoque = origem.IdsGruposDeEstoque?.ToList();
            // The period is copied through its own Clone, so how deep the copy goes is decided by
            // BasicPeriodoDTO; a null period stays null.
            destino.Periodo = origem.Periodo?.Clone();
        }

        public FiltroDoQuadroDeInsumosAplicadosDTO Clona()
        {
            var filtroClonado = new FiltroDoQuadroDeInsumosAplicadosDTO();
            Copia(this, filtroClonado);

            return filtroClonado;
        }
    }
}
