/*
 * Journal filter: a DataInicial to DataFinal range and a company id list that stays null until a
 * caller assigns one.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoLivroDiarioDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }
    }
}
