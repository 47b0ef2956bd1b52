/*
 * A year-and-month tree; each month node repeats its year, and the lists start empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDePrescricoesDeMedicamentosParaRacoesDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class NodeAno
        {
            public int Ano { get; set; }
            public List<NodeMes> Meses { get; set; } = new List<NodeMes>();
        }

        [AddINotifyPropertyChangedInterface]
        public class NodeMes
        {
            public int Ano { get; set; }
            public int Mes { get; set; }
        }

        public List<NodeAno> Anos { get; set; } = new List<NodeAno>();
    }
}
