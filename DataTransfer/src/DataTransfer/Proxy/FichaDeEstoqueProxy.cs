/*
 * Holds one stock-sheet row that pairs a location and an item with an optional lot. Only the lot
 * expiry date has a custom setter, which runs every assigned value through the ToUtc extension.
 */
using Infra.TypeExtension;
using System;

namespace DataTransfer.Proxy
{
    public class FichaDeEstoqueProxy : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for DataDeValidadeDoLote; it holds the ToUtc result, not the raw assigned
        /// value.
        /// </summary>
        private DateTime? dataDeValidadeDoLote;

        public int IdLocal { get; set; }
        public int IdItem { get; set; }
        /// <summary>
        /// Nullable, so a row can have no lot.
        /// </summary>
        public int? IdLote { get; set; }
        public string NomeDoLocal { get; set; }
        public string NomeDoItem { get; set; }
        public string NumeroDoLote { get; set; }
        public DateTime? DataDeValidadeDoLote { get => dataDeValidadeDoLote; set { dataDeValidadeDoLote = value.ToUtc(); } }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
