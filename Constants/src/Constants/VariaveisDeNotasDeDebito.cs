/*
 * Defines the bracketed tokens for debit notes as string constants and exposes them through
 * Variaveis as Variavel objects. Each object is built from a single token, so its Descricao is the
 * token without brackets. Callers read the constants directly or enumerate the list, and no state
 * is shared between calls.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeNotasDeDebito
    {
        /// <summary>
        /// "[Data]", "[Valor]" and "[Nome do Emitente]" below carry the same text as tokens in
        /// VariaveisDeRecibos, so a value alone does not show which class it came from.
        /// </summary>
        public const string NumeroDaNota = "[Numero da Nota]";
        public const string Data = "[Data]";
        public const string PeriodoDeReferencia = "[Periodo de Referencia]";
        public const string NomeDoEmitente = "[Nome do Emitente]";
        public const string NomeDoCliente = "[Nome do Cliente]";
        public const string MunicipioDoCliente = "[Municipio do Cliente]";
        public const string EstadoDoCliente = "[Estado do Cliente]";
        public const string NomeDoContato = "[Nome do Contato]";
        public const string Valor = "[Valor]";
        public const string ValorPorExtenso = "[Valor por Extenso]";
        public const string QuadroDeDespesas = "[Quadro de Despesas]";
        public const string DataDaDespesa = "[Data da Despesa]";
        public const string DescricaoDaDespesa = "[Descricao da Despesa]";
        public const string ValorDaDespesa = "[Valor da Despesa]";

        /// <summary>
        /// Builds a new fourteen-entry list on every read, one entry per constant, so a caller can
        /// add or remove items without affecting later reads.
        /// </summary>
        public static List<Variavel> Variaveis
        {
            get
            {
                // The order here differs from the declaration order above. For example,
                // QuadroDeDespesas yields Nome "[Quadro de Despesas]" and Descricao "Quadro de
                // Despesas".
                List<Variavel> variaveis = new List<Variavel>() {
                    new Variavel(Data),
                    new Variavel(EstadoDoCliente),
                    new Variavel(MunicipioDoCliente),
                    new Variavel(NomeDoCliente),
                    new Variavel(NomeDoEmitente),
                    new Variavel(NomeDoContato),
                    new Variavel(NumeroDaNota),
                    new Variavel(PeriodoDeReferencia),
                    new Variavel(QuadroDeDespesas),
                    new Variavel(DataDaDespesa),
                    new Variavel(DescricaoDaDespesa),
                    new Variavel(ValorDaDespesa),
                    new Variavel(Valor),
                    new Variavel(ValorPorExtenso)
                };

                return variaveis;
            }
        }
    }
}
