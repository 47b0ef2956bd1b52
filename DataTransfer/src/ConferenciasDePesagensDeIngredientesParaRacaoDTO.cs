/*
 * Groups batches with their weighing checks: the outer object holds a list of BateladaDTO, and
 * each batch references an ItemDeEstoqueDTO, a GranjaDTO and a ConferenciaDTO, which in turn
 * references a LogDTO. Every class here implements INotifyPropertyChanged with the same
 * compare-assign-notify setter. Each object raises only its own event, so a change inside a
 * referenced object is not reported by the object that holds it. None of these classes override
 * Equals, so setters for reference-typed properties skip only when the very same instance is
 * assigned again.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class ConferenciasDePesagensDeIngredientesParaRacaoDTO : INotifyPropertyChanged
    {
        private List<BateladaDTO> bateladas;
        /// <summary>
        /// Keeps subscribers out of binary serialization by marking the event's backing field.
        /// </summary>
        [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;
        public List<BateladaDTO> Bateladas
        {
            get => bateladas;
            set
            {
                // Reference comparison on the list: adding or removing items in the current list
                // raises nothing here. Only assigning a different list instance stores it and
                // notifies.
                if (Equals(bateladas, value))
                    return;

                bateladas = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Bateladas);
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Stores its referenced objects as given rather than copying them, so edits made elsewhere
        /// to those same instances show through this batch.
        /// </summary>
        public class BateladaDTO : INotifyPropertyChanged
        {
            private int id;
            private int numero;
            private decimal quantidadeDeRacao;
            private ItemDeEstoqueDTO racao;
            private GranjaDTO granja;
            private ConferenciaDTO conferencia;
            [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;
            public int Id
            {
                get => id;
                set
                {
                    if (id == value)
                        return;

                    id = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }
            public int Numero
            {
                get => numero;
                set
                {
                    if (numero == value)
                        return;

                    numero = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Numero);
                }
            }
            public decimal QuantidadeDeRacao
            {
                get => quantidadeDeRacao;
                set
                {
                    // Decimal equality ignores scale: with 5.0 stored, assigning 5.00 returns
                    // early and the stored scale stays 5.0.
                    if (Equals(quantidadeDeRacao, value))
                        return;

                    quantidadeDeRacao = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.QuantidadeDeRacao);
                }
            }
            public ItemDeEstoqueDTO Racao
            {
                get => racao;
                set
                {
                    // A new ItemDeEstoqueDTO with the same Id and Nome is a different instance, so
                    // it passes this check and raises the event.
                    if (Equals(racao, value))
                        return;

                    racao = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Racao);
                }
            }
            public GranjaDTO Granja
            {
                get => granja;
                set
                {
                    if (Equals(granja, value))
                        return;

                    granja = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Granja);
                }
            }
            public ConferenciaDTO Conferencia
            {
                get => conferencia;
                set
                {
                    if (Equals(conferencia, value))
                        return;

                    conferencia = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Conferencia);
                }
            }

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Carries two pairs of decimal amounts, the Peso* and Conferencia* values, plus a
        /// byte-array TimeStamp and a LogDTO. It stores each value as given and computes nothing
        /// between the pairs.
        /// </summary>
        public class ConferenciaDTO : INotifyPropertyChanged
        {
            private int id;
            private byte[] timeStamp;
            private int idBatelada;
            private decimal pesoMedicamentosKg;
            private decimal pesoMicroKg;
            private decimal conferenciaMedicamentosKg;
            private decimal conferenciaMicroKg;
            private LogDTO log;
            [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;

            public int Id
            {
                get => id;
                set
                {
                    if (id == value)
                        return;

                    id = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }
            public byte[] TimeStamp
            {
                get => timeStamp;
                set
                {
                    // Reference check on the array: an equal-content copy still counts as a
                    // change.
                    if (Equals(timeStamp, value))
                        return;

                    timeStamp = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
                }
            }
            public int IdBatelada
            {
                get => idBatelada;
                set
                {
                    if (idBatelada == value)
                        return;

                    idBatelada = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdBatelada);
                }
            }
            public decimal PesoMedicamentosKg
            {
                get => pesoMedicamentosKg;
                set
                {
                    if (Equals(pesoMedicamentosKg, value))
                        return;

                    pesoMedicamentosKg = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoMedicamentosKg);
                }
            }
            public decimal PesoMicroKg
            {
                get => pesoMicroKg;
                set
                {
                    if (Equals(pesoMicroKg, value))
                        return;

                    pesoMicroKg = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoMicroKg);
                }
            }
            public decimal ConferenciaMedicamentosKg
            {
                get => conferenciaMedicamentosKg;
                set
                {
                    if (Equals(conferenciaMedicamentosKg, value))
                        return;

                    conferenciaMedicamentosKg = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.ConferenciaMedicamentosKg);
                }
            }
            public decimal ConferenciaMicroKg
            {
                get => conferenciaMicroKg;
                set
                {
                    if (Equals(conferenciaMicroKg, value))
                        return;

                    conferenciaMicroKg = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.ConferenciaMicroKg);
                }
            }

            public LogDTO Log
            {
                get => log;
                set
                {
                    // Reference equality: only the same LogDTO instance is skipped.
                    if (Equals(log, value))
                        return;

                    log = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Log);
                }
            }

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        public class ItemDeEstoqueDTO : INotifyPropertyChanged
        {
            private int id;
            private string nome;
            [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;

            public int Id
            {
                get => id;
                set
                {
                    if (id == value)
                        return;

                    id = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }
            public string Nome
            {
                get => nome;
                set
                {
                    // string.Equals on two strings is ordinal and case-sensitive, and two nulls
                    // count as equal, so changing only letter case still raises the event.
                    if (string.Equals(nome, value))
                        return;

                    nome = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }

            /// <summary>
            /// Writes through the destination's setters, so destino raises PropertyChanged only for
            /// fields that differ. A null origem or destino throws on the first line before
            /// anything is copied. Id is set before Nome, so a listener reacting to Id still sees
            /// the old Nome.
            /// </summary>
            public static void Copia(ItemDeEstoqueDTO origem, ItemDeEstoqueDTO destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            /// <summary>
            /// Returns a fresh instance with no subscribers. The Nome string reference is shared,
            /// which is fine because strings are immutable, and later edits to the clone do not
            /// reach this object.
            /// </summary>
            public ItemDeEstoqueDTO Clona()
            {
                var clone = new ItemDeEstoqueDTO();
                Copia(this, clone);
                return clone;
            }

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Same Id and Nome shape and setter rules as ItemDeEstoqueDTO, without copy or clone
        /// helpers.
        /// </summary>
        public class GranjaDTO : INotifyPropertyChanged
        {
            private int id;
            private string nome;
            [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;

            public int Id
            {
                get => id;
                set
                {
                    if (id == value)
                        return;

                    id = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }
            public string Nome
            {
                get => nome;
                set
                {
                    if (string.Equals(nome, value))
                        return;

                    nome = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        public class LogDTO : INotifyPropertyChanged
        {
            private string nomeDoUsuario;
            [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;

            public string NomeDoUsuario
            {
                get => nomeDoUsuario;
                set
                {
                    if (string.Equals(nomeDoUsuario, value))
                        return;

                    nomeDoUsuario = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoUsuario);
                }
            }
            /// <summary>
            /// Public field beside the property: writing it directly skips the ToUtc conversion and
            /// raises no event, while the setter does both.
            /// </summary>
            public DateTime dataEHora;
            public DateTime DataEHora
            {
                get => dataEHora;
                set
                {
                    // Compares ticks only, before conversion, as in the DataEHora setters above.
                    if (DateTime.Equals(dataEHora, value))
                        return;

                    dataEHora = value.ToUtc();
                    OnPropertyChanged(PropertyChangedEventArgsCache.DataEHora);
                }
            }

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                // Does nothing when no handler is attached.
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }
    }
}
