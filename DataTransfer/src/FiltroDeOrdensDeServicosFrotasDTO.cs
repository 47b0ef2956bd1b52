/*
 * Describes a service-order filter: switches choosing which criteria apply, pending-state choices,
 * client and supplier id lists, an entry period and an order number.
 * NumeroDeDiasDoPeriodoDeEntrada derives a day count from the period and its flags, and Clona
 * fills a new instance through Copia.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDeOrdensDeServicosFrotasDTO
    {
        public bool IsFiltrarPendencias { get; set; }
        public bool IsFiltrarClientes { get; set; }
        public bool IsFiltrarFornecedores { get; set; }
        public bool IsFiltrarDataDeEntrada { get; set; }
        public bool IsFiltrarNumeroDaOS { get; set; }

        public bool IsConsiderarOrdensComPendencias { get; set; }
        public bool IsConsiderarOrdensSemPendencias { get; set; }

        public List<int> IdsClientes { get; set; }
        public List<int> IdsFornecedores { get; set; }
        public BasicPeriodoDTO PeriodoDeEntrada { get; set; }

        public int NumeroDaOS { get; set; }
        public int NumeroDeDiasDoPeriodoDeEntrada { 
            get {
                // The checks run in order. A null period is handled first so the later lines can
                // safely read its flags, and with no period or no bound in use the span runs from
                // DateTime.MinValue to today.
                if (PeriodoDeEntrada == null) return (DateTime.Today - DateTime.MinValue).Days; 
                if (!PeriodoDeEntrada.ConsiderarDataInicial && !PeriodoDeEntrada.ConsiderarDataFinal) return (DateTime.Today - DateTime.MinValue).Days;
                // With only an end date the count runs from DateTime.MinValue to DataFinal, and
                // with only a start date it runs from DataInicial to today.
                if (!PeriodoDeEntrada.ConsiderarDataInicial) return (PeriodoDeEntrada.DataFinal - DateTime.MinValue).Days;
                if (!PeriodoDeEntrada.ConsiderarDataFinal) return (DateTime.Today - PeriodoDeEntrada.DataInicial).Days;
                // With both bounds it is the plain difference truncated to whole days, so 1 March
                // to 31 March gives 30, not 31.
                return (PeriodoDeEntrada.DataFinal - PeriodoDeEntrada.DataInicial).Days;
            }            
        }

        public static void Copia(FiltroDeOrdensDeServicosFrotasDTO origem, FiltroDeOrdensDeServicosFrotasDTO destino) {
            destino.IsFiltrarPendencias = origem.IsFiltrarPendencias;
            destino.IsFiltrarClientes = origem.IsFiltrarClientes;
            destino.IsFiltrarFornecedores = origem.IsFiltrarFornecedores;
            destino.IsFiltrarDataDeEntrada = origem.IsFiltrarDataDeEntrada;
            destino.IsFiltrarNumeroDaOS = origem.IsFiltrarNumeroDaOS;

            destino.IsConsiderarOrdensComPendencias = origem.IsConsiderarOrdensComPendencias;
            destino.IsConsiderarOrdensSemPendencias = origem.IsConsiderarOrdensSemPendencias;

            // The lists are copied with ToList so the clone owns separate lists; a null list in
            // origem throws.
            destino.IdsClientes = origem.IdsClientes.ToList();
            destino.IdsFornecedores = origem.IdsFornecedores.ToList();
            destino.PeriodoDeEntrada = origem.PeriodoDeEntrada.Clone();

            destino.NumeroDaOS = origem.NumeroDaOS;
        }

        public FiltroDeOrdensDeServicosFrotasDTO Clona() {
            FiltroDeOrdensDeServicosFrotasDTO clone = new FiltroDeOrdensDeServicosFrotasDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
