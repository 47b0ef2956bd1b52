using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FaturasDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Produto
        {
        }
    }
}
