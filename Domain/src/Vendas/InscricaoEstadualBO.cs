/*
 * Keeps one registration record in memory, with its numbering, series, environment and mode
 * settings for NFe, MDFe and CTe, and raises a change notification keyed by a JsonLabels name
 * whenever a property really changes. The address, accountant and main property are read-only
 * navigation properties that fetch from the inherited repository on first read and hand that
 * repository on to the loaded object. The cache fields behind them are shared state: the address
 * and accountant id setters clear their cached object, while the main-property cache is never
 * cleared here. Atualiza pulls a DTO in through the same setters and derives the contingency
 * timestamp rather than copying it.
 */
using System.Linq;
using Constants.Enums;
using Domain.Imobilizado;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.IRPF;

namespace Domain.Vendas
{
    /// <summary>
    /// Holds a state tax registration and its document-issuing settings. Each setter returns early
    /// on an equal value, so OnPropertyChanged runs only on a real change. Related address, accountant and main
    /// property are loaded lazily through the repository and cached in fields.
    /// </summary>
    public class InscricaoEstadualBO : BasicBO
    {
        #region Atributos

        /// <summary>
        /// These two ids are the keys the Endereco and Contabilista getters pass to the repository.
        /// </summary>
        private int? idEndereco;
        private int? idContabista;
        /// <summary>
        /// A null cache means not loaded yet, no id, or a lookup that found nothing; in every case
        /// the next read of the getter queries the repository again.
        /// </summary>
        private EnderecoDeEmpresaBO endereco;
        private ContabilistaBO contabilista;
        /// <summary>
        /// No setter in this class resets this cache, so a main property once found stays cached
        /// for the life of this object.
        /// </summary>
        private ImovelRuralBO imovelPrincipal;

        private string numero;
        private int idEmpresa;
        private string nome;
        private bool ativa;
        private string serieNF;
        private bool isNumeracaoAutomatica;
        private bool isEmissaoDeNFeHabilitada;
        private string ambienteNFe;
        private string modoNFe;
        private string modoDeProcessamentoNFe;
        private System.DateTime? dataEHoraContingencia;
        private string perfilEFD;
        private bool possuiDireitoCreditoIcms;
        private int? indicadorAtividadeSped;
        private string serieMDFe;
        private bool isNumeracaoAutomaticaMDFe;
        private string ambienteMDFe;
        private string serieCTe;
        private bool isNumeracaoAutomaticaCTe;
        private string ambienteCTe;
        private string modoCTe;

        #endregion

        #region Propriedades

        public string Numero
        {
            get => numero;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" counts as a
                // change and notifies, while null to null does not.
                if (string.Equals(numero, value, System.StringComparison.Ordinal)) return;
                numero = value;
                this.OnPropertyChanged(JsonLabels.Numero);
            }
        }

        public int IdEmpresa
        {
            get => idEmpresa;
            set
            {
                if (idEmpresa == value) return;
                idEmpresa = value;
                this.OnPropertyChanged(JsonLabels.IdEmpresa);
            }
        }

        public string Nome
        {
            get => nome;
            set
            {
                if (string.Equals(nome, value, System.StringComparison.Ordinal)) return;
                nome = value;
                this.OnPropertyChanged(JsonLabels.Nome);
            }
        }

        public bool Ativa
        {
            get => ativa;
            set
            {
                if (ativa == value) return;
                ativa = value;
                this.OnPropertyChanged(JsonLabels.Ativa);
            }
        }

        public int? IdEndereco
        {
            get { return idEndereco; }
            set
            {
                // Nullable.Equals treats two nulls as equal and null against a value as unequal,
                // so null to 5 notifies and null to null returns early.
                if (System.Nullable.Equals(idEndereco, value)) return;
                idEndereco = value;
                this.OnPropertyChanged(JsonLabels.Endereco);
                this.OnPropertyChanged(JsonLabels.IdEndereco);
                // Clears the cached address so the next read of Endereco loads the new id. Both
                // the Endereco and IdEndereco members are passed to OnPropertyChanged, since the derived object
                // changes with the id.
                endereco = null;
            }
        }

        public string SerieNF
        {
            get => serieNF;
            set
            {
                if (string.Equals(serieNF, value, System.StringComparison.Ordinal)) return;
                serieNF = value;
                this.OnPropertyChanged(JsonLabels.SerieNF);
            }
        }

        public bool IsNumeracaoAutomatica
        {
            get => isNumeracaoAutomatica;
            set
            {
                if (isNumeracaoAutomatica == value) return;
                isNumeracaoAutomatica = value;
                this.OnPropertyChanged(JsonLabels.IsNumeracaoAutomatica);
            }
        }

        public bool IsEmissaoDeNFeHabilitada
        {
            get => isEmissaoDeNFeHabilitada;
            set
            {
                if (isEmissaoDeNFeHabilitada == value) return;
                isEmissaoDeNFeHabilitada = value;
                this.OnPropertyChanged(JsonLabels.IsEmissaoDeNFeHabilitada);
            }
        }

        public string AmbienteNFe
        {
            get => ambienteNFe;
            set
            {
                if (string.Equals(ambienteNFe, value, System.StringComparison.Ordinal)) return;
                ambienteNFe = value;
                this.OnPropertyChanged(JsonLabels.AmbienteNFe);
            }
        }

        public string ModoNFe
        {
            get => modoNFe;
            set
            {
                if (string.Equals(modoNFe, value, System.StringComparison.Ordinal)) return;
                modoNFe = value;
                this.OnPropertyChanged(JsonLabels.ModoNFe);
            }
        }

        public string ModoDeProcessamentoNFe
        {
            get => modoDeProcessamentoNFe;
            set
            {
                if (string.Equals(modoDeProcessamentoNFe, value, System.StringComparison.Ordinal)) return;
                modoDeProcessamentoNFe = value;
                this.OnPropertyChanged(JsonLabels.ModoDeProcessamentoNFe);
            }
        }

        public System.DateTime? DataEHoraContingencia
        {
            get => dataEHoraContingencia;
            set
            {
                if (System.Nullable.Equals(dataEHoraContingencia, value)) return;
                dataEHoraContingencia = value;
                this.OnPropertyChanged(JsonLabels.DataEHoraContingencia);
            }
        }

        public string PerfilEFD
        {
            get { return perfilEFD; }
            set
            {
                if (string.Equals(perfilEFD, value, System.StringComparison.Ordinal)) return;
                perfilEFD = value;
                this.OnPropertyChanged(JsonLabels.PerfilEFD);
            }
        }

        public int? IdContabilista
        {
            get { return idContabista; }
            set
            {
                // Reads through the IdContabilista getter, which returns the same idContabista
                // field.
                if (System.Nullable.Equals(IdContabilista, value)) return;
                idContabista = value;
                // The cache is cleared before the notification, so a handler that reads
                // Contabilista during it loads the record for the new id; only the IdContabilista
                // label is raised.
                contabilista = null;
                this.OnPropertyChanged(JsonLabels.IdContabilista);
            }
        }

        public bool PossuiDireitoCreditoIcms
        {
            get => possuiDireitoCreditoIcms;
            set
            {
                if (possuiDireitoCreditoIcms == value) return;
                possuiDireitoCreditoIcms = value;
                this.OnPropertyChanged(JsonLabels.PossuiDireitoCreditoIcms);
            }
        }

        public int? IndicadorAtividadeSped
        {
            get => indicadorAtividadeSped;
            set
            {
                if (System.Nullable.Equals(indicadorAtividadeSped, value)) return;
                indicadorAtividadeSped = value;
                this.OnPropertyChanged(JsonLabels.IndicadorAtividadeSped);
            }
        }

        public string SerieMDFe
        {
            get => serieMDFe;
            set
            {
                if (string.Equals(serieMDFe, value, System.StringComparison.Ordinal)) return;
                serieMDFe = value;
                this.OnPropertyChanged(JsonLabels.SerieMDFe);
            }
        }

        public bool IsNumeracaoAutomaticaMDFe
        {
            get => isNumeracaoAutomaticaMDFe;
            set
            {
                if (isNumeracaoAutomaticaMDFe == value) return;
                isNumeracaoAutomaticaMDFe = value;
                this.OnPropertyChanged(JsonLabels.IsNumeracaoAutomaticaMDFe);
            }
        }

        public string AmbienteMDFe
        {
            get => ambienteMDFe;
            set
            {
                if (string.Equals(ambienteMDFe, value, System.StringComparison.Ordinal)) return;
                ambienteMDFe = value;
                this.OnPropertyChanged(JsonLabels.AmbienteMDFe);
            }
        }

        public string SerieCTe
        {
            get => serieCTe;
            set
            {
                if (string.Equals(serieCTe, value, System.StringComparison.Ordinal)) return;
                serieCTe = value;
                this.OnPropertyChanged(JsonLabels.SerieCTe);
            }
        }

        public bool IsNumeracaoAutomaticaCTe
        {
            get => isNumeracaoAutomaticaCTe;
            set
            {
                if (isNumeracaoAutomaticaCTe == value) return;
                isNumeracaoAutomaticaCTe = value;
                this.OnPropertyChanged(JsonLabels.IsNumeracaoAutomaticaCTe);
            }
        }

        public string AmbienteCTe
        {
            get => ambienteCTe;
            set
            {
                if (string.Equals(ambienteCTe, value, System.StringComparison.Ordinal)) return;
                ambienteCTe = value;
                this.OnPropertyChanged(JsonLabels.AmbienteCTe);
            }
        }

        public string ModoCTe
        {
            get => modoCTe;
            set
            {
                if (string.Equals(modoCTe, value, System.StringComparison.Ordinal)) return;
                modoCTe = value;
                this.OnPropertyChanged(JsonLabels.ModoCTe);
            }
        }

        public EnderecoDeEmpresaBO Endereco
        {
            get
            {
                // A cached address is returned without touching the repository.
                if (endereco != null)
                    return endereco;

                if (!idEndereco.HasValue)
                    return null;

                // Needs repositorio to be set; the lookup runs only when an id is present.
                endereco = repositorio.EnderecosDeEmpresas.ConsultaEndereco(idEndereco.Value);

                // A missing address yields null rather than an error, and because the field stays
                // null the lookup is repeated on every later read.
                if (endereco == null)
                    return null;

                // Passing the repository on lets the loaded address resolve its own
                // repository-backed members.
                endereco.Repositorio = repositorio;
                return endereco;
            }
        }

        public ContabilistaBO Contabilista
        {
            get
            {
                if (contabilista != null)
                    return contabilista;

                if (!idContabista.HasValue)
                    return null;

                // Unlike Endereco, the accountant lookup treats a missing record as an error.
                contabilista = repositorio.Contabilistas.ConsultaContabilista(idContabista.Value);

                // Throws a plain System.Exception naming the id when the repository returns
                // nothing for a set IdContabilista.
                if (contabilista == null)
                    throw new System.Exception($"Contabilista {idContabista} não cadastrado!");

                // Passing the repository on lets the loaded accountant resolve its own
                // repository-backed members.
                contabilista.Repositorio = repositorio;
                return contabilista;
            }
        }

        public ImovelRuralBO ImovelPrincipal
        {
            get
            {
                if (imovelPrincipal != null)
                    return imovelPrincipal;

                // Looks up by this object's own Id and picks the first property flagged as main in
                // list order; if none is flagged the result is null and the query runs again on
                // the next read.
                imovelPrincipal = repositorio.ImoveisRurais.ListaImoveisDaInscricao(Id)
                                             .FirstOrDefault(i => i.IsImovelPrincipalDaInscricao);

                // Only a found property gets the repository, since there is nothing to hand it to
                // on null.
                if (imovelPrincipal != null)
                    imovelPrincipal.Repositorio = repositorio;

                return imovelPrincipal;
            }
        }

        #endregion

        #region Metódos

        /// <summary>
        /// Copies every DTO field through the property setters. Only fields whose value actually
        /// differs reach OnPropertyChanged, and changing the address or accountant id also drops its cached
        /// object.
        /// </summary>
        public void Atualiza(InscricaoEstadualDTO inscricaoDTO)
        {
            // Each assignment goes through the property setter, so unchanged values raise nothing.
            Ativa = inscricaoDTO.Ativa;
            // If the id differs, the setter drops the cached accountant, and the next Contabilista
            // read queries the repository again.
            IdContabilista = inscricaoDTO.IdContabilista;
            IdEmpresa = inscricaoDTO.IdEmpresa;
            // inscricaoDTO.Endereco must not be null: dereferencing it throws, and the assignments
            // above this line stay applied while those below are skipped.
            IdEndereco = inscricaoDTO.Endereco.Id;
            IndicadorAtividadeSped = inscricaoDTO.IndicadorAtividadeSped;
            IsNumeracaoAutomatica = inscricaoDTO.IsNumeracaoAutomatica;
            Nome = inscricaoDTO.Nome;
            Numero = inscricaoDTO.Numero;
            SerieNF = inscricaoDTO.SerieNF;
            // TimeStamp is assigned directly from the DTO; its setter lives in BasicBO.
            TimeStamp = inscricaoDTO.TimeStamp;
            IsEmissaoDeNFeHabilitada = inscricaoDTO.IsEmissaoDeNFeHabilitada;
            AmbienteNFe = inscricaoDTO.AmbienteNFe;
            ModoNFe = inscricaoDTO.ModoNFe;
            ModoDeProcessamentoNFe = inscricaoDTO.ModoDeProcessamentoNFe;
            // This reads IsEmissaoDeNFeHabilitada and ModoNFe after they were set from the DTO
            // above, so moving it earlier would test the old values. With emission enabled and
            // mode exactly "Contingência" (== is ordinal and case-sensitive), an unset timestamp
            // becomes DateTime.Now and an existing one is kept; any other combination clears it to
            // null. Example: first call in contingency with no time stores now; a second identical
            // call keeps that first time; a call with another mode sets null.
            DataEHoraContingencia = IsEmissaoDeNFeHabilitada && ModoNFe == "Contingência"
                ? DataEHoraContingencia ?? System.DateTime.Now
                : default(System.DateTime?);
            // The DTO supplies no contingency time of its own; DataEHoraContingencia comes only
            // from the rule above.
            PerfilEFD = inscricaoDTO.PerfilEFD;
            PossuiDireitoCreditoIcms = inscricaoDTO.PossuiDireitoCreditoIcms;

            // The MDFe and CTe settings are copied as they stand, with no rule linking them to the
            // NFe settings.
            SerieMDFe = inscricaoDTO.SerieMDFe;
            IsNumeracaoAutomaticaMDFe = inscricaoDTO.IsNumeracaoAutomaticaMDFe;
            AmbienteMDFe = inscricaoDTO.AmbienteMDFe;

            SerieCTe = inscricaoDTO.SerieCTe;
            IsNumeracaoAutomaticaCTe = inscricaoDTO.IsNumeracaoAutomaticaCTe;
            AmbienteCTe = inscricaoDTO.AmbienteCTe;
            ModoCTe = inscricaoDTO.ModoCTe;
        }

        #endregion
    }
}
