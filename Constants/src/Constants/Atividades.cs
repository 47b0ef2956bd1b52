using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Classe estática  para armazenar os valores do campo Atividade.
    /// Se for necessário manter os valores antigos em algum relatório ou na Exportação SPED, perguntar ao cliente que item utilizar.
    /// </summary>
    public class Atividades
    {
        /// <summary>
        /// The values are upper-case with accents and are compared as exact text.
        /// </summary>
        public const string Industria = "INDÚSTRIA";
        public const string Comercio = "COMÉRCIO";
        public const string Servicos = "SERVIÇOS";
        public const string Agropecuaria = "AGROPECUÁRIA";
        public const string Outros = "OUTROS";
        public const string NaoInformado = "NÃO INFORMADO";

        /// <summary>
        /// A new list is built on each read. NÃO INFORMADO is last, so it serves as the fallback
        /// entry.
        /// </summary>
        public static List<string> Itens { get { return new List<string>() { Atividades.Industria, Atividades.Comercio, Atividades.Servicos, Atividades.Agropecuaria, Atividades.Outros, Atividades.NaoInformado }; } }
        
        

    }
}
