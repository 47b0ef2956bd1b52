/*
 * Wraps a list of GranjaDTO entries (Id, Nome, IsAtiva) in a notifying object. Only replacing the
 * whole list raises PropertyChanged, because object.Equals on a List compares references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class GranjasDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GranjaDTO> _granjas;
        public List<GranjaDTO> Granjas { get => _granjas; set { if (object.Equals(_granjas, value)) return; _granjas = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Granjas))); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Plain record with no change notification: editing its properties raises no event on it
        /// or on the containing GranjasDTO.
        /// </summary>
        public class GranjaDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public bool IsAtiva { get; set; }
        }
    }
}
