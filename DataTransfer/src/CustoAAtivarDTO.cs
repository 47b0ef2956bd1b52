/*
 * Carries a value for a pair of company and accounting account. Each setter returns early on an
 * equal value and otherwise calls the inherited OnPropertyChanged.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class CustoAAtivarDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        public int IdEmpresa { get => idEmpresa; set { if (idEmpresa == value) return; idEmpresa = value; OnPropertyChanged(); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaContabil;
        public int IdContaContabil { get => idContaContabil; set { if (idContaContabil == value) return; idContaContabil = value; OnPropertyChanged(); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;
        /// <summary>
        /// decimal.Equals treats 1.0 and 1.00 as equal, so a change of scale alone raises nothing.
        /// </summary>
        public decimal Valor { get => valor; set { if (decimal.Equals(valor, value)) return; valor = value; OnPropertyChanged(); } }
    }
}
