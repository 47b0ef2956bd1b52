/*
 * Pallet record holding its number, box count and the IdOrdemDeProducao and IdFichaTecnica it
 * belongs to.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PalletDaProducaoPackingDTO
    {
        public int Caixas { get; set; }
        public int Id { get; set; }
        public int IdFichaTecnica { get; set; }
        public int IdOrdemDeProducao { get; set; }
        public int Numero { get; set; }
    }
}
