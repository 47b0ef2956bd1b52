/*
 * Describes a three-level tree of years, each holding cultures, each holding companies, built from
 * plain id-and-name nodes. Only the root list raises PropertyChanged, and only when a different
 * list reference is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    public class ArvoreDeAtivacoesDeCustosAgricolasDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AnoDTO> anos;
        /// <summary>
        /// For lists, object.Equals compares references, so adding or removing items in the same
        /// list raises no notification.
        /// </summary>
        public List<AnoDTO> Anos { get => anos; set { if (object.Equals(anos, value)) return; anos = value; OnPropertyChanged(); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The nested node classes use auto-properties with no change notification, so edits made
        /// inside the tree are not reported.
        /// </summary>
        public class AnoDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<CulturaDTO> Culturas { get; set; }
        }
        public class CulturaDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<EmpresaDTO> Empresas { get; set; }
        }
        public class EmpresaDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }
    }
}
