using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ClassificacaoDeProdutoDTO
    {
        public int Id { get; set; }
        public int? IdPesagem { get; set; }
    }
}
