using System;
using System.Collections.Generic;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The period of the stock report per business unit: balances at its start, entries and exits
    /// within it.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroEstoquePorUnidadeDeNegocioDTO
    {
        private DateTime dataInicial;
        private DateTime dataFinal;

        public DateTime DataInicial { get => dataInicial; set => dataInicial = value.ToUtc(); }
        public DateTime DataFinal { get => dataFinal; set => dataFinal = value.ToUtc(); }
    }
}
