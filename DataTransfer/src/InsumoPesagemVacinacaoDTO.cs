using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// A stock item that can be given in a weighing/vaccination (a veterinary medicine).
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class InsumoPesagemVacinacaoDTO
    {
        public int IdItemDeEstoque { get; set; }
        public string NomeDoItemDeEstoque { get; set; }
        public string AbreviaturaDaUnidadeDeMedida { get; set; }
    }
}
