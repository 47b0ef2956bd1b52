/*
 * Holds an origin id and a date for binding, and raises PropertyChanged only when a setter
 * receives a different value. The date is stored after it passes through the ToUtc extension.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Infra.TypeExtension;
using System.Diagnostics;
namespace DataTransfer.DTO
{
    public class AlteracaoDeDataDTO : INotifyPropertyChanged
    {
        private DateTime data;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idOrigem;
        public int IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(); } }

        /// <summary>
        /// The equality check compares the incoming value before conversion, while the field keeps
        /// the converted value.
        /// </summary>
        public DateTime Data { get { return data; } set { if (DateTime.Equals(data, value)) return; data = value.ToUtc(); OnPropertyChanged(); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
