/*
 * Holds one tax setup for a company: Nome, the Ativo and Protegido flags, the decimal values
 * Aliquota, Retencao, ValorMinimoRetencao and AliquotaFormacaoDePreco, and the debit, credit and
 * withholding account ids. Each setter stores and signals through OnPropertyChanged only when the
 * value really changes. Id and TimeStamp override members of BasicBO. Only the withholding account
 * is resolved to a ContaContabilBO; it is cached in a field and emptied whenever
 * IdContaContabilRetencao changes. It is loaded through the inherited repositorio, with a distinct
 * exception naming the tax for each way it can be unavailable.
 */
using System;
using System.Diagnostics;

using Constants.Enums;
using DataTransfer.DTO;

using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;

using Infra;

namespace Domain.ContabilidadeGerencial
{
    public class ImpostoBO : BasicBO
    {
        /// <summary>
        /// Withholding account id; null means none is configured, which makes ContaContabilRetencao
        /// throw on a read with an empty cache.
        /// </summary>
        private int? idContaContabilRetencao;
        /// <summary>
        /// Cache for ContaContabilRetencao, valid only for the current idContaContabilRetencao.
        /// </summary>
        private ContaContabilBO contaContabilRetencao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal retencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorMinimoRetencao;
        /// <summary>
        /// The debit and credit account ids are kept as plain ids; nothing in this class loads or
        /// checks those accounts.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idContaContabilDebito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idContaContabilCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool protegido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquotaFormacaoDePreco;

        public override int Id
        {
            get => this.id;
            set
            {
                if (this.id == value)
                {
                    return;
                }
                this.id = value;
                this.OnPropertyChanged(JsonLabels.Id);
            }
        }

        public override byte[] TimeStamp
        {
            get => this.timeStamp;
            set
            {
                // object.Equals on arrays compares references, so assigning a new array with the
                // same bytes still counts as a change and raises OnPropertyChanged.
                if (object.Equals(this.timeStamp, value))
                {
                    return;
                }
                // The array reference is kept as given, so later changes to its bytes by the
                // caller show up here without any notification.
                this.timeStamp = value;
                this.OnPropertyChanged(JsonLabels.TimeStamp);
            }
        }

        public string Nome
        {
            get => this.nome;
            set
            {
                if (string.Equals(this.nome, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.nome = value;
                // Setting Nome also raises OnPropertyChanged for ContaContabilRetencao, because that property's
                // error messages include the name.
                this.OnPropertyChanged(JsonLabels.ContaContabilRetencao);
                this.OnPropertyChanged(JsonLabels.Nome);
            }
        }

        public bool Ativo
        {
            get => this.ativo;
            set
            {
                if (this.ativo == value)
                {
                    return;
                }
                this.ativo = value;
                this.OnPropertyChanged(JsonLabels.Ativo);
            }
        }

        public decimal Aliquota
        {
            get => this.aliquota;
            set
            {
                // decimal.Equals compares numeric value, so setting 5.00 over a stored 5.0 counts
                // as no change and raises nothing; no range is enforced, so negative or very large
                // values are stored as given.
                if (decimal.Equals(this.aliquota, value))
                {
                    return;
                }
                this.aliquota = value;
                this.OnPropertyChanged(JsonLabels.Aliquota);
            }
        }

        public decimal Retencao
        {
            get => this.retencao;
            set
            {
                if (decimal.Equals(this.retencao, value))
                {
                    return;
                }
                this.retencao = value;
                this.OnPropertyChanged(JsonLabels.Retencao);
            }
        }

        public decimal ValorMinimoRetencao
        {
            get => this.valorMinimoRetencao;
            set
            {
                // Only stored here; no comparison with Retencao or with any computed amount
                // happens in this class.
                if (decimal.Equals(this.valorMinimoRetencao, value))
                {
                    return;
                }
                this.valorMinimoRetencao = value;
                this.OnPropertyChanged(JsonLabels.ValorMinimoRetencao);
            }
        }

        public int? IdContaContabilRetencao
        {
            get
            {
                return this.idContaContabilRetencao;
            }
            set
            {
                // Null and a value compare unequal under Nullable.Equals, so clearing the id is a
                // real change that also empties the cache.
                if (Nullable.Equals(this.idContaContabilRetencao, value))
                {
                    return;
                }
                this.idContaContabilRetencao = value;
                // Dropping the cached account makes the next ContaContabilRetencao read query the
                // repository for the new id.
                this.contaContabilRetencao = null;
                this.OnPropertyChanged(JsonLabels.ContaContabilRetencao);
                this.OnPropertyChanged(JsonLabels.IdContaContabilRetencao);
            }
        }

        public int? IdContaContabilDebito
        {
            get => this.idContaContabilDebito;
            set
            {
                if (Nullable.Equals(this.idContaContabilDebito, value))
                {
                    return;
                }
                this.idContaContabilDebito = value;
                this.OnPropertyChanged(JsonLabels.IdContaContabilDebito);
            }
        }

        public int? IdContaContabilCredito
        {
            get => this.idContaContabilCredito;
            set
            {
                if (Nullable.Equals(this.idContaContabilCredito, value))
                {
                    return;
                }
                this.idContaContabilCredito = value;
                this.OnPropertyChanged(JsonLabels.IdContaContabilCredito);
            }
        }

        public bool Protegido
        {
            get => this.protegido;
            set
            {
                // Stored and signalled only; nothing in this class refuses changes when Protegido
                // is true.
                if (this.protegido == value)
                {
                    return;
                }
                this.protegido = value;
                this.OnPropertyChanged(JsonLabels.Protegido);
            }
        }

        public int IdEmpresa
        {
            get => this.idEmpresa;
            set
            {
                if (this.idEmpresa == value)
                {
                    return;
                }
                this.idEmpresa = value;
                this.OnPropertyChanged(JsonLabels.IdEmpresa);
            }
        }

        /// <summary>
        /// Stored independently of Aliquota; changing one never changes the other.
        /// </summary>
        public decimal AliquotaFormacaoDePreco
        {
            get => this.aliquotaFormacaoDePreco;
            set
            {
                if (decimal.Equals(this.aliquotaFormacaoDePreco, value))
                {
                    return;
                }
                this.aliquotaFormacaoDePreco = value;
                this.OnPropertyChanged(JsonLabels.AliquotaFormacaoDePreco);
            }
        }

        public ContaContabilBO ContaContabilRetencao
        {
            get
            {
                // The cache is checked first, so once loaded the account is returned even if
                // repositorio has since become null.
                if (this.contaContabilRetencao != null)
                {
                    return this.contaContabilRetencao;
                }
                int? idConta = this.idContaContabilRetencao;
                // The checks run in order: missing id, missing repository, then account not found,
                // each with its own message built from Nome. A null Nome concatenates as an empty
                // string.
                if (!idConta.HasValue)
                {
                    throw new System.Exception("Conta para débito da retenção de " + this.Nome + " não parametrizada!");
                }
                if (this.repositorio == null)
                {
                    throw new System.Exception("Falha ao recuperar conta contábil de retenção de " + this.Nome + "!");
                }
                // Value cannot throw here, since HasValue was checked above.
                this.contaContabilRetencao = this.repositorio.ContasContabeis.ConsultaConta(this.idContaContabilRetencao.Value);
                if (this.contaContabilRetencao == null)
                {
                    throw new System.Exception("Conta contábil de retenção de " + this.Nome + " não encontrada!");
                }
                // A repository already on the loaded account is kept; this object's repository
                // only fills a null one.
                this.contaContabilRetencao.Repositorio = this.contaContabilRetencao.Repositorio ?? this.repositorio;
                return this.contaContabilRetencao;
            }
        }
    }
}
