/*
 * Holds the integration settings: server address, user name, password, an active flag, the time of
 * the last refuelling, and the ids of a consumption account and a consumption cost centre. Every
 * setter returns early on an equal value; otherwise it stores the value and raises PropertyChanged
 * through RaisePropertiesChanged, using the shared event args in Property. The account and
 * cost-centre objects are loaded from Repositorio on first read and cached, and changing an id
 * drops the matching cache. Atualiza copies the screen DTO in, and GeraDTO builds it back out;
 * GeraDTO reads the lazy objects, so Repositorio must be set whenever an id is present.
 */
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Runtime.Serialization;
using DataTransfer.DTO;
using System.ComponentModel;
using System.Diagnostics;

namespace Domain.Nuntec
{
    /// <summary>
    /// Settings for the fuel-service integration. Changes are sent through PropertyChanged, and the
    /// related account and cost centre are loaded lazily from Repositorio.
    /// </summary>
    public class ParametrosDeIntegracaoNuntecBO : INotifyPropertyChanged
    {
        /// <summary>
        /// Hidden from debugger variable windows, which also keeps the repository from being
        /// expanded there; the id and cached-object fields below stay visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IRepositorio repositorio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isIntegracaoAtiva;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string enderecoDoServidor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string senha;

        /// <summary>
        /// Only the id is kept as data; the account object itself is looked up from it.
        /// </summary>
        private int? idContaContabilConsumo;

        private int? idCentroDeCustosConsumo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataEHoraDoUltimoAbastecimento;

        /// <summary>
        /// Null means either that no lookup has run yet or that there is no id to look up; the
        /// IdContaContabilConsumo setter resets it.
        /// </summary>
        private ContaContabilBO contaContabilConsumo;

        private CentroDeCustoBO centroDeCustosConsumo;

        /// <summary>
        /// The attribute targets the event's backing field, so serializers that honour
        /// NonSerialized skip the subscriber list.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region Propriedades

        /// <summary>
        /// Excluded from data-contract serialization, so a deserialized instance has no repository
        /// until one is assigned.
        /// </summary>
        [IgnoreDataMember]
        public IRepositorio Repositorio
        {
            get => repositorio;
            set
            {
                // Uses object.Equals, so assigning the same repository instance raises nothing.
                if (Equals(repositorio, value)) return;
                // The cached account and cost centre are not cleared here, so a read after these
                // notices still returns any objects already loaded.
                repositorio = value;
                // The lazy lookups depend on the repository, so bound views are told to re-read
                // them.
                RaisePropertiesChanged(Property.ContaContabilConsumo, Property.CentroDeCustosConsumo, Property.Repositorio);
            }
        }

        public bool IsIntegracaoAtiva
        {
            get => isIntegracaoAtiva;
            set
            {
                if (isIntegracaoAtiva == value) return;
                isIntegracaoAtiva = value;
                RaisePropertiesChanged(Property.IsIntegracaoAtiva);
            }
        }

        public string EnderecoDoServidor
        {
            get => enderecoDoServidor;
            set
            {
                // The comparison is ordinal, so a change in letter case counts as a change, while
                // null replacing null does not.
                if (string.Equals(enderecoDoServidor, value, StringComparison.Ordinal)) return;
                enderecoDoServidor = value;
                RaisePropertiesChanged(Property.EnderecoDoServidor);
            }
        }

        public string NomeDoUsuario
        {
            get => nomeDoUsuario;
            set
            {
                if (string.Equals(nomeDoUsuario, value, StringComparison.Ordinal)) return;
                nomeDoUsuario = value;
                RaisePropertiesChanged(Property.NomeDoUsuario);
            }
        }

        public string Senha
        {
            get => senha;
            set
            {
                if (string.Equals(senha, value, StringComparison.Ordinal)) return;
                senha = value;
                RaisePropertiesChanged(Property.Senha);
            }
        }

        public int? IdContaContabilConsumo
        {
            get => idContaContabilConsumo;
            set
            {
                // Nullable equality treats null and null as equal, so clearing an id that is
                // already null leaves the cache alone and raises nothing.
                if (idContaContabilConsumo == value) return;
                // Cleared before the store: PropertyChanged.Fody raises the notices right after it.
                contaContabilConsumo = null;
                idContaContabilConsumo = value;
                // CentroDeCustosConsumo is raised as well, which keeps views consistent when the
                // account changes.
                RaisePropertiesChanged(Property.ContaContabilConsumo, Property.CentroDeCustosConsumo, Property.IdContaContabilConsumo);
            }
        }

        public int? IdCentroDeCustosConsumo
        {
            get => idCentroDeCustosConsumo;
            set
            {
                // Unlike the account setter, this raises only the cost centre's own pair of
                // notices.
                if (idCentroDeCustosConsumo == value) return;
                centroDeCustosConsumo = null;
                idCentroDeCustosConsumo = value;
                RaisePropertiesChanged(Property.CentroDeCustosConsumo, Property.IdCentroDeCustosConsumo);
            }
        }

        public DateTime? DataEHoraDoUltimoAbastecimento
        {
            get => dataEHoraDoUltimoAbastecimento;
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // counts as equal and is not stored.
                if (dataEHoraDoUltimoAbastecimento == value) return;
                dataEHoraDoUltimoAbastecimento = value;
                RaisePropertiesChanged(Property.DataEHoraDoUltimoAbastecimento);
            }
        }

        [IgnoreDataMember]
        public ContaContabilBO ContaContabilConsumo
        {
            get
            {
                // A cached object is returned without touching the repository, even if Repositorio
                // has changed since it was loaded.
                if (contaContabilConsumo != null) return contaContabilConsumo;
                // With no id, the property gives null and needs no repository.
                if (!IdContaContabilConsumo.HasValue) return null;

                // Repositorio must be set before this is read when an id is present.
                contaContabilConsumo = Repositorio.ContasContabeis.ConsultaConta(IdContaContabilConsumo.Value);
                // The cache is still null when this throws, so the next read runs the query again.
                if (contaContabilConsumo == null) throw new Exception($"Conta contábil {IdContaContabilConsumo} não encontrada!");

                // A repository the loaded account already has is kept, not replaced.
                contaContabilConsumo.Repositorio = contaContabilConsumo.Repositorio ?? Repositorio;

                return contaContabilConsumo;
            }
        }

        [IgnoreDataMember]
        public CentroDeCustoBO CentroDeCustosConsumo
        {
            get
            {
                if (centroDeCustosConsumo != null) return centroDeCustosConsumo;
                if (!IdCentroDeCustosConsumo.HasValue) return null;

                // Works like the account lookup: a missing Repositorio fails here with a
                // NullReferenceException, and an unknown id throws without caching anything.
                centroDeCustosConsumo = Repositorio.CentrosDeCustos.Consulta(IdCentroDeCustosConsumo.Value);
                if (centroDeCustosConsumo == null) throw new Exception($"Centro de custos {IdCentroDeCustosConsumo} não encontrado!");

                // The loaded cost centre receives this object's repository only when it has none
                // of its own.
                centroDeCustosConsumo.Repositorio = centroDeCustosConsumo.Repositorio ?? Repositorio;

                return centroDeCustosConsumo;
            }
        }

        #endregion

        /// <summary>
        /// Atualiza as informações do BO conforme o DTO da tela.
        /// </summary>
        public void Atualiza(ParametrosDeIntegracaoNuntecDTO parametrosDTO)
        {
            // Each assignment raises its own notices in this order. If both ids change, for
            // example, subscribers get CentroDeCustosConsumo and IdCentroDeCustosConsumo, then
            // ContaContabilConsumo, CentroDeCustosConsumo and IdContaContabilConsumo.
            EnderecoDoServidor = parametrosDTO.EnderecoDoServidor;
            // A null account or cost centre in the DTO clears the id.
            IdCentroDeCustosConsumo = parametrosDTO.CentroDeCustosConsumo?.Id;
            // A DTO whose account has the same Id as the current one changes nothing, so a name
            // sent in the DTO is ignored; the name always comes from the repository.
            IdContaContabilConsumo = parametrosDTO.ContaContabilConsumo?.Id;
            // Values equal to the current ones raise no notice, so applying an unchanged DTO
            // raises no events at all.
            IsIntegracaoAtiva = parametrosDTO.IsIntegracaoAtiva;
            NomeDoUsuario = parametrosDTO.NomeDoUsuario;
            // DataEHoraDoUltimoAbastecimento is not taken from the DTO, so the screen cannot
            // overwrite it.
            Senha = parametrosDTO.Senha;
        }

        /// <summary>
        /// Gera o DTO da tela conforme instância atual.
        /// </summary>
        public ParametrosDeIntegracaoNuntecDTO GeraDTO() => new ParametrosDeIntegracaoNuntecDTO
        {
            DataEHoraDoUltimoAbastecimento = DataEHoraDoUltimoAbastecimento,
            EnderecoDoServidor = EnderecoDoServidor,
            IsIntegracaoAtiva = IsIntegracaoAtiva,
            NomeDoUsuario = NomeDoUsuario,
            Senha = Senha,
            CentroDeCustosConsumo = IdCentroDeCustosConsumo == null ? null : new ParametrosDeIntegracaoNuntecDTO.CentroDeCustoDTO
            {
                Id = IdCentroDeCustosConsumo.Value,
                Nome = CentroDeCustosConsumo.Nome
            },
            ContaContabilConsumo = IdContaContabilConsumo == null ? null : new ParametrosDeIntegracaoNuntecDTO.ContaContabilDTO
            {
                Id = IdContaContabilConsumo.Value,
                IsExigeCentroDeCustos = ContaContabilConsumo.ExigeCentroDeCustos,
                Classificacao = ContaContabilConsumo.Classificacao,
                CodigoReduzido = contaContabilConsumo.CodigoReduzido,
                Nome = contaContabilConsumo.Nome
            }
        };

        /// <summary>
        /// The change notices of this class's properties, made once and raised by RaisePropertiesChanged.
        /// </summary>
        private static class Property
        {
            /// <summary>
            /// Each field names itself through nameof, which equals the name of the property it
            /// signals, so renaming a property without renaming its field here would raise the old
            /// name.
            /// </summary>
            public static readonly PropertyChangedEventArgs Repositorio = new PropertyChangedEventArgs(nameof(Repositorio));
            public static readonly PropertyChangedEventArgs IsIntegracaoAtiva = new PropertyChangedEventArgs(nameof(IsIntegracaoAtiva));
            public static readonly PropertyChangedEventArgs EnderecoDoServidor = new PropertyChangedEventArgs(nameof(EnderecoDoServidor));
            public static readonly PropertyChangedEventArgs NomeDoUsuario = new PropertyChangedEventArgs(nameof(NomeDoUsuario));
            public static readonly PropertyChangedEventArgs Senha = new PropertyChangedEventArgs(nameof(Senha));
            public static readonly PropertyChangedEventArgs IdContaContabilConsumo = new PropertyChangedEventArgs(nameof(IdContaContabilConsumo));
            public static readonly PropertyChangedEventArgs IdCentroDeCustosConsumo = new PropertyChangedEventArgs(nameof(IdCentroDeCustosConsumo));
            public static readonly PropertyChangedEventArgs DataEHoraDoUltimoAbastecimento = new PropertyChangedEventArgs(nameof(DataEHoraDoUltimoAbastecimento));
            public static readonly PropertyChangedEventArgs ContaContabilConsumo = new PropertyChangedEventArgs(nameof(ContaContabilConsumo));
            public static readonly PropertyChangedEventArgs CentroDeCustosConsumo = new PropertyChangedEventArgs(nameof(CentroDeCustosConsumo));
        }

        /// <summary>
        /// Events are raised in the order given, once per argument.
        /// </summary>
        protected void RaisePropertiesChanged(params PropertyChangedEventArgs[] eventArgs)
        {
            // An empty array raises nothing, and a repeated argument is raised once for each time
            // it appears.
            foreach (var args in eventArgs)
            {
                // The event delegate is read again on each pass, so a handler that unsubscribes
                // during one notice misses the ones that follow; with no subscribers, nothing is
                // called.
                PropertyChanged?.Invoke(this, args);
            }
        }
    }
}
