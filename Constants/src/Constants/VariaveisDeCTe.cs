/*
 * Defines the bracketed placeholder tokens of the CTe set and pairs each with a description in a
 * Variavel object. Variaveis returns a new six-item list on each read, one entry per token, so
 * callers may reorder or trim it without touching other readers.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeCTe
    {
        /// <summary>
        /// Described as "Nome do emitente" in this set rather than "Nome da empresa emitente", yet
        /// the token string is identical to the one in the other sets.
        /// </summary>
        public const string NomeDaEmpresa = "[NomeDaEmpresa]";
        public const string NomeDoRemetente = "[NomeDoRemetente]";
        public const string NumeroDoCTe = "[NumeroDoCTe]";
        public const string SerieDoCTe = "[SerieDoCTe]";
        public const string ChaveDeAcesso = "[ChaveDeAcesso]";
        public const string ValorTotalPrestacaoServico = "[ValorTotalPrestacaoServico]";

        public static List<Variavel> Variaveis
        {
            get
            {
                // Order is number, series, access key, sender, issuer, then service total. The
                // list opens with the CTe number, not with the NomeDaEmpresa declared first.
                List<Variavel> variaveis = new List<Variavel>()
                {
                    new Variavel()
                    {
                        Nome = NumeroDoCTe,
                        Descricao = "Número do CTe"
                    },
                    new Variavel()
                    {
                        Nome = SerieDoCTe,
                        Descricao = "Série do CTe"
                    },
                    new Variavel()
                    {
                        Nome = ChaveDeAcesso,
                        Descricao = "Chave de acesso"
                    },
                    new Variavel()
                    {
                        Nome = NomeDoRemetente,
                        Descricao = "Nome do remetente"
                    },
                    new Variavel()
                    {
                        Nome = NomeDaEmpresa,
                        Descricao = "Nome do emitente"
                    },
                    new Variavel()
                    {
                        Nome = ValorTotalPrestacaoServico,
                        Descricao = "Valor total serviço"
                    }
                };
                return variaveis;
            }
        }
    }
}
