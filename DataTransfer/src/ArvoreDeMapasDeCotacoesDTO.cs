/*
 * Describes a tree of years with the months under each year. The root list raises PropertyChanged
 * only when a different list reference is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    public class ArvoreDeMapasDeCotacoesDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<NodeAno> anos;
        public List<NodeAno> Anos { get => anos; set { if (object.Equals(anos, value)) return; anos = value; OnPropertyChanged(); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public class NodeAno
        {
            public int Ano { get; set; }
            public List<NodeMes> Meses { get; set; }
        }

        /// <summary>
        /// A month node carries just its number, and nothing here limits that number to 1 through
        /// 12.
        /// </summary>
        public class NodeMes
        {
            public int Mes { get; set; }
        }

    }
}
