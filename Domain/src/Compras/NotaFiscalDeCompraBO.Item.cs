/*
 * Holds one line item of a purchase invoice: the stocked item, unit, lot, fixed-asset item and
 * entry CFOP it refers to, plus its quantities, values, per-item taxes and display-only
 * descriptions. Each of those five references is stored as a nullable id next to a private field
 * for the matching domain object. Every id setter clears that object field, so an object cached
 * for an old id is not kept once the id changes. Everything else is plain auto-properties with no
 * calculation in this part of the class.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;
using DataTransfer.DTO;
using Domain.Estoques;
using Domain.Vendas;
using Infra.Utils;
using Domain.Imobilizado;
using Constants;
using Infra.Pdf;
using Newtonsoft.Json;
using Domain.Compras;

namespace Domain.Compras
{
    public partial class NotaFiscalDeCompraBO : BasicBO
    {
        public partial class Item : BasicBO, IEqualityComparer<Item>
        {
            /// <summary>
            /// Nullable ids that back the id properties below; null means no reference is set.
            /// </summary>
            private int? idItem;
            private int? idUnidade;
            private int? idItemDeImobilizado;
            private int? cfopEntrada;
            private int? idLote;
            /// <summary>
            /// Object fields matching the ids above; nothing in this part of the class loads them,
            /// and each id setter resets its own one to null.
            /// </summary>
            private Domain.Estoques.ItemDeEstoqueBO itemDeEstoque;
            private Domain.Estoques.UnidadeDeMedidaBO unidadeDeMedida;
            private Domain.Imobilizado.ItemDeImobilizadoBO itemDeImobilizado;
            private Domain.ContabilidadeGerencial.CfopBO cfopEntradaBO;
            private Domain.Estoques.LoteDeEstoqueBO lote;

            public int IdNota { get; set; }

            public int? IdItem
            {
                get
                {
                    return idItem;
                }
                set
                {
                    // Zero counts as no item, so setting 0 stores null and IdItem then reads null,
                    // while 7 is stored as 7; clearing itemDeEstoque drops any object held for the
                    // previous id.
                    idItem = value == 0 ? null : value;
                    itemDeEstoque = null;
                }
            }

            public MesDeReferenciaBO MesDeReferencia { get; set; }

            public int? IdLote
            {
                get
                {
                    return idLote;
                }
                set
                {
                    // Unlike IdItem, the value is kept as given, so 0 is stored as 0 rather than
                    // null.
                    idLote = value;
                    lote = null;
                }
            }

            public int? IdUnidade
            {
                get
                {
                    return idUnidade;
                }
                set
                {
                    idUnidade = value;
                    unidadeDeMedida = null;
                }
            }

            /// <summary>
            /// Quantities and values are set from outside; nothing in this part of the class
            /// derives one from another or checks their ranges or sign.
            /// </summary>
            public decimal Quantidade { get; set; }
            public decimal QuantidadeDescontos { get; set; }
            public decimal QuantidadeLiquida { get; set; }
            public decimal Valor { get; set; }
            public decimal ValorUnitario { get; set; }
            public int? IdItemDeOrdemDeCompra { get; set; }
            public int? IdLocalDeArmazenagemDeOrigem { get; set; }
            public int? IdLocalDeArmazenagem { get; set; }
            public int? IdClassificaoDeProduto { get; set; }

            public string Especificacoes { get; set; }
            public decimal ValorDesconto { get; set; }
            public decimal ValorLiquido { get; set; }

            public string Destino { get; set; }

            public decimal ValorFinalLiquido { get; set; }
            public decimal ValorRateioFrete { get; set; }

            public int? IdItemDeImobilizado
            {
                get
                {
                    return idItemDeImobilizado;
                }
                set
                {
                    idItemDeImobilizado = value;
                    itemDeImobilizado = null;
                }
            }

            public decimal LeituraHorimetro { get; set; }
            public string Especialidade { get; set; }

            // Campos de imposto que fica definido por Item
            public decimal ValorIcms { get; set; }
            public decimal ValorIcmsSt { get; set; }
            public decimal ValorIpi { get; set; }
            public decimal ValorFrete { get; set; }
            public decimal ValorSeguro { get; set; }
            public decimal ValorOutrasDespesas { get; set; }
            public decimal ValorAcrescimosEDescontos { get; set; }

            // Almoxarifado
            public int? CfopSaida { get; set; }

            /// <summary>
            /// Setting the entry CFOP clears cfopEntradaBO, whereas CfopSaida above is a plain
            /// property with no matching object field.
            /// </summary>
            public int? CfopEntrada
            {
                get
                {
                    return cfopEntrada;
                }
                set
                {
                    cfopEntrada = value;
                    cfopEntradaBO = null;
                }
            }

            /// <summary>
            /// Flags stored as given; no credit amount is worked out from them in this part of the
            /// class.
            /// </summary>
            public bool GeraCreditoIcms { get; set; }
            public bool GeraCreditoIcmsSt { get; set; }
            public bool GeraCreditoIpi { get; set; }

            // Propriedades que carregam como detalhe para serem mostradas na tela ou em um relatório
            public string CodigoDeFrota { get; set; }
            /// <summary>
            /// These strings and ids are set on their own and are not kept in step with the
            /// reference ids when those change.
            /// </summary>
            public string DescricaoDeItemDeImobilizado { get; set; }
            public int? IdOrdemDeCompra { get; set; }
            public string NomeDoLocalDeArmazenagem { get; set; }
            public string NomeDoLocalDeArmazenagemDeOrigem { get; set; }
            public string NumeroESerieDaNotaFiscal { get; set; }
        }
    }
}
