using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ConfirmacaoPackingDTO
    {
        public int Id { get; set; }
    }
}
