/*
 * Holds search criteria for recorded transactions: screen, user name and transaction text, a pair
 * of dates with separate presence flags, and three lists. Every property is a plain field wrapper.
 * No setter checks its value, converts date kinds or raises change events. DateTime is
 * non-nullable, so unset dates read as DateTime.MinValue. The bool flags are stored independently,
 * and nothing in the class ties them to the dates.
 */
using System;
using System.Collections;

namespace DataTransfer.DTO
{
    public class FiltroTransacaoRealizadaDTO
    {
        private string tela;
        private string nomeUsuario;
        private string transacao;

        private DateTime dataInicial;
        private DateTime dataFinal;

        private bool hasDataInicial;
        private bool hasDataFinal;

        /*Navegação*/
        private ArrayList telas = new ArrayList();
        /// <summary>
        /// All three lists start as empty, untyped ArrayLists, so a fresh instance never exposes
        /// null until a setter assigns it.
        /// </summary>
        private ArrayList transacoes = new ArrayList();
        private ArrayList usuarios = new ArrayList();

        #region Propriedades
        public string Tela
        {
            get
            {
                return this.tela;
            }
            set
            {
                this.tela = value;
            }
        }
        public string NomeUsuario
        {
            get
            {
                return this.nomeUsuario;
            }
            set
            {
                this.nomeUsuario = value;
            }
        }
        public string Transacao
        {
            get
            {
                return this.transacao;
            }
            set
            {
                this.transacao = value;
            }
        }
        /// <summary>
        /// Unlike the other filters, the kind is kept exactly as given and is not stamped as UTC.
        /// </summary>
        public DateTime DataInicial
        {
            get
            {
                return this.dataInicial;
            }
            set
            {
                this.dataInicial = value;
            }
        }
        public DateTime DataFinal
        {
            get
            {
                return this.dataFinal;
            }
            set
            {
                this.dataFinal = value;
            }
        }
        /// <summary>
        /// Setting this flag does not change DataInicial, and setting the date does not change the
        /// flag. Callers must keep the two in step.
        /// </summary>
        public bool HasDataInicial
        {
            get
            {
                return this.hasDataInicial;
            }
            set
            {
                this.hasDataInicial = value;
            }
        }
        public bool HasDataFinal
        {
            get
            {
                return this.hasDataFinal;
            }
            set
            {
                this.hasDataFinal = value;
            }
        }
        /// <summary>
        /// The setter replaces the list instance and accepts null. Any holder of the old reference
        /// keeps the old contents.
        /// </summary>
        public ArrayList Telas
        {
            get
            {
                return this.telas;
            }
            set
            {
                this.telas = value;
            }
        }
        public ArrayList Transacoes
        {
            get
            {
                return this.transacoes;
            }
            set
            {
                this.transacoes = value;
            }
        }
        public ArrayList Usuarios
        {
            get
            {
                return this.usuarios;
            }
            set
            {
                this.usuarios = value;
            }
        }

        #endregion
    }

}
