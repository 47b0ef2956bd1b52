/*
 * Holds report options: an optional date range, a result-calculation criterion string, IdGrau,
 * company ids and two inclusion switches. Nullable dates go through ToUtc on assignment, and Clona
 * builds a copy by way of Copia.
 */
using System;
using System.Collections.Generic;
using Infra.TypeExtension;
using System.Linq;

namespace DataTransfer.DTO {
    public class FiltroDoBalanceteDTO {
        DateTime? dataInicial;
        DateTime? dataFinal;
        /// <summary>
        /// Three fixed labels. CriterioDeApuracaoDoResultado is a plain string, and this class does
        /// not restrict it to them.
        /// </summary>
        public const string ApuracaoDoResultadoPorCustosDeProducao = "Custos de Produção";
        public const string ApuracaoDoResultadoPorCpv = "Custos dos Produtos Vendidos";
        public const string ApuracaoDoResultadoPorCustosMaisCpv = "Custos de Produção + CPV";

        public DateTime? DataInicial {
            get { return dataInicial; }
            set { dataInicial = value.ToUtc(); }
        }

        public DateTime? DataFinal {
            get { return dataFinal; }
            set { dataFinal = value.ToUtc(); }
        }

        public string CriterioDeApuracaoDoResultado { get; set; }

        public int IdGrau { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public bool IncluirContasSemSaldo { get; set; }
        public bool IncluirEncerramentoDeExercicio { get; set; }

        public static void Copia(FiltroDoBalanceteDTO origem, FiltroDoBalanceteDTO destino) {
            destino.DataFinal = origem.DataFinal;
            destino.DataInicial = origem.DataInicial;
            destino.IdGrau = origem.IdGrau;
            // IdsEmpresas gets a new list so the clone and origem can change their ids
            // independently, and a null list throws. The criterion string can be shared because
            // strings are immutable.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IncluirContasSemSaldo = origem.IncluirContasSemSaldo;
            destino.IncluirEncerramentoDeExercicio = origem.IncluirEncerramentoDeExercicio;
            destino.CriterioDeApuracaoDoResultado = origem.CriterioDeApuracaoDoResultado;
        }

        public FiltroDoBalanceteDTO Clona() {
            var clone = new FiltroDoBalanceteDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
