/*
 * Declares thirteen bracketed tokens for receipts and returns them as Variavel objects. They are
 * added one by one, in declaration order, to a list that is rebuilt on every read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeRecibos
    {
        public const string NumeroDoRecibo = "[Numero do Recibo]";
        public const string Data = "[Data]";
        public const string NomeDoEmitente = "[Nome do Emitente]";
        public const string NomeDoPagador = "[Nome do Pagador]";        
        public const string Valor = "[Valor]";
        public const string ValorPorExtenso = "[Valor por Extenso]";
        /// <summary>
        /// Unaccented, unlike "[Descrição]" in VariaveisDeNotasFiscaisDeServicos, so the two are
        /// different strings.
        /// </summary>
        public const string Descricao = "[Descricao]";
        public const string CnpjCpfDoEmitente = "[CNPJ/CPF do Emitente]";
        public const string CnpjCpfDoPagador = "[CNPJ/CPF do Pagador]";
        public const string EnderecoDoEmitente = "[Endereco do Emitente]";
        public const string EnderecoDoPagador = "[Endereco do Pagador]";
        public const string NumeroDoDocumento = "[Numero do Documento]";
        /// <summary>
        /// Same text as DetalhesDosTitulosPagos in VariaveisDeNotificacaoDePagamento.
        /// </summary>
        public const string DetalhesDosTitulosPagos = "[Detalhes dos Titulos Pagos]";

        public static List<Variavel> Variaveis
        {
            get
            {
                // For example, the CnpjCpfDoPagador entry gets Nome "[CNPJ/CPF do Pagador]" and
                // Descricao "CNPJ/CPF do Pagador"; only brackets are removed, so the slash stays.
                List<Variavel> variaveis = new List<Variavel>();
                variaveis.Add(new Variavel(NumeroDoRecibo));
                variaveis.Add(new Variavel(Data));
                variaveis.Add(new Variavel(NomeDoEmitente));
                variaveis.Add(new Variavel(NomeDoPagador));
                variaveis.Add(new Variavel(Valor));
                variaveis.Add(new Variavel(ValorPorExtenso));
                variaveis.Add(new Variavel(Descricao));
                variaveis.Add(new Variavel(CnpjCpfDoEmitente));
                variaveis.Add(new Variavel(CnpjCpfDoPagador));
                variaveis.Add(new Variavel(EnderecoDoEmitente));
                variaveis.Add(new Variavel(EnderecoDoPagador));
                variaveis.Add(new Variavel(NumeroDoDocumento));
                variaveis.Add(new Variavel(DetalhesDosTitulosPagos));
                return variaveis;
            }
        }
    }
}
