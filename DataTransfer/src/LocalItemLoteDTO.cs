/*
 * Holds a location id, an item id and an optional lot id in a change-notifying object whose
 * setters store the value and raise PropertyChanged only when it differs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class LocalItemLoteDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idLote;

        public int IdLocal { get => _idLocal; set { if (_idLocal == value) return; _idLocal = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdLocal))); } }
        public int IdItem { get => _idItem; set { if (_idItem == value) return; _idItem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdItem))); } }
        /// <summary>
        /// Nullable.Equals treats two nulls as equal and treats null and any number, such as null
        /// and 0, as different. Setting a lot for the first time and clearing a set lot both raise
        /// the event.
        /// </summary>
        public int? IdLote { get => _idLote; set { if (Nullable.Equals(_idLote, value)) return; _idLote = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdLote))); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
