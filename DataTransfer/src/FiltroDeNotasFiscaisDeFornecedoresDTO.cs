/*
 * Filters supplier invoices by whether they were posted to accounts payable and by an optional
 * entry-date range. Both dates keep null as null; any other value is relabelled as UTC by
 * DateTime.SpecifyKind without shifting the clock time. Clona copies all four properties through
 * Copia.
 */
using System;

namespace DataTransfer.DTO {

    public class FiltroDeNotasFiscaisDeFornecedoresDTO {
        public bool LancadasEmContasAPagar { get; set; }
        public bool NaoLancadasEmContasAPagar { get; set; }

        DateTime? dataDeEntradaInicial;
        public DateTime? DataDeEntradaInicial {
            get => dataDeEntradaInicial;
            // A local 14:00 value stays 14:00 but is marked Utc, since no time-zone conversion is
            // done.
            set => dataDeEntradaInicial = value == null? null : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
        }

        DateTime? dataDeEntradaFinal;
        public DateTime? DataDeEntradaFinal {
            get => dataDeEntradaFinal;
            set => dataDeEntradaFinal = value == null ? null : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
        }
        
        public static void Copia(FiltroDeNotasFiscaisDeFornecedoresDTO origem, FiltroDeNotasFiscaisDeFornecedoresDTO destino) {
            // Assigning through the setters runs SpecifyKind again, which leaves values that are
            // already Utc unchanged.
            destino.DataDeEntradaFinal = origem.DataDeEntradaFinal;
            destino.DataDeEntradaInicial = origem.DataDeEntradaInicial;
            destino.LancadasEmContasAPagar = origem.LancadasEmContasAPagar;
            destino.NaoLancadasEmContasAPagar = origem.NaoLancadasEmContasAPagar;
        }

        public FiltroDeNotasFiscaisDeFornecedoresDTO Clona() {
            FiltroDeNotasFiscaisDeFornecedoresDTO clone = new FiltroDeNotasFiscaisDeFornecedoresDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
