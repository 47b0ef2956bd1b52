/*
 * Holds one field's identifying names and area, plus a list of Evento rows, each dated and typed
 * with an origin id, a description, an area, a quantity with its unit, and a value.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// One field with what was done on it: its service orders and its input applications, by
    /// date.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class HistoricoDeLavouraDTO
    {
        public int IdLavoura { get; set; }
        public string NomeDoAnoAgricola { get; set; }
        public string Safra { get; set; }
        public string NomeDaFazenda { get; set; }
        public string CodigoDoTalhao { get; set; }
        public string NomeDoTalhao { get; set; }
        public string NomeDaCultura { get; set; }
        public string NomeDaVariedade { get; set; }
        public decimal Area { get; set; }
        /// <summary>
        /// Null until assigned, so callers create the list before adding events.
        /// </summary>
        public List<Evento> Eventos { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Evento
        {
            public DateTime Data { get; set; }
            public string Tipo { get; set; }
            public int IdOrigem { get; set; }
            public string Descricao { get; set; }
            /// <summary>
            /// Kept per event, independent of the field-level Area above.
            /// </summary>
            public decimal Area { get; set; }
            public decimal Quantidade { get; set; }
            public string AbreviaturaDaUnidadeDeMedida { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
