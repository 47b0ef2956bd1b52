/*
 * Carries a list of maintenance-rule items plus four id-keyed lookup tables, for fixed-asset
 * items, asset categories, maintenance types and business units, and converts between the two
 * shapes. Normaliza reads the descriptive strings stored on each Item and builds the four
 * dictionaries from them. Denormaliza goes the other way and copies names from the dictionaries
 * back onto each Item by id. Item's descriptive strings carry IgnoreDataMember, so a serialized
 * Item keeps only ids and settings and needs Denormaliza to regain its names. Every setter calls
 * OnPropertyChanged only when the stored value differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.DTO
{
    public class RegrasDeManutencaoDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, ItemDeImobilizado> itensDeImobilizado;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, CategoriaDeImobilizado> categoriasDeImobilizado;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, TipoDeManutencao> tiposDeManutencoes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, UnidadeDeNegocio> unidadesDeNegocios;

        /// <summary>
        /// Source for the normaliza methods and target of Denormaliza. Both iterate it without a
        /// null check, so it must be set before either is called.
        /// </summary>
        public List<Item> Itens
        {
            get { return itens; }
            set
            {
                // Reference comparison: assigning a different list that holds the same items still
                // raises the event.
                if (Equals(itens, value))
                    return;

                itens = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Itens)));
            }
        }

        /// <summary>
        /// Keyed by IdItemDeImobilizado. Normaliza replaces it and Denormaliza reads it, throwing
        /// if it is still null.
        /// </summary>
        public Dictionary<int, ItemDeImobilizado> ItensDeImobilizado
        {
            get { return itensDeImobilizado; }
            set
            {
                if (Equals(itensDeImobilizado, value))
                    return;

                itensDeImobilizado = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ItensDeImobilizado)));
            }
        }

        public Dictionary<int, CategoriaDeImobilizado> CategoriasDeImobilizado
        {
            get { return categoriasDeImobilizado; }
            set
            {
                if (Equals(categoriasDeImobilizado, value))
                    return;

                categoriasDeImobilizado = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CategoriasDeImobilizado)));
            }
        }

        public Dictionary<int, TipoDeManutencao> TiposDeManutencoes
        {
            get { return tiposDeManutencoes; }
            set
            {
                if (Equals(tiposDeManutencoes, value))
                    return;

                tiposDeManutencoes = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TiposDeManutencoes)));
            }
        }

        public Dictionary<int, UnidadeDeNegocio> UnidadesDeNegocios
        {
            get { return unidadesDeNegocios; }
            set
            {
                if (Equals(unidadesDeNegocios, value))
                    return;

                unidadesDeNegocios = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UnidadesDeNegocios)));
            }
        }

        #region helpers

        /// <summary>
        /// Each call replaces all four dictionaries with new instances built from the current
        /// Itens, so PropertyChanged fires for each of the four. An empty Itens yields four empty
        /// dictionaries, and a null Itens makes the first query throw ArgumentNullException. The
        /// steps read only Itens and do not depend on each other. If one throws, the dictionaries
        /// built before it have already been replaced.
        /// </summary>
        public void Normaliza()
        {
            normalizaItensDeImobilizado();
            normalizaCategoriasDeImobilizado();
            normalizaTiposDeManutencao();
            normalizaUnidadesDeNegocio();
        }

        /// <summary>
        /// Needs Itens and all four dictionaries to be non-null, either by calling Normaliza first
        /// or by assigning them. It overwrites each item's five descriptive strings, and an item
        /// raises PropertyChanged only for the strings that actually change.
        /// </summary>
        public void Denormaliza()
        {
            foreach (Item item in Itens)
            {
                // An id with no key in the lookup clears the string to null rather than keeping
                // the old value. An item with IdItemDeImobilizado 7 and no key 7 loses both
                // CodigoDeFrota and its description.
                item.CodigoDeFrota = ItensDeImobilizado.ContainsKey(item.IdItemDeImobilizado) ? ItensDeImobilizado[item.IdItemDeImobilizado].CodigoDeFrota : null;
                item.DescricaoDoItemDeImobilizado = ItensDeImobilizado.ContainsKey(item.IdItemDeImobilizado) ? ItensDeImobilizado[item.IdItemDeImobilizado].Descricao : null;
                item.NomeDaCategoriaDeImobilizado = CategoriasDeImobilizado.ContainsKey(item.IdCategoriaDeImobilizado) ? CategoriasDeImobilizado[item.IdCategoriaDeImobilizado].Nome : null;
                item.DescricaoDoTipoDeManutencao = TiposDeManutencoes.ContainsKey(item.IdTipoDeManutencao) ? TiposDeManutencoes[item.IdTipoDeManutencao].Descricao : null;
                // This field separates two cases that the others do not: no business-unit id gives
                // null, while an id with no matching entry gives an empty string. An item without
                // an id never has an entry, because normalizaUnidadesDeNegocio skips such items.
                item.NomeDaUnidadeDeNegocio = !item.IdUnidadeDeNegocio.HasValue ? null : UnidadesDeNegocios.ContainsKey(item.IdUnidadeDeNegocio.Value) ? UnidadesDeNegocios[item.IdUnidadeDeNegocio.Value].Nome : string.Empty;
            }
        }

        /// <summary>
        /// Groups on the id together with its two strings, so items that agree on all three
        /// collapse into one entry. Two items with the same IdItemDeImobilizado but a different
        /// CodigoDeFrota or description form two groups with the same Id, and ToDictionary then
        /// throws ArgumentException. Items (5, "A", "X") twice give one entry keyed 5, but adding
        /// (5, "B", "X") makes the call throw.
        /// </summary>
        private void normalizaItensDeImobilizado()
        {
            IEnumerable<ItemDeImobilizado> itensDeMovimentacao =
                from item in Itens
                group item by new { item.IdItemDeImobilizado, item.CodigoDeFrota, item.DescricaoDoItemDeImobilizado } into grupo
                select new ItemDeImobilizado { Id = grupo.Key.IdItemDeImobilizado, CodigoDeFrota = grupo.Key.CodigoDeFrota, Descricao = grupo.Key.DescricaoDoItemDeImobilizado };

            ItensDeImobilizado = itensDeMovimentacao.ToDictionary(c => c.Id);
        }

        private void normalizaCategoriasDeImobilizado()
        {
            // Same rule as for asset items: every occurrence of an IdCategoriaDeImobilizado must
            // carry the same name, compared ordinally by the anonymous key, or ToDictionary throws
            // on the duplicate id.
            IEnumerable<CategoriaDeImobilizado> categoriasDeImobilizado =
                from item in Itens
                group item by new { item.IdCategoriaDeImobilizado, item.NomeDaCategoriaDeImobilizado } into grupo
                select new CategoriaDeImobilizado { Id = grupo.Key.IdCategoriaDeImobilizado, Nome = grupo.Key.NomeDaCategoriaDeImobilizado };

            CategoriasDeImobilizado = categoriasDeImobilizado.ToDictionary(c => c.Id);
        }

        private void normalizaTiposDeManutencao()
        {
            // Each IdTipoDeManutencao must appear with a single description across all items, or
            // the duplicate id makes ToDictionary throw.
            IEnumerable<TipoDeManutencao> tiposDeManutencoes =
                from item in Itens
                group item by new { item.IdTipoDeManutencao, item.DescricaoDoTipoDeManutencao } into grupo
                select new TipoDeManutencao { Id = grupo.Key.IdTipoDeManutencao, Descricao = grupo.Key.DescricaoDoTipoDeManutencao };

            TiposDeManutencoes = tiposDeManutencoes.ToDictionary(c => c.Id);
        }

        private void normalizaUnidadesDeNegocio()
        {
            IEnumerable<UnidadeDeNegocio> unidadesDeNegocios =
                from item in Itens
                where item.IdUnidadeDeNegocio.HasValue
                group item by new { IdUnidadeDeNegocio = item.IdUnidadeDeNegocio.Value, item.NomeDaUnidadeDeNegocio } into grupo
                select new UnidadeDeNegocio { Id = grupo.Key.IdUnidadeDeNegocio, Nome = grupo.Key.NomeDaUnidadeDeNegocio };

            UnidadesDeNegocios = unidadesDeNegocios.ToDictionary(c => c.Id);
        }

        #endregion

        #region Contratos

        /// <summary>
        /// Serialized members use short single-letter names. EmitDefaultValue = false leaves out
        /// members at their default, so Id 0, IsAtiva false, a null TimeStamp or a null nullable
        /// field are absent from the output and read back as those same defaults.
        /// </summary>
        [DataContract(Name = "DC247", Namespace = "")]
        public class Item : DTOBase
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;

            /// <summary>
            /// Compared by reference in its setter, so a new array with identical bytes still
            /// counts as a change and raises the event.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] timeStamp;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItemDeImobilizado;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idCategoriaDeImobilizado;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idTipoDeManutencao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string tipoDeCiclo;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int ciclo;

            /// <summary>
            /// This field and the two after it are nullable, so an unset value stays distinct from
            /// zero or from a real date.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? horasPrimeiraOcorrencia;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? kmPrimeiraOcorrencia;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime? dataPrimeiraOcorrencia;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool isAtiva;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idUnidadeDeNegocio;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? ultimaLeituraDeHorimetroOdometro;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string descricaoDoItemDeImobilizado;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string codigoDeFrota;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaCategoriaDeImobilizado;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string descricaoDoTipoDeManutencao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaUnidadeDeNegocio;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get { return id; }
                set
                {
                    if (id == value)
                        return;

                    id = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp
            {
                get { return timeStamp; }
                set
                {
                    if (Equals(timeStamp, value))
                        return;

                    timeStamp = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(TimeStamp)));
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdItemDeImobilizado
            {
                get { return idItemDeImobilizado; }
                set
                {
                    if (idItemDeImobilizado == value)
                        return;

                    idItemDeImobilizado = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdItemDeImobilizado)));
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdCategoriaDeImobilizado
            {
                get { return idCategoriaDeImobilizado; }
                set
                {
                    if (idCategoriaDeImobilizado == value)
                        return;

                    idCategoriaDeImobilizado = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCategoriaDeImobilizado)));
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdTipoDeManutencao
            {
                get { return idTipoDeManutencao; }
                set
                {
                    if (idTipoDeManutencao == value)
                        return;

                    idTipoDeManutencao = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdTipoDeManutencao)));
                }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string TipoDeCiclo
            {
                get { return tipoDeCiclo; }
                set
                {
                    // Ordinal comparison: values that differ only in case count as a change. Two
                    // nulls count as equal.
                    if (string.Equals(tipoDeCiclo, value, StringComparison.Ordinal))
                        return;

                    tipoDeCiclo = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipoDeCiclo)));
                }
            }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int Ciclo
            {
                get { return ciclo; }
                set
                {
                    if (ciclo == value)
                        return;

                    ciclo = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ciclo)));
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int? HorasPrimeiraOcorrencia
            {
                get { return horasPrimeiraOcorrencia; }
                set
                {
                    // Equals boxes both nullables and compares by value, so two nulls or two equal
                    // numbers count as unchanged and raise nothing.
                    if (Equals(horasPrimeiraOcorrencia, value))
                        return;

                    horasPrimeiraOcorrencia = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HorasPrimeiraOcorrencia)));
                }
            }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int? KmPrimeiraOcorrencia
            {
                get { return kmPrimeiraOcorrencia; }
                set
                {
                    if (Equals(kmPrimeiraOcorrencia, value))
                        return;

                    kmPrimeiraOcorrencia = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(KmPrimeiraOcorrencia)));
                }
            }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public DateTime? DataPrimeiraOcorrencia
            {
                get { return dataPrimeiraOcorrencia; }
                set
                {
                    if (Equals(dataPrimeiraOcorrencia, value))
                        return;

                    dataPrimeiraOcorrencia = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataPrimeiraOcorrencia)));
                }
            }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public bool IsAtiva
            {
                get { return isAtiva; }
                set
                {
                    if (isAtiva == value)
                        return;

                    isAtiva = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsAtiva)));
                }
            }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int? IdUnidadeDeNegocio
            {
                get { return idUnidadeDeNegocio; }
                set
                {
                    if (Equals(idUnidadeDeNegocio, value))
                        return;

                    idUnidadeDeNegocio = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdUnidadeDeNegocio)));
                }
            }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal? UltimaLeituraDeHorimetroOdometro
            {
                get { return ultimaLeituraDeHorimetroOdometro; }
                set
                {
                    if (Equals(ultimaLeituraDeHorimetroOdometro, value))
                        return;

                    ultimaLeituraDeHorimetroOdometro = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(UltimaLeituraDeHorimetroOdometro)));
                }
            }

            /// <summary>
            /// This string and the four below are outside the data contract. The normaliza methods
            /// read them to build the lookups, and Denormaliza writes them back from those lookups.
            /// </summary>
            [IgnoreDataMember]
            public string DescricaoDoItemDeImobilizado
            {
                get { return descricaoDoItemDeImobilizado; }
                set
                {
                    if (string.Equals(descricaoDoItemDeImobilizado, value, StringComparison.Ordinal))
                        return;

                    descricaoDoItemDeImobilizado = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DescricaoDoItemDeImobilizado)));
                }
            }

            [IgnoreDataMember]
            public string CodigoDeFrota
            {
                get { return codigoDeFrota; }
                set
                {
                    if (string.Equals(codigoDeFrota, value, StringComparison.Ordinal))
                        return;

                    codigoDeFrota = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(CodigoDeFrota)));
                }
            }

            [IgnoreDataMember]
            public string NomeDaCategoriaDeImobilizado
            {
                get { return nomeDaCategoriaDeImobilizado; }
                set
                {
                    if (string.Equals(nomeDaCategoriaDeImobilizado, value, StringComparison.Ordinal))
                        return;

                    nomeDaCategoriaDeImobilizado = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaCategoriaDeImobilizado)));
                }
            }

            [IgnoreDataMember]
            public string DescricaoDoTipoDeManutencao
            {
                get { return descricaoDoTipoDeManutencao; }
                set
                {
                    if (string.Equals(descricaoDoTipoDeManutencao, value, StringComparison.Ordinal))
                        return;

                    descricaoDoTipoDeManutencao = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DescricaoDoTipoDeManutencao)));
                }
            }

            [IgnoreDataMember]
            public string NomeDaUnidadeDeNegocio
            {
                get { return nomeDaUnidadeDeNegocio; }
                set
                {
                    if (string.Equals(nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal))
                        return;

                    nomeDaUnidadeDeNegocio = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaUnidadeDeNegocio)));
                }
            }
        }

        #endregion

        #region Outros

        /// <summary>
        /// Lookup entry built by normalizaItensDeImobilizado, one per distinct id. Denormaliza
        /// copies CodigoDeFrota and Descricao from it back onto each matching Item.
        /// </summary>
        public class ItemDeImobilizado
        {
            public int Id { get; set; }
            public string CodigoDeFrota { get; set; }
            public string Descricao { get; set; }
        }

        /// <summary>
        /// Lookup entry keyed by IdCategoriaDeImobilizado. Its Nome is copied back to
        /// NomeDaCategoriaDeImobilizado.
        /// </summary>
        public class CategoriaDeImobilizado
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        /// <summary>
        /// Lookup entry keyed by IdTipoDeManutencao. Its Descricao is copied back to
        /// DescricaoDoTipoDeManutencao.
        /// </summary>
        public class TipoDeManutencao
        {
            public int Id { get; set; }
            public string Descricao { get; set; }
        }

        /// <summary>
        /// Lookup entry built only from items that have an IdUnidadeDeNegocio. Its Nome is copied
        /// back to NomeDaUnidadeDeNegocio.
        /// </summary>
        public class UnidadeDeNegocio
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        #endregion
    }
}
