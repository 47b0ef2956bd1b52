/*
 * Defines fourteen entry types, each with an Id, a Nome and four flags: automatic debit, physical
 * movement of goods, fleet management and purchase-order compatibility. The flags feed the rule
 * methods at the bottom and the filtered list of order-compatible types. Tipo resolves an Id
 * through a dictionary built from Tipos. Equality and hashing use Nome only, and the == operator
 * used by IsIntervalaAVencer goes through that equality.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class TipoDeEntradaVO
    {
        /// <summary>
        /// This is an expression-bodied property, so each access builds a fresh list in the fixed
        /// order shown, and callers may change the result freely.
        /// </summary>
        public static List<TipoDeEntradaVO> Tipos =>
            new List<TipoDeEntradaVO>
            {
                CompraGestaoDeFrotas,
                DespesasReembolsaveisGestaoDeFrotas,
                DespesasNaoReembolsaveisGestaoDeFrotas,
                Compra,
                FaturamentoAntecipado,
                RecebimentoDeCompraJaFaturada,
                DevolucaoDeVenda,
                RemessaOuTransferencia,
                DespesasReembolsaveis,
                Bonificacao,
                CompraComCFePosteriorEmissaoDeNF,
                AcobertamentoDeCF,
                ServicosRecorrentes,
                OutrasEntradas
            };

        /// <summary>
        /// Four types are flagged false (Bonificacao, DevolucaoDeVenda, RemessaOuTransferencia,
        /// AcobertamentoDeCF), so this yields ten of the fourteen, in Tipos order.
        /// </summary>
        public static List<TipoDeEntradaVO> TiposCompativeisComOrdemDeCompra => Tipos.Where(t => t.IsCompativelComOrdemDeCompra).ToList();
        /// <summary>
        /// These properties are get-only and set only by the private constructor, so the public
        /// parameterless constructor yields Id 0, a null Nome and all flags false.
        /// </summary>
        public int Id { get; }
        public string Nome { get; }
        public bool IsDebitoAutomatico { get; }
        public bool IsMovimentacaoFisicaDeProduto { get; }
        public bool IsGestaoDeFrotas { get; }
        public bool IsCompativelComOrdemDeCompra { get; }

        /// <summary>
        /// Arguments follow the constructor: id, nome, then automatic debit, goods movement, fleet
        /// management and purchase-order compatibility. Compra thus moves goods and accepts a
        /// purchase order but is not an automatic debit.
        /// </summary>
        public static TipoDeEntradaVO Compra = new TipoDeEntradaVO(1, "Compra", false, true, false, true);
        public static TipoDeEntradaVO DespesasReembolsaveis = new TipoDeEntradaVO(2, "Despesas reembolsáveis", true, true, false, true);
        public static TipoDeEntradaVO Bonificacao = new TipoDeEntradaVO(3, "Bonificação", false, true, false, false);
        public static TipoDeEntradaVO FaturamentoAntecipado = new TipoDeEntradaVO(4, "Faturamento antecipado", true, false, false, true);
        public static TipoDeEntradaVO RecebimentoDeCompraJaFaturada = new TipoDeEntradaVO(5, "Recebimento de compra já faturada", false, true, false, true);
        public static TipoDeEntradaVO DevolucaoDeVenda = new TipoDeEntradaVO(6, "Devolução de venda", true, true, false, false);
        public static TipoDeEntradaVO RemessaOuTransferencia = new TipoDeEntradaVO(7, "Remessa ou transferência", true, true, false, false);
        public static TipoDeEntradaVO CompraComCFePosteriorEmissaoDeNF = new TipoDeEntradaVO(8, "Compra com cupom fiscal e posterior emissão de nota fiscal", false, true, false, true);
        public static TipoDeEntradaVO AcobertamentoDeCF = new TipoDeEntradaVO(9, "Acobertamento de cupons fiscais", true, false, false, false);
        public static TipoDeEntradaVO ServicosRecorrentes = new TipoDeEntradaVO(10, "Serviços recorrentes", false, false, false, true);
        /// <summary>
        /// The three fleet-management types use ids 201 to 203 and are the only ones with the fleet
        /// flag set.
        /// </summary>
        public static TipoDeEntradaVO CompraGestaoDeFrotas = new TipoDeEntradaVO(201, "Gestão de frotas - Compra", true, true, true, true);
        public static TipoDeEntradaVO DespesasReembolsaveisGestaoDeFrotas = new TipoDeEntradaVO(202, "Gestão de frotas - Despesas reembolsáveis", true, true, true, true);
        public static TipoDeEntradaVO DespesasNaoReembolsaveisGestaoDeFrotas = new TipoDeEntradaVO(203, "Gestão de frotas - Despesas não reembolsáveis", true, true, true, true);
        public static TipoDeEntradaVO OutrasEntradas = new TipoDeEntradaVO(999, "Outras entradas", false, true, false, true);

        /// <summary>
        /// This field must stay below every instance, because its initializer reads Tipos, which
        /// returns the static fields. Any field still unassigned would enter the list as null and
        /// make t.Id throw. Ids must also be unique.
        /// </summary>
        public static readonly Dictionary<int, TipoDeEntradaVO> TiposDic = Tipos.ToDictionary(t => t.Id);

        public TipoDeEntradaVO()
        {
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is TipoDeEntradaVO other))
            {
                return false;
            }

            // Compares Nome only, so two instances with the same Nome are equal even if their Ids
            // or flags differ.
            return Nome == other.Nome;
        }

        public override int GetHashCode()
        {
            return Nome.GetHashCode();
        }

        public static bool operator ==(TipoDeEntradaVO left, TipoDeEntradaVO right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeEntradaVO left, TipoDeEntradaVO right)
        {
            return !Equals(left, right);
        }

        public static TipoDeEntradaVO Tipo(int id)
        {
            // Unknown ids return null; for example, Tipo(201) gives CompraGestaoDeFrotas and
            // Tipo(11) gives null.
            return TiposDic.ContainsKey(id) ? TiposDic[id] : null;
        }

        /// <summary>
        /// Entries that follow a purchase already billed or paid (advance billing, receipt of an
        /// invoiced purchase, invoices covering fiscal coupons) may fall due before their issue or
        /// entry date.
        /// </summary>
        public bool IsIntervalaAVencer()
        {
            // Each == runs Equals, so any instance whose Nome matches one of these four counts,
            // not only the static object itself.
            return this == FaturamentoAntecipado || this == RecebimentoDeCompraJaFaturada || this == CompraComCFePosteriorEmissaoDeNF || this == AcobertamentoDeCF;
        }

        /// <summary>
        /// Entries that move goods come with an invoice naming the supplier's CNPJ/CPF.
        /// </summary>
        public bool RequerCnpjPreenchidoParaFornecedor()
        {
            // False for FaturamentoAntecipado, AcobertamentoDeCF and ServicosRecorrentes, and true
            // for the other eleven types.
            return IsMovimentacaoFisicaDeProduto;
        }

        /// <summary>
        /// Fleet-management entries are booked for a business unit.
        /// </summary>
        public bool RequerUnidadeDeNegocioParaFornecedor()
        {
            // True only for ids 201, 202 and 203.
            return IsGestaoDeFrotas;
        }

        private TipoDeEntradaVO(int id, string nome, bool isDebitoAutomatico, bool isMovimentacaoFisicaDeProduto, bool isGestaoDeFrotas, bool isCompativelComOrdemDeCompra)
        {
            Id = id;
            Nome = nome;
            IsDebitoAutomatico = isDebitoAutomatico;
            IsMovimentacaoFisicaDeProduto = isMovimentacaoFisicaDeProduto;
            IsGestaoDeFrotas = isGestaoDeFrotas;
            IsCompativelComOrdemDeCompra = isCompativelComOrdemDeCompra;
        }
    }
}
