/*
 * Filters material requisitions by an optional date range, by approval state and by whether a
 * balance remains. The boolean flags are the stored state, and Situacoes and SituacoesDeEntrega
 * rebuild their lists from them on every read, so Copia copies only the flags and dates. Clone
 * returns a new instance filled by Copia.
 */
using System;
using System.Collections.Generic;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class FiltroDeRequisicoesDeMateriaisDTO
    {
        DateTime dataInicial;
        DateTime dataFinal;

        public bool FiltrarDataInicial { get; set; }
        public bool FiltrarDataFinal { get; set; }

        public DateTime DataInicial
        {
            get { return dataInicial; }
            set { dataInicial = value.ToUtc(); }
        }

        public DateTime DataFinal
        {
            get { return dataFinal; }
            set { dataFinal = value.ToUtc(); }
        }

        public bool FiltrarAguardando { get; set; }
        public bool FiltrarAprovado { get; set; }
        public bool FiltrarEncerrado { get; set; }

        public List<string> Situacoes { get {
                // Each read returns a new list holding the selected status labels in a fixed
                // order, and it is empty when no flag is set. Example: FiltrarAguardando and
                // FiltrarEncerrado together give two entries, the first and the third label.
                var lista = new List<string>();

                if (FiltrarAguardando)
                    lista.Add("Aguardando aprovação");

                if (FiltrarAprovado)
                    lista.Add("Aprovada");

                if (FiltrarEncerrado)
                    lista.Add("Encerrada");

                return lista;
            }
        }

        public bool FiltrarComSaldo { get; set; }
        public bool FiltrarSemSaldo { get; set; }

        public List<bool> SituacoesDeEntrega {
            get
            {
                // Maps FiltrarComSaldo to false and FiltrarSemSaldo to true; setting both gives
                // [false, true], and setting neither gives an empty list.
                var lista = new List<bool>();

                if (FiltrarComSaldo)
                    lista.Add(false);

                if (FiltrarSemSaldo)
                    lista.Add(true);

                return lista;
            }
        }

        public static void Copia(FiltroDeRequisicoesDeMateriaisDTO origem, FiltroDeRequisicoesDeMateriaisDTO destino)
        {
            destino.DataFinal = origem.DataFinal;
            destino.DataInicial = origem.DataInicial;
            destino.FiltrarAguardando = origem.FiltrarAguardando;
            destino.FiltrarAprovado = origem.FiltrarAprovado;
            destino.FiltrarComSaldo = origem.FiltrarComSaldo;
            destino.FiltrarDataFinal = origem.FiltrarDataFinal;
            destino.FiltrarDataInicial = origem.FiltrarDataInicial;
            destino.FiltrarEncerrado = origem.FiltrarEncerrado;
            destino.FiltrarSemSaldo = origem.FiltrarSemSaldo;
        }

        public FiltroDeRequisicoesDeMateriaisDTO Clone()
        {
            var clone = new FiltroDeRequisicoesDeMateriaisDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
