/*
 * Holds the accounting coding of an entry: an account id plus optional IdCentroDeCusto,
 * IdUnidadeDeNegocio and IdImovelRural, and resolves the account and the business unit to business
 * objects on demand. Setting an id that has a loaded object clears that cached object and signals
 * both the object and the id through OnPropertyChanged. The next read of ContaContabil or
 * UnidadeDeNegocio then queries the inherited repositorio again. Instances are built either empty
 * or from a CodificacaoContabilDTO.
 */
using System;
using System.Diagnostics;

using Constants.Enums;
using DataTransfer.DTO;

using Domain.interfaces;

using Infra;

namespace Domain.ContabilidadeGerencial
{
    public class CodificacaoContabilBO : BasicBO
    {
        /// <summary>
        /// Non-nullable, so an unset account id stays 0 and ContaContabil then queries the
        /// repository for account 0 like any other id.
        /// </summary>
        private int idContaContabil;
        private int? idUnidadeDeNegocio;
        /// <summary>
        /// Caches behind ContaContabil and UnidadeDeNegocio; null means not loaded yet for the
        /// current id.
        /// </summary>
        private ContaContabilBO contaContabil;
        private UnidadeDeNegocioBO unidadeDeNegocio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idImovelRural;

        public int IdContaContabil
        {
            get
            {
                return this.idContaContabil;
            }
            set
            {
                if (this.idContaContabil == value)
                {
                    return;
                }
                this.idContaContabil = value;
                // Dropped so the cached account can never belong to a different id than the one
                // stored.
                this.contaContabil = null;
                this.OnPropertyChanged(JsonLabels.ContaContabil);
                this.OnPropertyChanged(JsonLabels.IdContaContabil);
            }
        }

        public int? IdCentroDeCusto
        {
            get => this.idCentroDeCusto;
            set
            {
                if (Nullable.Equals(this.idCentroDeCusto, value))
                {
                    return;
                }
                this.idCentroDeCusto = value;
                this.OnPropertyChanged(JsonLabels.IdCentroDeCusto);
            }
        }

        public int? IdUnidadeDeNegocio
        {
            get
            {
                return this.idUnidadeDeNegocio;
            }
            set
            {
                if (Nullable.Equals(this.idUnidadeDeNegocio, value))
                {
                    return;
                }
                this.idUnidadeDeNegocio = value;
                this.unidadeDeNegocio = null;
                this.OnPropertyChanged(JsonLabels.UnidadeDeNegocio);
                this.OnPropertyChanged(JsonLabels.IdUnidadeDeNegocio);
            }
        }

        public int? IdImovelRural
        {
            get => this.idImovelRural;
            set
            {
                if (Nullable.Equals(this.idImovelRural, value))
                {
                    return;
                }
                this.idImovelRural = value;
                this.OnPropertyChanged(JsonLabels.IdImovelRural);
            }
        }

        public ContaContabilBO ContaContabil
        {
            get
            {
                // A loaded account is returned without touching the repository; otherwise it is
                // queried by idContaContabil, and a missing account throws rather than returning
                // null.
                if (this.contaContabil != null)
                {
                    return this.contaContabil;
                }
                this.contaContabil = this.repositorio.ContasContabeis.ConsultaConta(this.idContaContabil);
                if (this.contaContabil == null)
                {
                    throw new System.Exception("Conta contábil não encontrada!");
                }
                // Unlike UnidadeDeNegocio, this overwrites any repository the loaded account
                // already has with this object's one.
                this.contaContabil.Repositorio = this.repositorio;
                return this.contaContabil;
            }
        }

        public UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                int? idUnidade = this.idUnidadeDeNegocio;
                // No id means no unit: null is returned before the cache is checked, so this
                // property can be null while ContaContabil cannot.
                if (!idUnidade.HasValue)
                {
                    return null;
                }
                if (this.unidadeDeNegocio != null)
                {
                    return this.unidadeDeNegocio;
                }
                this.unidadeDeNegocio = this.repositorio.UnidadesDeNegocio.ConsultaUnidade(this.idUnidadeDeNegocio.Value);
                if (this.unidadeDeNegocio == null)
                {
                    throw new System.Exception("Unidade de negócio não encontrada!");
                }
                // The loaded unit keeps its own repository when it has one; only a null one is
                // filled from this object.
                this.unidadeDeNegocio.Repositorio = this.unidadeDeNegocio.Repositorio ?? this.repositorio;
                return this.unidadeDeNegocio;
            }
        }

        public CodificacaoContabilBO()
        {
        }

        /// <summary>
        /// The values go through the setters, so each one that differs from the default raises OnPropertyChanged.
        /// </summary>
        public CodificacaoContabilBO(CodificacaoContabilDTO codificacaoDTO)
        {
            this.IdCentroDeCusto = codificacaoDTO.IdCentroDeCusto;
            this.IdContaContabil = codificacaoDTO.IdContaContabil;
            this.IdImovelRural = codificacaoDTO.IdImovelRural;
            this.IdUnidadeDeNegocio = codificacaoDTO.IdUnidadeDeNegocio;
        }
    }
}
