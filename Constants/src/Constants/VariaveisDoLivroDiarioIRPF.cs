/*
 * Holds the same seven tokens, with identical text and list order, as VariaveisDoLivroDiario;
 * Variaveis builds a new list of Variavel objects from them on every access.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDoLivroDiarioIRPF
    {
        public const string Paginas = "[Páginas]";
        public const string PaginasPorExtenso = "[Páginas por Extenso]";
        public const string NomeDoContribuinte = "[Nome do Contribuinte]";
        public const string EnderecoDoContribuinte = "[Endereço do Contribuinte]";
        public const string CPFDoContribuinte = "[CPF do Contribuinte]";
        /// <summary>
        /// With a single-argument Variavel, this gives Descricao "Data de Emissão Por Extenso": the
        /// brackets are gone and the accent is kept.
        /// </summary>
        public const string DataDeEmissaoPorExtenso = "[Data de Emissão Por Extenso]";
        public const string Periodo = "[Periodo]";

        public static List<Variavel> Variaveis
        {
            get
            {
                // Because these strings equal those of the other livro classes, a token alone does
                // not show which class supplied it.
                List<Variavel> variaveis = new List<Variavel>();
                variaveis.Add(new Variavel(Paginas));
                variaveis.Add(new Variavel(PaginasPorExtenso));
                variaveis.Add(new Variavel(NomeDoContribuinte));
                variaveis.Add(new Variavel(EnderecoDoContribuinte));
                variaveis.Add(new Variavel(CPFDoContribuinte));
                variaveis.Add(new Variavel(DataDeEmissaoPorExtenso));
                variaveis.Add(new Variavel(Periodo));
                return variaveis;
            }
        }
    }
}
