/*
 * Carries one discount percentage for parts and one for services, to apply to every service order
 * listed by id.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PercentagensDeDescontoDeOrdensDeServicoFrotasDTO
    {
        public List<int> IdsOrdens { get; set; } = new List<int>();
        public decimal PercentagemPecas { get; set; }
        public decimal PercentagemServicos { get; set; }
    }
}
