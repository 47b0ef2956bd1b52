/*
 * Stock group record with name, class, active flag and account links; only IdContaContabil is
 * required, and the other three account ids are nullable.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class GrupoDeEstoqueDTO
    {
        public bool Ativo { get; set; }
        public string Classe { get; set; }
        public int Id { get; set; }
        public int IdContaContabil { get; set; }
        public int? IdContaMercadoriasAReceber { get; set; }
        public int? IdContaOrcamento { get; set; }
        public int? IdCustoDespesa { get; set; }
        public string Nome { get; set; }
        public byte[] TimeStamp { get; set; }
    }
}
