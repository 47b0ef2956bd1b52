/*
 * Holds a stock group's name, class, active flag and accounting account ids as a change-notifying
 * business object. It also loads the account behind IdContaMercadoriasAReceber on demand through
 * the inherited repository. Each setter stores a value and calls SendPropertyChanged only when the
 * value differs from the current one. Because of that, the two Atualiza overloads, which copy
 * every field from a DTO or from another group, raise notices only for fields that actually
 * changed. Changing IdContaMercadoriasAReceber drops the cached account, so reads after an update
 * see the new one.
 */
using System;
using System.Diagnostics;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;

namespace Domain.Estoques
{
    public class GrupoDeEstoqueBO : BasicBO
    {
        /// <summary>
        /// Backing field of IdContaMercadoriasAReceber. Null means no account is linked, and
        /// ContaDeMercadoriasAReceber then returns null without any query.
        /// </summary>
        private Nullable<int> idContaMercadoriasAReceber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Classe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _Ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> _IdContaOrcamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> _IdCustoDespesa;

        #region Propriedades Similares ao DTO
        
        public string Nome
		{
			get { return this._Nome; }
			set
			{
				// The static string.Equals is ordinal and case-sensitive and treats two nulls as
				// equal. Changing "abc" to "ABC" raises Nome, while assigning null over null
				// raises nothing.
				if ((string.Equals(this._Nome, value) == false))
				{
					this._Nome = value;
					this.SendPropertyChanged("Nome");
				}
			}
		}
        
		public string Classe
		{
			get { return this._Classe; }
			set
			{
				if ((string.Equals(this._Classe, value) == false))
				{
					this._Classe = value;
					this.SendPropertyChanged("Classe");
				}
			}
		}
        
		public bool Ativo
		{
			get { return this._Ativo; }
			set
			{
				if ((this._Ativo != value))
				{
					this._Ativo = value;
					this.SendPropertyChanged("Ativo");
				}
			}
		}
        
		public Nullable<int> IdContaOrcamento
		{
			get { return this._IdContaOrcamento; }
			set
			{
				// This is a lifted comparison on int?: 5 to null or null to 5 counts as a change,
				// but null to null does not.
				if ((this._IdContaOrcamento != value))
				{
					this._IdContaOrcamento = value;
					this.SendPropertyChanged("IdContaOrcamento");
				}
			}
		}
        
		public int IdContaContabil
		{
			get { return this._IdContaContabil; }
			set
			{
				if ((this._IdContaContabil != value))
				{
					this._IdContaContabil = value;
					this.SendPropertyChanged("IdContaContabil");
				}
			}
		}
        
		public Nullable<int> IdCustoDespesa
		{
			get { return this._IdCustoDespesa; }
			set
			{
				if ((this._IdCustoDespesa != value))
				{
					this._IdCustoDespesa = value;
					this.SendPropertyChanged("IdCustoDespesa");
				}
			}
		}

        public Nullable<int> IdContaMercadoriasAReceber
		{
			get { return this.idContaMercadoriasAReceber; }
			set
			{
                if (this.idContaMercadoriasAReceber != value)
				{
                    // The id change also notifies the dependent entity property and clears its
                    // cache, so the next read loads the new account. The cache is cleared before
                    // the store, as PropertyChanged.Fody raises IdContaMercadoriasAReceber right
                    // after it.
                    this.contaDeMercadoriasAReceber = null;
                    this.idContaMercadoriasAReceber = value;
                    this.SendPropertyChanged("ContaDeMercadoriasAReceber");
					this.SendPropertyChanged("IdContaMercadoriasAReceber");
                }
			}
		}

        #endregion

        /// <summary>
        /// Cache for ContaDeMercadoriasAReceber. Only the id setter clears it, so while the lookup
        /// keeps finding an account, each id is queried once.
        /// </summary>
        ContaContabilBO contaDeMercadoriasAReceber;
        public ContaContabilBO ContaDeMercadoriasAReceber
        {
            get
            {
                if (idContaMercadoriasAReceber == null) return null;
                if (contaDeMercadoriasAReceber != null) return contaDeMercadoriasAReceber;
                // The null id already returned above, so this cast cannot throw. A lookup that
                // finds nothing leaves the cache null, so every later read queries the repository
                // again.
                contaDeMercadoriasAReceber = repositorio.ContasContabeis.ConsultaConta((int)idContaMercadoriasAReceber);
                if (contaDeMercadoriasAReceber == null) return null;
                // An account that already carries a repository keeps it; only an account without
                // one receives this group's repository.
                contaDeMercadoriasAReceber.Repositorio
                    = contaDeMercadoriasAReceber.Repositorio ?? repositorio;
                return contaDeMercadoriasAReceber;
            }
        }

        /// <summary>
        /// Atualiza um grupo de estoque a partir de um DTO
        /// </summary>
        /// <param name="grupoDTO">DTO de origem para os dados</param>
        public void Atualiza(GrupoDeEstoqueDTO grupoDTO)
        {
            // Assigns through the setters, so only fields that differ raise PropertyChanged. When
            // the incoming IdContaMercadoriasAReceber is different, its setter also clears the
            // cached account.
            this.Ativo = grupoDTO.Ativo;
            this.Classe = grupoDTO.Classe;
            this.IdContaContabil = grupoDTO.IdContaContabil;
            this.IdContaOrcamento = grupoDTO.IdContaOrcamento;
            this.IdCustoDespesa = grupoDTO.IdCustoDespesa;
            this.IdContaMercadoriasAReceber = grupoDTO.IdContaMercadoriasAReceber;
            this.Nome = grupoDTO.Nome;
            // TimeStamp is taken from the DTO as is and replaces this object's value.
            this.TimeStamp = grupoDTO.TimeStamp;
        }

        /// <summary>
        /// Atualiza este grupo de estoque a partir de outro grupo de estoque
        /// </summary>
        /// <param name="grupo">Grupo de origem</param>
        public void Atualiza(GrupoDeEstoqueBO grupo)
        {
            // Same field-by-field copy as the DTO overload. The source group's cached account is
            // not taken, so this group loads its own account on its next read.
            this.Ativo = grupo.Ativo;
            this.Classe = grupo.Classe;
            this.IdContaContabil = grupo.IdContaContabil;
            this.IdContaOrcamento = grupo.IdContaOrcamento;
            this.IdCustoDespesa = grupo.IdCustoDespesa;
            this.IdContaMercadoriasAReceber = grupo.IdContaMercadoriasAReceber;
            this.Nome = grupo.Nome;
            this.TimeStamp = grupo.TimeStamp;
        }
    }
}
