/*
 * Wraps a list of cost-centre rows used for apportionment. The outer object notifies listeners
 * only when the Itens list reference is replaced. The nested Item rows are plain auto-properties
 * with no change notification; each carries a cost centre, its business unit, stock item, period,
 * capacity, produced quantity, units of measure and a percentage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class CentrosDeCustosParaRateioDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<CentrosDeCustosParaRateioDTO.Item> _Itens;

        #region Propriedades publicas

        public List<CentrosDeCustosParaRateioDTO.Item> Itens
        {
            get { return _Itens; }
            set
            {
                // This is a reference comparison: adding, removing or editing rows inside the same
                // list raises nothing, and only assigning a different list does.
                if (Object.Equals(_Itens, value))
                    return;

                _Itens = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Itens)));
            }
        }

        #endregion

        #region Inner Class

        [DataContract(Name = "DC0194", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdCentroDeCusto { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int? IdUnidadeDeNegocio { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NomeDoItemDeEstoque { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Periodo { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal? Capacidade { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal? QuantidadeProduzida { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidadeDeMedidaDoProduto { get; set; }

            /// <summary>
            /// The percentage is not nullable and has EmitDefaultValue = false, so a 0 percentage
            /// is omitted on output and read back as 0.
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal PercentagemParaRateio { get; set; }

        }
        #endregion
    }

}
