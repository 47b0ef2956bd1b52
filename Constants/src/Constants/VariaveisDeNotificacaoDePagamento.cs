/*
 * Declares the ten bracketed tokens for payment notices and exposes them, in declaration order, as
 * a new list of Variavel objects whose Descricao is each token without brackets.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeNotificacaoDePagamento
    {
        public const string DataDoPagamento = "[Data do Pagamento]";
        public const string NomeDoEmitente = "[Nome do Emitente]";
        public const string NomeDoFavorecido = "[Nome do Favorecido]";
        public const string ValorTotal = "[Valor Total]";
        public const string ValorTotalPorExtenso = "[Valor Total por Extenso]";
        public const string EnderecoDoEmitente = "[Endereco do Emitente]";
        public const string FormaDePagamento = "[Forma de Pagamento]";
        public const string DetalhesDosTitulosPagos = "[Detalhes dos Titulos Pagos]";
        /// <summary>
        /// Uses "Cnpj/Cpf" in mixed case, unlike "[CNPJ/CPF do Emitente]" in VariaveisDeRecibos, so
        /// the two strings differ.
        /// </summary>
        public const string CnpjCpfDoEmitente = "[Cnpj/Cpf do Emitente]";
        public const string CnpjCpfDoFavorecido = "[Cnpj/Cpf do Favorecido]";

        public static List<Variavel> Variaveis
        {
            get
            {
                // The class-qualified FormaDePagamento entry names the same constant a bare
                // reference would, so the list is unchanged by it.
                List<Variavel> variaveis = new List<Variavel>() {
                    new Variavel(DataDoPagamento),
                    new Variavel(NomeDoEmitente),
                    new Variavel(NomeDoFavorecido),
                    new Variavel(ValorTotal),
                    new Variavel(ValorTotalPorExtenso),
                    new Variavel(EnderecoDoEmitente),
                    new Variavel(VariaveisDeNotificacaoDePagamento.FormaDePagamento),
                    new Variavel(DetalhesDosTitulosPagos),
                    new Variavel(CnpjCpfDoEmitente),
                    new Variavel(CnpjCpfDoFavorecido)
                };

                return variaveis;
            }
        }
    }
}
