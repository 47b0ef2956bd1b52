/*
 * Defines the insert, update and delete operation codes.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class OperacoesInclusaoAlteracaoExclusao
    {
        public const string Inclusao = "INCLUSAO";

        public const string Alteracao = "ALTERACAO";

        public const string Exclusao = "EXCLUSAO";

        #region Listas

        /// <summary>
        /// A single static list shared by every caller; changes to it are seen everywhere.
        /// </summary>
        public static List<string> operacoes = new List<string> { Inclusao, Alteracao, Exclusao };

        #endregion

        #region Getters e Setters

        /// <summary>
        /// Returns that same static list, not a copy.
        /// </summary>
        public List<string> Operacoes
        {
            get
            {
                return operacoes;
            }
        }

        #endregion
    }
}
