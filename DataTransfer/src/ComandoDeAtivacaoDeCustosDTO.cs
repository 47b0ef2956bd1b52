/*
 * Carries one cost-activation command: the ids of earlier activations to delete, a flag for
 * zeroing the accounts of crops in formation, and the items to activate. Each item is keyed by
 * agricultural year, crop, company and period, and both lists start empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ComandoDeAtivacaoDeCustosDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class ItemDTO
        {
            public int IdAnoAgricola { get; set; }
            public int IdCultura { get; set; }
            public int IdEmpresa { get; set; }
            public BasicPeriodoDTO Periodo { get; set; }
        }

        public List<int> IdsAtivacoesAExcluir { get; set; } = new List<int>();
        public bool IsZerarContasDeCulturasEmFormacao { get; set; }
        public List<ItemDTO> Itens { get; set; } = new List<ItemDTO>();
    }
}
