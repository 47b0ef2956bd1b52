/*
 * Holds four decimal totals, ValorOrdensPecas, ValorOrdensServicos, ValorNotasPecas and
 * ValorNotasServicos, for one IdEmpenho. Each of the five setters stores the value and calls
 * NotificarModificacaoDaPropriedade with the matching PropertyNames entry only when the value
 * differs from the current one.
 */
using System.Diagnostics;
using System;

namespace DataTransfer.DTO
{
    public class SumarioDeComprasPorEmpenhoDTO : DTOBase
    {
        /// <summary>
        /// On a fresh instance the field already holds 0, so assigning 0 returns early and raises
        /// no notification.
        /// </summary>
        public int IdEmpenho { get { return idEmpenho; } set { if (idEmpenho == value) return; idEmpenho = value; NotificarModificacaoDaPropriedade(PropertyNames.IdEmpenho); } }
        /// <summary>
        /// Decimal.Equals ignores trailing zeros. With 5.0m stored, setting 5.00m returns early
        /// without notifying, and the stored value keeps scale 1; the same applies to the three
        /// setters below.
        /// </summary>
        public decimal ValorOrdensPecas { get { return valorOrdensPecas; } set { if (decimal.Equals(valorOrdensPecas, value)) return; valorOrdensPecas = value; NotificarModificacaoDaPropriedade(PropertyNames.ValorOrdensPecas); } }
        public decimal ValorOrdensServicos { get { return valorOrdensServicos; } set { if (decimal.Equals(valorOrdensServicos, value)) return; valorOrdensServicos = value; NotificarModificacaoDaPropriedade(PropertyNames.ValorOrdensServicos); } }
        public decimal ValorNotasPecas { get { return valorNotasPecas; } set { if (decimal.Equals(valorNotasPecas, value)) return; valorNotasPecas = value; NotificarModificacaoDaPropriedade(PropertyNames.ValorNotasPecas); } }
        public decimal ValorNotasServicos { get { return valorNotasServicos; } set { if (decimal.Equals(valorNotasServicos, value)) return; valorNotasServicos = value; NotificarModificacaoDaPropriedade(PropertyNames.ValorNotasServicos); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorOrdensPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorOrdensServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorNotasPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorNotasServicos;
    }
}
