/*
 * Defines the fixed string names used to tag accounting entries by origin, and two lookups over
 * them: one turns an origin into display text, the other decides whether an entry from that origin
 * needs a rural property. Each public static method creates a new instance and hands the origin to
 * a private instance method. The instance has no fields, so no state is shared between calls and
 * they can be made in any order. Both lookups compare the whole string exactly, so any change to a
 * constant's value changes what matches.
 */
using System;

namespace Constants.Constants
{
    /// <summary>
    /// Origins of accounting entries. Older values are compact identifiers, newer ones are readable
    /// text, and both may be matched by exact string.
    /// </summary>
    public class OrigensDeLancamentosContabeis
    {
        /// <summary>
        /// These are const fields, so C# embeds their values into code that references them at
        /// compile time. Changing a value means recompiling that code, and stored origins holding
        /// the old text will no longer match any case.
        /// </summary>
        public const string ContasAPagar = "ContasAPagar";
        public const string ContasAReceber = "ContasAReceber";
        public const string MovimentacaoFinanceira = "MovimentacaoFinanceira";
        public const string Manual = "Manual";
        public const string MovimentoDeEstoque = "MovimentoDeEstoque";
        public const string ImplantacaoDeSaldo = "ImplantacaoDeSaldo";
        public const string Rateio = "Rateio";
        public const string Romaneio = "Romaneio";
        public const string Adiantamento = "Adiantamento";
        public const string RateioPorCapacidade = "RateioPorCapacidade";
        public const string BateladaDeRacao = "BateladaDeRacao";
        public const string OrdemDeCarregamentoDeRacao = "OrdemDeCarregamentoDeRacao";
        public const string ConsumoDeRacao = "ConsumoDeRacao";
        public const string ConsumoDiarioDeRacao = "ConsumoDiarioDeRacao";
        public const string Fatura = "Fatura";
        public const string NotaFiscalDeFornecedor = "NotaFiscalDeFornecedor";
        /// <summary>
        /// Has no case in descricao and is not in the rural-property set, so it displays as its own
        /// text and RequerImovelRural returns false for it, even though NotaFiscalDeFornecedor
        /// returns true.
        /// </summary>
        public const string NotaFiscalDeFornecedorDevolucaoDeVenda = "NotaFiscalDeFornecedorDevolucaoDeVenda";
        public const string FreteDeCompra = "FreteDeCompra";
        public const string FreteDeGraos = "FreteDeGraos";
        public const string FreteDeVenda = "FreteDeVenda";
        public const string ProvisaoDeJuros = "ProvisaoDeJuros";
        public const string BaixaDeProvisaoDeJuros = "BaixaDeProvisaoDeJuros";
        public const string NotaFiscalDeServicosReceita = "NotaFiscalDeServicosReceita";
        public const string NotaFiscalDeServicosImpostos = "NotaFiscalDeServicosImpostos";
        public const string FichaDeAplicacaoDeInsumos = "FichaDeAplicacaoDeInsumos";
        public const string RecebimentoDeTitulo = "RecebimentoDeTitulo";
        public const string NotaDeDebito = "NotaDeDebito";
        /// <summary>
        /// Values from here down mostly have no descricao case, so their display text is the value
        /// itself; FolhaPagto, CompensacaoFaturamentoAntecipado, NotaFiscalDeSaida and
        /// EntradaDeMateriaPrimaPacking are the exceptions.
        /// </summary>
        public const string ReciboDeServicos = "Recibo de Serviços";
        public const string EncerramentoDeExercicio = "EncerramentoDeExercicio";
        public const string FolhaPagto = "Folha Pgto";
        public const string CompensacaoFaturamentoAntecipado = "Compensação Fat. Antecipado";
        /// <summary>
        /// One of only two readable-text origins with its own label ("NF saída"), and the only one
        /// in the rural-property set.
        /// </summary>
        public const string NotaFiscalDeSaida = "Nota Fiscal de Saída";
        public const string BaixaDeEstoqueNotaFiscalDeSaida = "Baixa de Estoque NF Saída";
        public const string EmbarqueDiretoNotaFiscalDeSaida = "Embarque Direto NF Saída";
        public const string VariacaoCambialDeContaAPagar = "Variação cambial de conta a pagar";
        public const string VariacaoCambialDeContaAReceber = "Variação cambial de conta a receber";
        public const string Beneficiamento = "Beneficiamento";
        public const string Fabricacao = "Fabricação";
        public const string QuebraTecnica = "Quebra técnica";
        public const string AtivacaoDeCustos  = "Ativação de custos";
        public const string CustoQuebraTecnica = "Custo quebra técnica";
        public const string Depreciacao = "Depreciação";
        public const string OrdemDeServico = "Ordem de serviço";
        public const string RecebivelCartao = "Recebível cartão";
        public const string ImplantacaoDeSaldoEmContaCorrente = "Implantação de saldo em c/c";
        public const string ConsumoDeRacoesDaPecuaria = "Consumo de rações da pecuária";
        public const string PesagemVacinacao = "Pesagem/vacinação";
        public const string FinanciamentoValorPrincipal = "Financiamento - Valor principal";
        public const string FinanciamentoProvisaoJuros = "Financiamento - Provisão Juros";
        public const string ApontamentoDeOrdemDeServico = "Apontamento de OS";
        public const string PedidoDeVenda = "Pedido de Venda";
        public const string TributoSobreFolha = "Tributo Sobre Folha";
        public const string RetencaoRecepcaoEntrada = "Retenção recepção entrada";
        /// <summary>
        /// Its display label, "Entrada de contentores", differs in wording from this value, so a
        /// search by label will not find the stored origin text.
        /// </summary>
        public const string EntradaDeMateriaPrimaPacking = "Entrada de matéria prima packing";

        /// <summary>
        /// Returns display text for an origin. An origin without a case of its own comes back
        /// unchanged, and null comes back as null.
        /// </summary>
        public static string Descricao(string origem)
        {
            // A fresh instance per call costs one allocation and carries nothing over, since
            // descricao reads only its argument.
            return new OrigensDeLancamentosContabeis().descricao(origem);
        }

        /// <summary>
        /// Tells whether entries from this origin must carry a rural property.
        /// </summary>
        public static Boolean RequerImovelRural(string origem)
        {
            // No constant is null, so a null origin fails every comparison and yields false.
            return new OrigensDeLancamentosContabeis().requerImovelRural(origem);
        }
        private string descricao(string origem)
        {
            // The match is exact and case-sensitive. Both RateioPorCapacidade and a missing Rateio
            // case end up showing "Rateio".
            switch (origem)
            {
                case ContasAPagar: return "Conta a pagar";
                case ContasAReceber: return "Conta a receber";
                // Manual, Adiantamento, Fatura and FolhaPagto return their own constant, the same
                // result the default branch would give.
                case Manual: return Manual;
                case MovimentacaoFinanceira: return "Movimentacao financeira";
                case MovimentoDeEstoque: return "Movimento De estoque";
                case ImplantacaoDeSaldo: return "Implantação de saldo";
                // The label differs from the value in wording: a Romaneio origin is shown as
                // "Carga de grãos".
                case Romaneio: return "Carga de grãos";
                case Adiantamento: return Adiantamento;
                // Capacity-based apportionment is shown under the same label as plain
                // apportionment.
                case RateioPorCapacidade: return Rateio;
                case BateladaDeRacao: return "Batelada de ração";
                case OrdemDeCarregamentoDeRacao: return "Ordem de carregamento";
                case ConsumoDeRacao: return "Consumo de ração";
                case Fatura: return Fatura;
                case NotaFiscalDeFornecedor: return "NF de fornecedor";
                case FreteDeCompra: return "Frete de compra";
                case FreteDeGraos: return "Frete de grãos";
                case ProvisaoDeJuros: return "Provisão de juros";
                case BaixaDeProvisaoDeJuros: return "Baixa de provisao";
                case NotaFiscalDeServicosReceita: return "NF serviços - receita";
                case NotaFiscalDeServicosImpostos: return "NF serviços - impostos";
                case FichaDeAplicacaoDeInsumos: return "Ficha aplicacão";
                case NotaDeDebito: return "Nota de débito";
                case EncerramentoDeExercicio: return "Encerramento exercício";
                case FolhaPagto: return FolhaPagto;
                case CompensacaoFaturamentoAntecipado: return "Compensação fat.antecipado";
                case NotaFiscalDeSaida: return "NF saída";
                // Its label begins with "Compensação", like the label of
                // CompensacaoFaturamentoAntecipado, so the two origins must not be told apart by
                // that first word alone.
                case RecebimentoDeTitulo: return "Compensação conta a receber";
                case EntradaDeMateriaPrimaPacking: return "Entrada de contentores";
                // Unknown or differently cased input is passed through unchanged: "Depreciação"
                // returns "Depreciação", and "contasapagar" returns "contasapagar", not "Conta a
                // pagar".
                default: return origem;
            }
        }
        /// <summary>
        /// The test is plain string equality, so the text must match exactly, including case.
        /// </summary>
        private bool requerImovelRural(string origem)
        {
            // Exactly five origins return true. For example, "Fatura" and "Nota Fiscal de Saída"
            // give true, while "FreteDeCompra" and null give false.
            return origem == OrigensDeLancamentosContabeis.ContasAPagar ||
                   origem == OrigensDeLancamentosContabeis.ContasAReceber ||
                   origem == OrigensDeLancamentosContabeis.Fatura ||
                   origem == OrigensDeLancamentosContabeis.NotaFiscalDeFornecedor ||
                   origem == OrigensDeLancamentosContabeis.NotaFiscalDeSaida;
        }
    }
}
