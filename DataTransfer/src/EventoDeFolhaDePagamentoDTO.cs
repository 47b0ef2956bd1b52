/*
 * Payroll event definition with code, name, category, type, active flag and TimeStamp, plus
 * accounting account ids grouped by payroll kind. Every account id is nullable, so any kind may be
 * left without an account.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EventoDeFolhaDePagamentoDTO
    {
        public string Categoria { get; set; }
        public string Codigo { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Credit and debit ids pair up for nine kinds, from AdtoDecimoTerceiro to Tributo.
        /// LiquidoAPagar has only a credit id, with no debit counterpart.
        /// </summary>
        public int? IdContaCreditoAdtoDecimoTerceiro { get; set; }
        public int? IdContaCreditoAdtoSalario { get; set; }
        public int? IdContaCreditoAutonomos { get; set; }
        public int? IdContaCreditoDecimoTerceiro { get; set; }
        public int? IdContaCreditoFerias { get; set; }
        public int? IdContaCreditoLiquidoAPagar { get; set; }
        public int? IdContaCreditoProLabore { get; set; }
        public int? IdContaCreditoRescisao { get; set; }
        public int? IdContaCreditoSalarioMensal { get; set; }
        public int? IdContaCreditoTributo { get; set; }
        public int? IdContaDebitoAdtoDecimoTerceiro { get; set; }
        public int? IdContaDebitoAdtoSalario { get; set; }
        public int? IdContaDebitoAutonomos { get; set; }
        public int? IdContaDebitoDecimoTerceiro { get; set; }
        public int? IdContaDebitoFerias { get; set; }
        public int? IdContaDebitoProLabore { get; set; }
        public int? IdContaDebitoRescisao { get; set; }
        public int? IdContaDebitoSalarioMensal { get; set; }
        public int? IdContaDebitoTributo { get; set; }
        public bool IsAtivo { get; set; }
        public string Nome { get; set; }
        public byte[] TimeStamp { get; set; }
        public string Tipo { get; set; }
    }
}
