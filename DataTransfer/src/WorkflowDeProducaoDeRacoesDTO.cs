/*
 * Holds a feed-production workflow as a bindable object: an id, row-version bytes, a production
 * date, a medicated-feed flag and a list of steps, each step optionally carrying a log of who
 * performed it and when. Each property setter compares the incoming value with the stored one and
 * raises PropertyChanged only when they differ, and the date setters store the result of ToUtc.
 * The six named step properties are lookups over Etapas by step number, so replacing the list
 * raises a notification for each of them. Steps and logs are copied through static Copia methods,
 * and a step copy gets its own cloned log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    public class WorkflowDeProducaoDeRacoesDTO : INotifyPropertyChanged
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;

                _id = value;
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }

        private byte[] _timeStamp;
        public byte[] TimeStamp
        {
            get { return _timeStamp; }
            set
            {
                // Equals on arrays compares references, so assigning a new array with identical
                // bytes still counts as a change and raises a notification.
                if (Equals(_timeStamp, value)) return;

                _timeStamp = value;
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(TimeStamp)));
            }
        }

        /// <summary>
        /// One workflow step, identified by NumeroDaEtapa, which the parent's named step properties
        /// match against.
        /// </summary>
        public class EtapaDTO : INotifyPropertyChanged
        {
            private int _id;
            public int Id
            {
                get { return _id; }
                set
                {
                    if (_id == value)
                        return;

                    _id = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
                }
            }

            private int _idWorkflow;
            public int IdWorkflow
            {
                get { return _idWorkflow; }
                set
                {
                    if (_idWorkflow == value)
                        return;

                    _idWorkflow = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(IdWorkflow)));
                }
            }

            private int _numeroDaEtapa;
            public int NumeroDaEtapa
            {
                get { return _numeroDaEtapa; }
                set
                {
                    if (_numeroDaEtapa == value)
                        return;

                    _numeroDaEtapa = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroDaEtapa)));
                }
            }

            private LogDTO _log;
            public LogDTO Log
            {
                get { return _log; }
                set
                {
                    if (Equals(_log, value)) return;

                    _log = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(Log)));
                }
            }
            
            /// <summary>
            /// Both arguments must be non-null; each assignment goes through a setter, so destino
            /// raises PropertyChanged for every field that actually differs.
            /// </summary>
            public static void Copia(EtapaDTO origem, EtapaDTO destino)
            {
                destino.Id = origem.Id;
                destino.IdWorkflow = origem.IdWorkflow;
                destino.NumeroDaEtapa = origem.NumeroDaEtapa;
                // The log is cloned instead of shared, so later edits to the destination's log
                // leave the source untouched; a null log stays null.
                destino.Log = origem.Log?.Clona();
            }

            /// <summary>
            /// The attribute targets the event's backing delegate field, keeping subscribers out of
            /// any serialization that honours NonSerialized.
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Records the user id, user name and moment tied to a step.
        /// </summary>
        public class LogDTO : INotifyPropertyChanged
        {
            private int _idUsuario;
            public int IdUsuario
            {
                get { return _idUsuario; }
                set
                {
                    if (_idUsuario == value)
                        return;

                    _idUsuario = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(IdUsuario)));
                }
            }
            
            private string _nomeDoUsuario;
            public string NomeDoUsuario
            {
                get { return _nomeDoUsuario; }
                set
                {
                    // Ordinal comparison in which two nulls count as equal, so setting null over
                    // null raises nothing.
                    if (string.Equals(_nomeDoUsuario, value)) return;

                    _nomeDoUsuario = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoUsuario)));
                }
            }

            /// <summary>
            /// Assigning this public field directly skips both the ToUtc conversion and the
            /// notification; only the property setter applies them.
            /// </summary>
            public DateTime dataEHoraRealizacao;
            public DateTime DataEHoraRealizacao
            {
                get
                {
                    return dataEHoraRealizacao;
                }
                set
                {
                    // The check runs on the unconverted value, and DateTime.Equals compares ticks
                    // only, ignoring Kind: a stored UTC 12:00 and an incoming local 12:00 are
                    // equal, so the setter returns without converting or notifying.
                    if (DateTime.Equals(dataEHoraRealizacao, value)) return;

                    dataEHoraRealizacao = value.ToUtc();
                    NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(DataEHoraRealizacao)));
                }
            }

            /// <summary>
            /// Because the date is routed through the property, it passes through ToUtc again on
            /// the destination.
            /// </summary>
            public static void Copia(LogDTO origem, LogDTO destino)
            {
                destino.DataEHoraRealizacao = origem.DataEHoraRealizacao;
                destino.IdUsuario = origem.IdUsuario;
                destino.NomeDoUsuario = origem.NomeDoUsuario;
            }

            /// <summary>
            /// Returns a fresh instance with no subscribers, filled through Copia, so it holds the
            /// same values but raises events independently.
            /// </summary>
            public LogDTO Clona()
            {
                var copia = new LogDTO();
                Copia(this, copia);

                return copia;
            }

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }
        
        private DateTime _dataDeProducao;
        public DateTime DataDeProducao
        {
            get
            {
                return _dataDeProducao;
            }
            set
            {
                // As in the log's date, the equality test uses ticks before conversion, so a value
                // with equal ticks but a different Kind is ignored.
                if (DateTime.Equals(_dataDeProducao, value)) return;

                _dataDeProducao = value.ToUtc();
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(DataDeProducao)));
            }
        }

        private bool _isContemRacoesMedicadas;
        public bool IsContemRacoesMedicadas
        {
            get { return _isContemRacoesMedicadas; }
            set
            {
                if (_isContemRacoesMedicadas == value)
                    return;

                _isContemRacoesMedicadas = value;
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(IsContemRacoesMedicadas)));
            }
        }
        
        /// <summary>
        /// FirstOrDefault yields null when no step has this number and the first match in list
        /// order when several do; it throws if Etapas is null.
        /// </summary>
        public EtapaDTO EtapaDePlanejamentoDaProducao
            => Etapas.FirstOrDefault(e => e.NumeroDaEtapa == Constants.VO.EtapaDeProducaoDeRacoesVO.PlanejamentoDaProducao.Numero);
        
        public EtapaDTO EtapaDeVerificacaoDeIngredientes
            => Etapas.FirstOrDefault(e => e.NumeroDaEtapa == Constants.VO.EtapaDeProducaoDeRacoesVO.VerificacaoDeIngredientes.Numero);

        public EtapaDTO EtapaDePesagemDeMedicamentos
            => Etapas.FirstOrDefault(e => e.NumeroDaEtapa == Constants.VO.EtapaDeProducaoDeRacoesVO.DosagemDeMedicamentos.Numero);

        public EtapaDTO EtapaDePesagemDeMicroIngredientes
            => Etapas.FirstOrDefault(e => e.NumeroDaEtapa == Constants.VO.EtapaDeProducaoDeRacoesVO.PesagemDeMicroIngredientes.Numero);

        public EtapaDTO EtapaDeConferenciaDaPesagem
            => Etapas.FirstOrDefault(e => e.NumeroDaEtapa == Constants.VO.EtapaDeProducaoDeRacoesVO.ConferenciaDaPesagem.Numero);

        public EtapaDTO EtapaDeMisturaArmazenagem
            => Etapas.FirstOrDefault(e => e.NumeroDaEtapa == Constants.VO.EtapaDeProducaoDeRacoesVO.MisturaEArmazenagem.Numero);

        private List<EtapaDTO> _etapas;
        public List<EtapaDTO> Etapas
        {
            get { return _etapas; }
            set
            {
                // Reference comparison only: adding or removing items on the existing list raises
                // nothing, so bindings to the step properties refresh only when a new list is
                // assigned.
                if (Equals(_etapas, value))
                    return;

                _etapas = value;
                // Every computed step property depends on the list, so each is announced before
                // Etapas itself.
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(EtapaDePlanejamentoDaProducao)));
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(EtapaDeVerificacaoDeIngredientes)));
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(EtapaDePesagemDeMedicamentos)));
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(EtapaDePesagemDeMicroIngredientes)));
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(EtapaDeConferenciaDaPesagem)));
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(EtapaDeMisturaArmazenagem)));
                NotifyPropertyChanged(new PropertyChangedEventArgs(nameof(Etapas)));
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers the null-conditional call does nothing, so setters may run before
        /// anything binds.
        /// </summary>
        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
