/*
 * Wraps a single PreferenciaDTO holding a user id, a date range and a flag, all stored in plain
 * fields behind get/set properties with no checks or notifications.
 */
using System;

namespace DataTransfer.DTO
{
    public class PreferenciasDeAtividadesAgricolasDTO
    {
        /// <summary>
        /// Starts null until assigned.
        /// </summary>
        private PreferenciaDTO preferencia;

        public PreferenciaDTO Preferencia
        {
            get { return this.preferencia; }
            set { this.preferencia = value; }
        }

        public class PreferenciaDTO
        {
            private Int32 idUsuario;

            /// <summary>
            /// Values are stored exactly as given, with no ordering check against dataFinal and no
            /// kind change, and both dates start at default(DateTime).
            /// </summary>
            private DateTime dataInicial;

            private DateTime dataFinal;

            private Boolean somenteDatasComAtividades;

            public Int32 IdUsuario
            {
                get { return this.idUsuario; }
                set { this.idUsuario = value; }
            }

            public DateTime DataInicial
            {
                get { return this.dataInicial; }
                set { this.dataInicial = value; }
            }

            public DateTime DataFinal
            {
                get { return this.dataFinal; }
                set { this.dataFinal = value; }
            }

            public Boolean SomenteDatasComAtividades
            {
                get { return this.somenteDatasComAtividades; }
                set { this.somenteDatasComAtividades = value; }
            }

        }

    }
}
