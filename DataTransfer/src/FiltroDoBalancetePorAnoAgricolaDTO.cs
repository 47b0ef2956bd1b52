/*
 * Carries the filter for a trial balance by crop year: the year, account level, companies,
 * result-calculation criterion and two inclusion flags. Copia overwrites a destination from a
 * source, and Clona builds a fresh instance and fills it through Copia.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoBalancetePorAnoAgricolaDTO
    {
        /// <summary>
        /// These three texts are the known values for CriterioDeApuracaoDoResultado, but the
        /// property itself accepts any string.
        /// </summary>
        public const String ApuracaoDoResultadoPorCustosDeProducao = "Custos de Produção";
        public const String ApuracaoDoResultadoPorCpv = "Custos dos Produtos Vendidos";
        public const String ApuracaoDoResultadoPorCustosMaisCpv = "Custos de Produção + CPV";

        public Int32 IdAnoAgricola { get; set; }
        public String CriterioDeApuracaoDoResultado { get; set; }
        public Int32 IdGrau { get; set; }
        public List<Int32> IdsEmpresas { get; set; }
        public Boolean IncluirContasSemSaldo { get; set; }
        public Boolean IncluirEncerramentoDeExercicio { get; set; }

        public static void Copia(FiltroDoBalancetePorAnoAgricolaDTO origem, FiltroDoBalancetePorAnoAgricolaDTO destino)
        {
            destino.IdAnoAgricola = origem.IdAnoAgricola;
            destino.IdGrau = origem.IdGrau;
            // ToList gives the copy its own company list, so IdsEmpresas must not be null in the
            // source or the copy fails here.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IncluirContasSemSaldo = origem.IncluirContasSemSaldo;
            destino.IncluirEncerramentoDeExercicio = origem.IncluirEncerramentoDeExercicio;
            // Sharing the string reference is harmless because strings are immutable.
            destino.CriterioDeApuracaoDoResultado = origem.CriterioDeApuracaoDoResultado;
        }

        public FiltroDoBalancetePorAnoAgricolaDTO Clona()
        {
            FiltroDoBalancetePorAnoAgricolaDTO retorno = new FiltroDoBalancetePorAnoAgricolaDTO();
            FiltroDoBalancetePorAnoAgricolaDTO.Copia(this, retorno);
            return retorno;
        }
    }
}
