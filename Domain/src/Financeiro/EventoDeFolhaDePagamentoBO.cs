/*
 * Holds a payroll event's text fields, active flag and nullable ledger account ids. Each setter
 * returns early when the value is unchanged; otherwise it stores the value and calls the inherited
 * OnPropertyChanged with its JsonLabels key. The two tax ids are paired with lazily loaded
 * ContaContabilBO objects. Their getters query repositorio.ContasContabeis on the first read and
 * cache the result, and the id setters empty that cache so the next read follows the new id.
 * Atualiza pushes a DTO through these same setters, so updates from a DTO get the same change
 * detection and cache clearing as direct assignments.
 */
using Constants.Enums;

namespace Domain.Financeiro
{
    using System;
    using DataTransfer.DTO;
    using Domain.ContabilidadeGerencial;

    /// <summary>
    /// Business object mapping one payroll event to the ledger accounts it debits and credits, with
    /// one debit and one credit account id per payroll kind (monthly salary, 13th salary,
    /// pro-labore, advances, vacation, termination, self-employed, tax) plus a net-payable credit
    /// account.
    /// </summary>
    public class EventoDeFolhaDePagamentoBO : BasicBO
    {
        /// <summary>
        /// Every account id is nullable, so a kind with no account mapped stays null rather than
        /// pointing at account zero.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string codigo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string nome;
        /// <summary>
        /// Tipo and Categoria are free strings; no allowed set of values is checked here, so any
        /// text, null included, is stored as given.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string tipo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string categoria;
        /// <summary>
        /// Starts false on a new instance, so an event counts as inactive until IsAtivo or Atualiza
        /// sets it true.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isAtivo;
        /// <summary>
        /// The net-payable account has only a credit side; there is no matching debit field for it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoLiquidoAPagar;
        /// <summary>
        /// From here through idContaDebitoAutonomos, each debit id pairs with the credit id of the
        /// same suffix further down. Only ids are stored; none of them is looked up or compared
        /// with another when set.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaDebitoSalarioMensal;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaDebitoDecimoTerceiro;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaDebitoProLabore;
        /// <summary>
        /// The Adto ids are kept apart from the salary and 13th salary ids above, so those kinds
        /// can post to accounts of their own.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaDebitoAdtoSalario;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaDebitoAdtoDecimoTerceiro;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaDebitoFerias;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaDebitoRescisao;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaDebitoAutonomos;
        /// <summary>
        /// Credit counterparts of the debit ids above, in the same order of kinds; the tax credit
        /// id is declared further down, next to its cached account.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoSalarioMensal;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoDecimoTerceiro;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoProLabore;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoAdtoSalario;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoAdtoDecimoTerceiro;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoFerias;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoRescisao;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? idContaCreditoAutonomos;
        public string Codigo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.codigo;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Ordinal comparison means a change of case alone counts as a change and raises a
                // notification; null and an empty string are treated as different values.
                if (string.Equals(this.codigo, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.codigo = value;
                // The notification is raised only after the field holds the new value, so a
                // listener reading Codigo already sees it.
                this.OnPropertyChanged(JsonLabels.Codigo);
            }
        }

        public string Nome
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.nome;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Same ordinal rule as Codigo: "Férias" and "férias" differ, so retyping a name in
                // another case stores it and notifies.
                if (string.Equals(this.nome, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.nome = value;
                this.OnPropertyChanged(JsonLabels.Nome);
            }
        }

        public string Tipo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.tipo;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // No trimming or normalisation happens before the comparison, so "A" and "A "
                // count as different types.
                if (string.Equals(this.tipo, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.tipo = value;
                this.OnPropertyChanged(JsonLabels.Tipo);
            }
        }

        public string Categoria
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.categoria;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (string.Equals(this.categoria, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.categoria = value;
                this.OnPropertyChanged(JsonLabels.Categoria);
            }
        }

        public bool IsAtivo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.isAtivo;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Setting the same value is a no-op, so reloading an unchanged object raises no
                // notifications.
                if (this.isAtivo == value)
                {
                    return;
                }

                this.isAtivo = value;
                this.OnPropertyChanged(JsonLabels.IsAtivo);
            }
        }

        public int? IdContaCreditoLiquidoAPagar
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoLiquidoAPagar;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus a value as different,
                // so clearing a mapped account notifies once and clearing it again does not.
                if (Nullable.Equals(this.idContaCreditoLiquidoAPagar, value))
                {
                    return;
                }

                this.idContaCreditoLiquidoAPagar = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoLiquidoAPagar);
            }
        }

        public int? IdContaDebitoSalarioMensal
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoSalarioMensal;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Example: with the field at 12, assigning 12 returns here; assigning 15 stores 15
                // and notifies IdContaDebitoSalarioMensal; assigning null next stores null and
                // notifies again.
                if (Nullable.Equals(this.idContaDebitoSalarioMensal, value))
                {
                    return;
                }

                this.idContaDebitoSalarioMensal = value;
                this.OnPropertyChanged(JsonLabels.IdContaDebitoSalarioMensal);
            }
        }

        public int? IdContaDebitoDecimoTerceiro
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoDecimoTerceiro;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaDebitoDecimoTerceiro, value))
                {
                    return;
                }

                this.idContaDebitoDecimoTerceiro = value;
                this.OnPropertyChanged(JsonLabels.IdContaDebitoDecimoTerceiro);
            }
        }

        public int? IdContaDebitoProLabore
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoProLabore;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaDebitoProLabore, value))
                {
                    return;
                }

                this.idContaDebitoProLabore = value;
                this.OnPropertyChanged(JsonLabels.IdContaDebitoProLabore);
            }
        }

        public int? IdContaDebitoAdtoSalario
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoAdtoSalario;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaDebitoAdtoSalario, value))
                {
                    return;
                }

                this.idContaDebitoAdtoSalario = value;
                this.OnPropertyChanged(JsonLabels.IdContaDebitoAdtoSalario);
            }
        }

        public int? IdContaDebitoAdtoDecimoTerceiro
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoAdtoDecimoTerceiro;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaDebitoAdtoDecimoTerceiro, value))
                {
                    return;
                }

                this.idContaDebitoAdtoDecimoTerceiro = value;
                this.OnPropertyChanged(JsonLabels.IdContaDebitoAdtoDecimoTerceiro);
            }
        }

        public int? IdContaDebitoFerias
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoFerias;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaDebitoFerias, value))
                {
                    return;
                }

                this.idContaDebitoFerias = value;
                this.OnPropertyChanged(JsonLabels.IdContaDebitoFerias);
            }
        }

        public int? IdContaDebitoRescisao
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoRescisao;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaDebitoRescisao, value))
                {
                    return;
                }

                this.idContaDebitoRescisao = value;
                this.OnPropertyChanged(JsonLabels.IdContaDebitoRescisao);
            }
        }

        public int? IdContaDebitoAutonomos
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoAutonomos;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaDebitoAutonomos, value))
                {
                    return;
                }

                this.idContaDebitoAutonomos = value;
                this.OnPropertyChanged(JsonLabels.IdContaDebitoAutonomos);
            }
        }

        /// <summary>
        /// The tax account pair differs from the other accounts: each id has a lazily loaded
        /// ContaContabilBO behind it, and changing the id must drop that cached object.
        /// </summary>
        private int? idContaDebitoTributo;
        public int? IdContaDebitoTributo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaDebitoTributo;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // An unchanged id returns before the cache is touched, so re-assigning the same id
                // keeps an already loaded account and causes no new repository query.
                if (Nullable.Equals(this.idContaDebitoTributo, value))
                {
                    return;
                }

                this.idContaDebitoTributo = value;
                // Clearing the cache forces the next read of ContaDebitoTributo to load the
                // account for the new id; without this it would keep returning the account of the
                // old id.
                this.contaDebitoTributo = null;
                // Both the object property and the id property are announced, because
                // ContaDebitoTributo is derived from this id and has no setter to raise its own
                // notification.
                this.OnPropertyChanged(JsonLabels.ContaDebitoTributo);
                this.OnPropertyChanged(JsonLabels.IdContaDebitoTributo);
            }
        }

        public int? IdContaCreditoSalarioMensal
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoSalarioMensal;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoSalarioMensal, value))
                {
                    return;
                }

                this.idContaCreditoSalarioMensal = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoSalarioMensal);
            }
        }

        public int? IdContaCreditoDecimoTerceiro
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoDecimoTerceiro;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoDecimoTerceiro, value))
                {
                    return;
                }

                this.idContaCreditoDecimoTerceiro = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoDecimoTerceiro);
            }
        }

        public int? IdContaCreditoProLabore
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoProLabore;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoProLabore, value))
                {
                    return;
                }

                this.idContaCreditoProLabore = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoProLabore);
            }
        }

        public int? IdContaCreditoAdtoSalario
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoAdtoSalario;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoAdtoSalario, value))
                {
                    return;
                }

                this.idContaCreditoAdtoSalario = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoAdtoSalario);
            }
        }

        public int? IdContaCreditoAdtoDecimoTerceiro
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoAdtoDecimoTerceiro;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoAdtoDecimoTerceiro, value))
                {
                    return;
                }

                this.idContaCreditoAdtoDecimoTerceiro = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoAdtoDecimoTerceiro);
            }
        }

        public int? IdContaCreditoFerias
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoFerias;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoFerias, value))
                {
                    return;
                }

                this.idContaCreditoFerias = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoFerias);
            }
        }

        public int? IdContaCreditoRescisao
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoRescisao;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoRescisao, value))
                {
                    return;
                }

                this.idContaCreditoRescisao = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoRescisao);
            }
        }

        public int? IdContaCreditoAutonomos
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoAutonomos;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoAutonomos, value))
                {
                    return;
                }

                this.idContaCreditoAutonomos = value;
                this.OnPropertyChanged(JsonLabels.IdContaCreditoAutonomos);
            }
        }

        /// <summary>
        /// Backs IdContaCreditoTributo and is the key ContaCreditoTributo reads; of the credit ids,
        /// only this one has a cached object behind it.
        /// </summary>
        private int? idContaCreditoTributo;
        public int? IdContaCreditoTributo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCreditoTributo;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (Nullable.Equals(this.idContaCreditoTributo, value))
                {
                    return;
                }

                this.idContaCreditoTributo = value;
                // Same rule as the debit tax account: the cached account must be dropped whenever
                // the id changes, or the getter returns a stale account.
                this.contaCreditoTributo = null;
                // The cache is already null when these notifications fire, so a listener that
                // reads ContaCreditoTributo inside its handler loads the account of the new id,
                // not the old one.
                this.OnPropertyChanged(JsonLabels.ContaCreditoTributo);
                this.OnPropertyChanged(JsonLabels.IdContaCreditoTributo);
            }
        }

        /// <summary>
        /// Cache for the debit tax account; null means not yet loaded, not that no account exists.
        /// </summary>
        private ContaContabilBO contaDebitoTributo;
        /// <summary>
        /// Read-only: the account it returns can only be changed through IdContaDebitoTributo,
        /// whose setter empties the cache.
        /// </summary>
        public ContaContabilBO ContaDebitoTributo
        {
            // Lazy load: returns null when no id is set or the repository finds no account, and in
            // both cases nothing is cached, so the next read tries again.
            get
            {
                // A cached account is returned without checking the id again. That holds because
                // the IdContaDebitoTributo setter is the only code here that writes
                // idContaDebitoTributo, and it nulls the cache on every real change.
                if (this.contaDebitoTributo != null)
                {
                    return this.contaDebitoTributo;
                }

                if ((!this.idContaDebitoTributo.HasValue))
                {
                    // With no id set, the getter returns before touching repositorio, so an event
                    // without a debit tax account can be read even when no repository is attached.
                    return null;
                }

                // Needs repositorio to be set before the first read with an id present; the lookup
                // is not guarded here.
                this.contaDebitoTributo = this.repositorio.ContasContabeis.ConsultaConta(this.idContaDebitoTributo.Value);
                // A miss leaves the cache field null, which is the same state as not loaded, so an
                // id that never resolves costs one repository query on every read.
                if ((this.contaDebitoTributo == null))
                {
                    return null;
                }

                // Keeps a repository the loaded account already has and only hands over this
                // object's repository when the account has none, so the account can load its own
                // references.
                this.contaDebitoTributo.Repositorio = (this.contaDebitoTributo.Repositorio ?? this.repositorio);
                return this.contaDebitoTributo;
            }
        }

        private ContaContabilBO contaCreditoTributo;
        public ContaContabilBO ContaCreditoTributo
        {
            // Same lazy load and null rules as ContaDebitoTributo, keyed on idContaCreditoTributo.
            get
            {
                if (this.contaCreditoTributo != null)
                {
                    return this.contaCreditoTributo;
                }

                if ((!this.idContaCreditoTributo.HasValue))
                {
                    return null;
                }

                // The lookup result is written straight into the cache field before the null
                // check, so a miss simply leaves the field null again.
                this.contaCreditoTributo = this.repositorio.ContasContabeis.ConsultaConta(this.idContaCreditoTributo.Value);
                if ((this.contaCreditoTributo == null))
                {
                    return null;
                }

                // This hand-over runs only on a fresh load; once cached, the account keeps
                // whatever repository it had at that moment, even if this object's repository
                // changes later.
                this.contaCreditoTributo.Repositorio = (this.contaCreditoTributo.Repositorio ?? this.repositorio);
                return this.contaCreditoTributo;
            }
        }


        /// <summary>
        /// Copies every editable field from the DTO through the property setters, so each field
        /// that really changed raises its notification, and the two tax ids also drop their cached
        /// accounts.
        /// </summary>
        public void Atualiza(EventoDeFolhaDePagamentoDTO eventoDTO)
        {
            // No setter here reads another property, so the final state equals the DTO values
            // whatever the order of these assignments; only the sequence of notifications follows
            // this listing. Nothing here assigns Id, so the object keeps its own identity whatever
            // the DTO holds.
            this.Categoria = eventoDTO.Categoria;
            this.Codigo = eventoDTO.Codigo;
            this.IdContaCreditoAdtoDecimoTerceiro = eventoDTO.IdContaCreditoAdtoDecimoTerceiro;
            this.IdContaCreditoAdtoSalario = eventoDTO.IdContaCreditoAdtoSalario;
            this.IdContaCreditoAutonomos = eventoDTO.IdContaCreditoAutonomos;
            this.IdContaCreditoDecimoTerceiro = eventoDTO.IdContaCreditoDecimoTerceiro;
            this.IdContaCreditoFerias = eventoDTO.IdContaCreditoFerias;
            this.IdContaCreditoLiquidoAPagar = eventoDTO.IdContaCreditoLiquidoAPagar;
            this.IdContaCreditoProLabore = eventoDTO.IdContaCreditoProLabore;
            this.IdContaCreditoRescisao = eventoDTO.IdContaCreditoRescisao;
            this.IdContaCreditoSalarioMensal = eventoDTO.IdContaCreditoSalarioMensal;
            // A DTO with the same tax credit id leaves the cached account in place. A different
            // id, null included, clears it and raises both ContaCreditoTributo and
            // IdContaCreditoTributo.
            this.IdContaCreditoTributo = eventoDTO.IdContaCreditoTributo;
            this.IdContaDebitoAdtoDecimoTerceiro = eventoDTO.IdContaDebitoAdtoDecimoTerceiro;
            this.IdContaDebitoAdtoSalario = eventoDTO.IdContaDebitoAdtoSalario;
            this.IdContaDebitoAutonomos = eventoDTO.IdContaDebitoAutonomos;
            this.IdContaDebitoDecimoTerceiro = eventoDTO.IdContaDebitoDecimoTerceiro;
            this.IdContaDebitoFerias = eventoDTO.IdContaDebitoFerias;
            this.IdContaDebitoProLabore = eventoDTO.IdContaDebitoProLabore;
            this.IdContaDebitoRescisao = eventoDTO.IdContaDebitoRescisao;
            this.IdContaDebitoSalarioMensal = eventoDTO.IdContaDebitoSalarioMensal;
            // Example: cached account for id 40 and DTO id 41 clears the cache, raises two
            // notifications, and the next ContaDebitoTributo read queries 41. With DTO id 40
            // nothing happens and the cached account stays.
            this.IdContaDebitoTributo = eventoDTO.IdContaDebitoTributo;
            // A DTO with IsAtivo false turns an active event off through the setter, so the change
            // is announced like any other edit.
            this.IsAtivo = eventoDTO.IsAtivo;
            this.Nome = eventoDTO.Nome;
            // Tipo is assigned last among the plain fields, just before the TimeStamp below; its
            // position affects only when its notification fires.
            this.Tipo = eventoDTO.Tipo;
            // TimeStamp is copied last from the DTO; it is the concurrency stamp the persisted row
            // is checked against, so a stale DTO carries its old stamp forward.
            this.TimeStamp = eventoDTO.TimeStamp;
        }
    }
}
