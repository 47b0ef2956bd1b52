/*
 * Holds a crop's mapped values, two lazily loaded ledger accounts and a bulk update from a DTO.
 * The two account id setters drop the matching cached account, so the next read of ContaCmv or
 * ContaCulturasEmFormacao queries the repository again for the new id. Atualiza routes every DTO
 * value through the property setters, so listeners hear only about values that actually differ.
 */
using Constants.Enums;
using DataTransfer.DTO;
using System;
using System.Diagnostics;

namespace Domain.ControleAgricola
{
    /// <summary>
    /// Crop record whose setters skip unchanged values and report each real change through OnPropertyChanged with
    /// the matching JsonLabels member, so unchanged assignments raise nothing.
    /// </summary>
    public class CulturaBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 comercial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 cobertura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> idContaDeReceita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal fatorDeConversaoBushelSaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pesoEspecifico;
        #region ------------------ Propriedades Mapeadas ------------------

        public string Nome
        {
            get { return nome; }
            set
            {
                // Ordinal comparison is case sensitive, so "Soja" to "soja" counts as a change and
                // raises an event, while two nulls compare equal and raise nothing.
                if (string.Equals(nome, value, StringComparison.Ordinal))
                    return;
                nome = value;
                this.OnPropertyChanged(JsonLabels.Nome);
            }
        }

        public int Comercial
        {
            get { return comercial; }
            set
            {
                if (comercial == value)
                    return;
                comercial = value;
                this.OnPropertyChanged(JsonLabels.Comercial);
            }
        }

        public int Cobertura
        {
            get { return cobertura; }
            set
            {
                if (cobertura == value)
                    return;
                cobertura = value;
                this.OnPropertyChanged(JsonLabels.Cobertura);
            }
        }

        public bool Ativo
        {
            get { return ativo; }
            set
            {
                if (ativo == value)
                    return;
                ativo = value;
                this.OnPropertyChanged(JsonLabels.Ativo);
            }
        }

        public int IdUnidadeDeMedida
        {
            get { return idUnidadeDeMedida; }
            set
            {
                if (idUnidadeDeMedida == value)
                    return;
                idUnidadeDeMedida = value;
                this.OnPropertyChanged(JsonLabels.IdUnidadeDeMedida);
            }
        }

        /// <summary>
        /// Backing field for IdContaCulturasEmFormacao; null means no account is linked, and then
        /// ContaCulturasEmFormacao returns null.
        /// </summary>
        Nullable<int> idContaCulturasEmFormacao = null;
        public Nullable<int> IdContaCulturasEmFormacao
        {
            get
            {
                return idContaCulturasEmFormacao;
            }
            set
            {
                if (Nullable.Equals(idContaCulturasEmFormacao, value))
                    return;
                idContaCulturasEmFormacao = value;
                // Drops the account loaded for the old id, e.g. going from 5 to 7 discards account
                // 5 so the next getter read loads 7 instead of returning stale data.
                contaCulturasEmFormacao = null;
                // Both the related account and its id are announced, because changing the id also
                // changes what the account getter will return.
                this.OnPropertyChanged(JsonLabels.ContaCulturasEmFormacao);
                this.OnPropertyChanged(JsonLabels.IdContaCulturasEmFormacao);
            }
        }
        Nullable<int> idContaCmv = null;
        public Nullable<int> IdContaCmv
        {
            get
            {
                return idContaCmv;
            }
            set
            {
                if (Nullable.Equals(idContaCmv, value))
                    return;
                idContaCmv = value;
                // Clears the cached CMV account so ContaCmv reloads for the new id rather than
                // keeping the old one.
                contaCmv = null;
                this.OnPropertyChanged(JsonLabels.ContaCmv);
                this.OnPropertyChanged(JsonLabels.IdContaCmv);
            }
        }

        public Nullable<int> IdContaDeReceita
        {
            get { return idContaDeReceita; }
            set
            {
                // This id has no cached related object here, so only its own label is raised.
                if (Nullable.Equals(idContaDeReceita, value))
                    return;
                idContaDeReceita = value;
                this.OnPropertyChanged(JsonLabels.IdContaDeReceita);
            }
        }

        public decimal FatorDeConversaoBushelSaca
        {
            get { return fatorDeConversaoBushelSaca; }
            set
            {
                // Decimal equality is numeric, so 1.0 and 1.00 count as equal and raise no event
                // even though their scales differ.
                if (decimal.Equals(fatorDeConversaoBushelSaca, value))
                    return;
                fatorDeConversaoBushelSaca = value;
                this.OnPropertyChanged(JsonLabels.FatorDeConversaoBushelSaca);
            }
        }

        public int PesoEspecifico
        {
            get { return pesoEspecifico; }
            set
            {
                if (pesoEspecifico == value)
                    return;
                pesoEspecifico = value;
                this.OnPropertyChanged(JsonLabels.PesoEspecifico);
            }
        }
        #endregion

        #region  ------------------ Propriedades Relacionamento ------------------
        /// <summary>
        /// Cache for ContaCmv, filled on first read and emptied only by the IdContaCmv setter.
        /// </summary>
        Domain.ContabilidadeGerencial.ContaContabilBO contaCmv;
        public Domain.ContabilidadeGerencial.ContaContabilBO ContaCmv
        {
            get
            {
                if (contaCmv != null)
                    return contaCmv;
                var id = idContaCmv;
                // With no id the getter returns null without touching the repository and caches
                // nothing.
                if (id == null) return null;
                contaCmv = repositorio.ContasContabeis.ConsultaConta(idContaCmv.Value);
                // A non-null id that the repository cannot resolve throws instead of returning
                // null, so callers can tell "no account set" from "account missing".
                if (contaCmv == null)
                    throw new Exception(string.Format("Conta contábil {0} não encontrada!", idContaCmv.Value));
                // The loaded account receives this object's repository, letting it resolve its own
                // relations the same way.
                contaCmv.Repositorio = repositorio;
                 return contaCmv;
            }
        }
        Domain.ContabilidadeGerencial.ContaContabilBO contaCulturasEmFormacao;
        public Domain.ContabilidadeGerencial.ContaContabilBO ContaCulturasEmFormacao
        {
            get
            {
                if (contaCulturasEmFormacao != null)
                    return contaCulturasEmFormacao;
                var id = idContaCulturasEmFormacao;
                // Same lazy load as ContaCmv: null id yields null, an unknown id throws, and a
                // found account is cached until IdContaCulturasEmFormacao changes.
                if (id == null) return null;
                contaCulturasEmFormacao = repositorio.ContasContabeis.ConsultaConta(idContaCulturasEmFormacao.Value);
                if (contaCulturasEmFormacao == null)
                    throw new Exception(string.Format("Conta contábil {0} não encontrada!", idContaCulturasEmFormacao.Value));
                contaCulturasEmFormacao.Repositorio = repositorio;
                return contaCulturasEmFormacao;
            }
        }
        #endregion

        public void Atualiza(CulturaDTO culturaDTO)
        {
            // Each assignment goes through the setter, so unchanged values stay silent and changed
            // account ids also clear their cached accounts.
            this.Ativo = culturaDTO.Ativo;
            this.Cobertura = culturaDTO.Cobertura;
            this.Comercial = culturaDTO.Comercial;
            this.FatorDeConversaoBushelSaca = culturaDTO.FatorDeConversaoBushelSaca;
            this.IdContaCmv = culturaDTO.IdContaCmv;
            this.IdContaCulturasEmFormacao = culturaDTO.IdContaCulturasEmFormacao;
            this.IdContaDeReceita = culturaDTO.IdContaDeReceita;
            this.IdUnidadeDeMedida = culturaDTO.IdUnidadeDeMedida;
            this.Nome = culturaDTO.Nome;
            this.PesoEspecifico = culturaDTO.PesoEspecifico ;
        }
    }
}
