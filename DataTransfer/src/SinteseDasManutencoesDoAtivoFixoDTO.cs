/*
 * Carries a summary of fixed-asset maintenance as a flat list of items. Each item's category,
 * agricultural-year, business-unit and farm names are left out of the item's data contract.
 * Normaliza collects those names from the items into four dictionaries keyed by id, one entry per
 * distinct id, and Denormaliza walks the items and copies the names back. Normaliza therefore
 * needs the item names filled in. Denormaliza needs the dictionaries filled and every id it looks
 * up present in them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class SinteseDasManutencoesDoAtivoFixoDTO : DTOBase
    {
        /// <summary>
        /// Filled by Normaliza from Itens and read by Denormaliza through IdCategoria. Each value
        /// carries its key again as Id, together with the name.
        /// </summary>
        public Dictionary<int, Categoria> Categorias;

        /// <summary>
        /// Holds only ids above zero, because normalizaAnosAgricolas skips items whose
        /// IdAnoAgricola is zero or negative.
        /// </summary>
        public Dictionary<int, AnoAgricola> AnosAgricolas;

        /// <summary>
        /// Holds only non-null ids above zero.
        /// </summary>
        public Dictionary<int, UnidadeDeNegocio> UnidadesDeNegocios;

        /// <summary>
        /// Holds every non-null IdFazenda, including zero or negative ones, because
        /// normalizaFazendas filters on null only.
        /// </summary>
        public Dictionary<int, Fazenda> Fazendas;

        private List<Item> itens;

        public List<Item> Itens
        {
            get { return itens; }
            set
            {
                // object.Equals compares these lists by reference. The same instance, or null over
                // null, leaves the field as is, and any other list replaces it.
                if (Equals(itens, value)) return;
                itens = value;
            }
        }

        [DataContract(Name = "DC240", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// With EmitDefaultValue false, a member holding its default (null or 0) is left out of
            /// the serialized item. A missing member reads back as that default, so IdCategoria 0
            /// and an absent IdCategoria look the same.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int? IdItemDeImobilizado { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdCategoria { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Descricao { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string CodigoDeFrota { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int? AnoDeFabricacao { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int IdAnoAgricola { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int? IdUnidadeDeNegocio { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int? IdFazenda { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal? ValorLiquido { get; set; }

            /// <summary>
            /// IgnoreDataMember keeps the four name properties out of the item contract. Their
            /// values are carried instead by the outer dictionaries, built by Normaliza and read by
            /// Denormaliza, once per id rather than once per item.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaCategoria { get; set; }

            [IgnoreDataMember]
            public string NomeDoAnoAgricola { get; set; }

            [IgnoreDataMember]
            public string NomeDaUnidadeDeNegocio { get; set; }

            [IgnoreDataMember]
            public string NomeDaFazenda { get; set; }
 
        }

        /// <summary>
        /// Id and name pair stored as a value in Categorias. The three nested pairs below have the
        /// same shape.
        /// </summary>
        [DataContract(Name = "DC240a", Namespace = "")]
        public class Categoria
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC240b", Namespace = "")]
        public class AnoAgricola
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC240c", Namespace = "")]
        public class UnidadeDeNegocio
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC240d", Namespace = "")]
        public class Fazenda
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Rebuilds all four dictionaries from the current Itens and replaces any earlier ones.
        /// With Itens null, the LINQ calls throw ArgumentNullException.
        /// </summary>
        public void Normaliza()
        {
            normalizaCategorias();
            normalizaAnosAgricolas();
            normalizaUnidadesDeNegocios();
            normalizaFazendas();
        }

        public void Denormaliza()
        {
            // Overwrites the four names on every item on each call. A null Itens makes the foreach
            // throw NullReferenceException.
            foreach (Item item in Itens)
            {
                // The indexer throws KeyNotFoundException for an id that is not a key, so such an
                // id fails here instead of getting a null name. The ?. only covers a null value
                // stored under a key.
                item.NomeDaCategoria = Categorias[item.IdCategoria]?.Nome;
                item.NomeDoAnoAgricola = AnosAgricolas[item.IdAnoAgricola]?.Nome;
                // A null optional id yields a null name without any lookup. A non-null id must be
                // a key.
                item.NomeDaUnidadeDeNegocio = item.IdUnidadeDeNegocio == null ? null : UnidadesDeNegocios[item.IdUnidadeDeNegocio.Value]?.Nome;
                item.NomeDaFazenda = item.IdFazenda == null ? null : Fazendas[item.IdFazenda.Value]?.Nome;
            }
        }


        private void normalizaCategorias()
        {
            // Grouping by the id and name pair gives one entry per distinct pair. Example: items
            // (3, "A"), (3, "A") and (5, "B") give keys 3 and 5. Items (3, "A") and (3, "C") give
            // two groups with key 3, and ToDictionary throws ArgumentException. Every item is
            // included, whatever its IdCategoria.
            var categorias = Itens.GroupBy(item => new { Id = item.IdCategoria, item.NomeDaCategoria })
                                   .Select(grupo => new Categoria
                                   {
                                       Id = grupo.Key.Id,
                                       Nome = grupo.Key.NomeDaCategoria
                                   });
            Categorias = categorias.ToDictionary(c => c.Id);
        }

        private void normalizaAnosAgricolas()
        {
            // Items with IdAnoAgricola of zero or below are skipped and add no key. The
            // one-name-per-id rule still applies.
            var anosAgricolas = Itens.Where(item => item.IdAnoAgricola > 0)
                                     .GroupBy(item => new { Id = item.IdAnoAgricola, item.NomeDoAnoAgricola })
                                     .Select(grupo => new AnoAgricola
                                     {
                                         Id = grupo.Key.Id,
                                         Nome = grupo.Key.NomeDoAnoAgricola
                                     });
            AnosAgricolas = anosAgricolas.ToDictionary(c => c.Id);
        }

        private void normalizaUnidadesDeNegocios()
        {
            // Only ids that are non-null and above zero become keys, so Id.Value below never meets
            // a null.
            var unidadesDeNegocios = Itens.Where(item => item.IdUnidadeDeNegocio != null && item.IdUnidadeDeNegocio > 0)
                                          .GroupBy(item => new { Id = item.IdUnidadeDeNegocio, item.NomeDaUnidadeDeNegocio })
                                          .Select(grupo => new UnidadeDeNegocio
                                          {
                                              Id = grupo.Key.Id.Value,
                                              Nome = grupo.Key.NomeDaUnidadeDeNegocio
                                          });
            UnidadesDeNegocios = unidadesDeNegocios.ToDictionary(c => c.Id);
        }

        private void normalizaFazendas()
        {
            // Unlike the two filters above, this one drops only null ids, so a zero or negative
            // IdFazenda still becomes a key.
            var fazendas = Itens.Where(item => item.IdFazenda != null)
                                .GroupBy(item => new { Id = item.IdFazenda.Value, item.NomeDaFazenda })
                                .Select(grupo => new Fazenda
                                {
                                    Id = grupo.Key.Id,
                                    Nome = grupo.Key.NomeDaFazenda
                                });
            Fazendas = fazendas.ToDictionary(c => c.Id);
        }
    }
}
