/*
 * Lists deliveries against purchase-order items, each with invoice data, storage location,
 * quantity, gross value and discount, and derives net value and unit price from these. The two
 * unit-of-measure ids are excluded from the data contract. After deserialization they come back as
 * null and zero, and only values set in memory carry through.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class DetalhamentoDeEntregasDTO
    {
        #region Propriedades

        public List<Entrega> Entregas { get; set; }
        #endregion

        #region Classes

        [DataContract(Name = "DC123")]
        public class Entrega
        {
            #region Propriedades Computadas

            /// <summary>
            /// Gross value less discount, so 1000 - 50 gives 950.
            /// </summary>
            public decimal ValorLiquido { get { return Valor - ValorDesconto; } }
            /// <summary>
            /// Net value per unit of Quantidade, rounded to two places, with zero quantity giving
            /// zero instead of a division error; 950 over 3 gives 316.67.
            /// </summary>
            public decimal ValorUnitario { get {
                    return Quantidade == 0 ? 0 : decimal.Round((ValorLiquido / Quantidade), 2);
            } }

            #endregion


            #region Propriedades

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdItemDeOrdemDeCompra { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime? DataDaNotaFiscal { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int NumeroDaNotaFiscal { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? IdLocalDeArmazenagem { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal Quantidade { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal Valor { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal ValorDesconto { get; set; }
            /// <summary>
            /// In-memory only, together with IdUnidadeDeMedidaDaOrdem.
            /// </summary>
            [IgnoreDataMember]
            public int? IdUnidadeDeMedidaDaNota { get; set; }
            [IgnoreDataMember]
            public int IdUnidadeDeMedidaDaOrdem { get; set; }
            #endregion
        }

        #endregion
    }
}
