/*
 * Keeps one company address as a set of change-notifying fields: street data, CEP,
 * InscricaoEstadual, a Roteiro text and five independent usage flags. Every setter compares the
 * new value with the stored one and, only on a difference, stores it and calls OnPropertyChanged
 * with the matching JsonLabels member. The municipality is held twice, as IdMunicipio and as a
 * lazily loaded MunicipioBO cached in a field. Changing the id empties the cache, and the
 * Municipio getter refills it through the inherited repositorio, throwing when no municipality
 * matches.
 */
using System.Diagnostics;

using Constants.Enums;
using Domain.Financeiro;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Business object for one address of a company, with flags marking which uses the address
    /// serves. Each setter returns early when the value is unchanged, so OnPropertyChanged is called only on a
    /// real change.
    /// </summary>
    public class EnderecoDeEmpresaBO : BasicBO
    {
        /// <summary>
        /// Default 0 until set; Municipio then queries the repository for id 0 like any other id.
        /// </summary>
        private int idMunicipio;
        /// <summary>
        /// Cache behind Municipio; null means it must be loaded from idMunicipio on the next read.
        /// </summary>
        private MunicipioBO municipio;

        /// <summary>
        /// Id of the owning company; nothing in this class loads or checks that company.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string logradouro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string complemento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string bairro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string cep;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool isCorrespondencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool isEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool isCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool isFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool isSede;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string inscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string roteiro;

        /// <summary>
        /// IdEmpresa, like the other stored fields, raises OnPropertyChanged with its own JsonLabels member only after the
        /// field has been assigned.
        /// </summary>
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

        public string Logradouro
        {
            get => this.logradouro;
            set
            {
                // Ordinal comparison means a change in letter case counts as a change and raises
                // OnPropertyChanged; null and null compare equal, so setting null twice raises nothing.
                if (string.Equals(this.logradouro, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.logradouro = value;
                this.OnPropertyChanged(JsonLabels.Logradouro);
            }
        }

        public string Numero
        {
            get => this.numero;
            set
            {
                // Kept as text and compared exactly, so "12" and "12 " are different values and
                // switching between them raises OnPropertyChanged.
                if (string.Equals(this.numero, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.numero = value;
                this.OnPropertyChanged(JsonLabels.Numero);
            }
        }

        public string Complemento
        {
            get => this.complemento;
            set
            {
                // Null and an empty string are different values here, so switching between them
                // counts as a change.
                if (string.Equals(this.complemento, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.complemento = value;
                this.OnPropertyChanged(JsonLabels.Complemento);
            }
        }

        public string Bairro
        {
            get => this.bairro;
            set
            {
                // Values differing only in accents or letter case are different strings under
                // ordinal comparison and are treated as a change.
                if (string.Equals(this.bairro, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.bairro = value;
                this.OnPropertyChanged(JsonLabels.Bairro);
            }
        }

        public string Cep
        {
            get => this.cep;
            set
            {
                // No formatting is applied, so the same code written with and without a hyphen
                // counts as a change.
                if (string.Equals(this.cep, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.cep = value;
                this.OnPropertyChanged(JsonLabels.Cep);
            }
        }

        public bool IsCorrespondencia
        {
            get => this.isCorrespondencia;
            set
            {
                // The five usage flags are independent: no setter clears another, so one address
                // may have any combination of IsCorrespondencia, IsEntrega, IsCobranca,
                // IsFaturamento and IsSede set at once.
                if (this.isCorrespondencia == value)
                {
                    return;
                }
                this.isCorrespondencia = value;
                this.OnPropertyChanged(JsonLabels.IsCorrespondencia);
            }
        }

        public bool IsEntrega
        {
            get => this.isEntrega;
            set
            {
                if (this.isEntrega == value)
                {
                    return;
                }
                this.isEntrega = value;
                this.OnPropertyChanged(JsonLabels.IsEntrega);
            }
        }

        public bool IsCobranca
        {
            get => this.isCobranca;
            set
            {
                if (this.isCobranca == value)
                {
                    return;
                }
                this.isCobranca = value;
                this.OnPropertyChanged(JsonLabels.IsCobranca);
            }
        }

        public bool IsFaturamento
        {
            get => this.isFaturamento;
            set
            {
                if (this.isFaturamento == value)
                {
                    return;
                }
                this.isFaturamento = value;
                this.OnPropertyChanged(JsonLabels.IsFaturamento);
            }
        }

        public bool IsSede
        {
            get => this.isSede;
            set
            {
                // Setting IsSede here changes only this object's flag; nothing in this class
                // touches other addresses of the same company.
                if (this.isSede == value)
                {
                    return;
                }
                this.isSede = value;
                this.OnPropertyChanged(JsonLabels.IsSede);
            }
        }

        public string InscricaoEstadual
        {
            get => this.inscricaoEstadual;
            set
            {
                // Compared and stored exactly as given, with no trimming or digit check.
                if (string.Equals(this.inscricaoEstadual, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.inscricaoEstadual = value;
                this.OnPropertyChanged(JsonLabels.InscricaoEstadual);
            }
        }

        public string Roteiro
        {
            get => this.roteiro;
            set
            {
                // Same ordinal rule: the text is replaced and signalled only when it differs
                // character by character.
                if (string.Equals(this.roteiro, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.roteiro = value;
                this.OnPropertyChanged(JsonLabels.Roteiro);
            }
        }

        /// <summary>
        /// Changing the id also clears the cached municipio, so the next read of Municipio reloads
        /// it for the new id. Both Municipio and IdMunicipio are passed to OnPropertyChanged because the derived
        /// property changes with the id.
        /// </summary>
        public int IdMunicipio
        {
            get
            {
                return this.idMunicipio;
            }
            set
            {
                // Setting the same id again keeps the cached municipality and raises nothing.
                if (this.idMunicipio == value)
                {
                    return;
                }
                this.idMunicipio = value;
                this.municipio = null;
                this.OnPropertyChanged(JsonLabels.Municipio);
                this.OnPropertyChanged(JsonLabels.IdMunicipio);
            }
        }

        public MunicipioBO Municipio
        {
            get
            {
                // Returns the cached municipality without a query; only the first read after
                // creation or after an IdMunicipio change reaches the repository.
                if (this.municipio != null)
                {
                    return this.municipio;
                }
                // A missing municipality throws instead of returning null, so callers reading
                // Municipio never get null back.
                this.municipio = this.repositorio.Municipios.ConsultaMunicipio(this.idMunicipio);
                if (this.municipio == null)
                {
                    throw new System.Exception("Município não encontrado!");
                }
                // A repository already set on the loaded municipality is kept; only a null one is
                // replaced with this object's.
                this.municipio.Repositorio = this.municipio.Repositorio ?? this.repositorio;
                return this.municipio;
            }
        }
    }
}
