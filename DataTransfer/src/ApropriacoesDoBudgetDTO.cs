/*
 * Lists financial movements, each carrying its company, checking account, nature, value and the
 * budget items it is allocated to.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ApropriacoesDoBudgetDTO
    {
        public List<Movimentacao> Movimentacoes { get; set; }

        /// <summary>
        /// A financial movement with the budget accounts its value is allocated to.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Movimentacao
        {
            public string Origem { get; set; }
            public int IdOrigem { get; set; }
            public DateTime Data { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public int IdContaCorrente { get; set; }
            public string NomeDaContaCorrente { get; set; }
            public string Natureza { get; set; }
            public string Descricao { get; set; }
            public decimal Valor { get; set; }
            /// <summary>
            /// Valor and ValorApropriado are separate fields; nothing here derives one from the
            /// other.
            /// </summary>
            public decimal ValorApropriado { get; set; }
            /// <summary>
            /// Reuses the item type nested in ApropriacaoDoBudgetDTO.
            /// </summary>
            public List<ApropriacaoDoBudgetDTO.Item> Itens { get; set; }
        }
    }
}
