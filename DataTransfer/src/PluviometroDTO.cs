using System;
using System.Text;
using System.Data.Linq;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Classe auxiliar de serialização e transferência entre cliente e servidor
    /// </summary>
    public class PluviometroDTO : @DTOBase
    {
        #region Id
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Id;

        /// <summary>
        /// Propriedade que expõe ao cliente o Id do <strong>Pluviometro</strong>
        /// </summary>
        public int Id
        {
            get
            {
                return this._Id;
            }

            set
            {
                if ((this._Id == value))
                    return;
                this._Id = value;
                this.RaisePropertyChanged(nameof(this.Id));
            }
        }
        #endregion

        #region TimeStamp
        /// <summary>
        /// Rows compare by this byte array; it is kept as given and not checked or altered here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        /// <summary>
        /// Propriedade que expõe ao cliente o TimeStamp do <strong>Pluviometro</strong>
        /// </summary>
        public byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }

            set
            {
                // object.Equals on arrays compares references, so a new array with identical bytes
                // still counts as a change and raises PropertyChanged.
                if (object.Equals(this._TimeStamp, value))
                    return;
                this._TimeStamp = value;
                this.RaisePropertyChanged(nameof(this.TimeStamp));
            }
        }
        #endregion

        #region Nome
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Nome;

        /// <summary>
        /// Propriedade que expõe ao cliente o Nome do <strong>Pluviometro</strong>
        /// </summary>
        public string Nome
        {
            get
            {
                return this._Nome;
            }

            set
            {
                if (string.Equals(this._Nome, value, System.StringComparison.Ordinal))
                    return;
                this._Nome = value;
                this.RaisePropertyChanged(nameof(this.Nome));
            }
        }
        #endregion

        #region IdFazenda
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdFazenda;

        /// <summary>
        /// Propriedade que expõe ao cliente o IdFazenda do <strong>Pluviometro</strong>
        /// </summary>
        public int IdFazenda
        {
            get
            {
                return this._IdFazenda;
            }

            set
            {
                if ((this._IdFazenda == value))
                    return;
                this._IdFazenda = value;
                this.RaisePropertyChanged(nameof(this.IdFazenda));
            }
        }
        #endregion

        #region Ativo
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _Ativo;

        /// <summary>
        /// Propriedade que expõe ao cliente o Ativo do <strong>Pluviometro</strong>
        /// </summary>
        public bool Ativo
        {
            get
            {
                return this._Ativo;
            }

            set
            {
                if ((this._Ativo == value))
                    return;
                this._Ativo = value;
                this.RaisePropertyChanged(nameof(this.Ativo));
            }
        }
        #endregion

        #region NomeDaFazenda
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeDaFazenda;

        /// <summary>
        /// Propriedade que expõe ao cliente o NomeDaFazenda do <strong>Pluviometro</strong>
        /// </summary>
        public string NomeDaFazenda
        {
            get
            {
                return this._NomeDaFazenda;
            }

            set
            {
                if (string.Equals(this._NomeDaFazenda, value, System.StringComparison.Ordinal))
                    return;
                this._NomeDaFazenda = value;
                this.RaisePropertyChanged(nameof(this.NomeDaFazenda));
            }
        }
        #endregion
        /// <summary>
        /// Método de validação dos dados da entidade
        /// </summary>
        public void Valida()
        {
            // Collects every failure before throwing, so the caller gets all messages at once, one
            // per line.
            StringBuilder message = new StringBuilder();
            if (string.IsNullOrEmpty(this.Nome))
                message.AppendLine("Nome não informado!");
            // Length limit of 60 is checked only when a name is present, so an empty name yields
            // just the "not informed" message, not both.
            if (!string.IsNullOrEmpty(this.Nome) && this.Nome.Length > 60)
                message.AppendLine("Comprimento do nome superior a 60 caracteres!");
            // Zero is treated as "no farm chosen"; any nonzero IdFazenda, including negative,
            // passes.
            if (this.IdFazenda == 0)
                message.AppendLine(@"Fazenda não informada!");
            // Throws a plain Exception whose message lists all failures; nothing is thrown when
            // every check passes.
            if (message.Length > 0)
                throw new Exception(message.ToString());
        }
        #region Contrutores Serviços
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public PluviometroDTO() { }
        #endregion
    }
}
