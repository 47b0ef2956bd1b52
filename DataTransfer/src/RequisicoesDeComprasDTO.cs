/*
 * Moves the company, user and fixed-asset names out of each requisition row into dictionaries
 * keyed by id, and puts them back later. Normaliza builds Empresas, Usuarios and
 * ItensDeImobilizado from the rows. The names on each row are marked IgnoreDataMember, so only the
 * ids are part of a row's serialized form. Denormaliza walks the rows again and copies the names
 * back from the dictionaries. It therefore needs those dictionaries filled for every id used, as
 * Normaliza does for the same rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class RequisicoesDeComprasDTO
    {
        public List<Item> Itens { get; set; }

        public Dictionary<int, Empresa> Empresas { get; set; }

        public Dictionary<int, Usuario> Usuarios { get; set; }

        public Dictionary<int, CentroDeCusto> CentrosDeCustos { get; set; }

        public Dictionary<int, ItemDeImobilizado> ItensDeImobilizado { get; set; }

        /// <summary>
        /// Each helper reads Itens and writes its own dictionary, so their order does not matter.
        /// Itens must not be null, or the LINQ and foreach calls throw.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaUsuarios();
            normalizaItensDeImobilizado();
        }

        /// <summary>
        /// Every row's IdEmpresa and IdUsuario is read through the indexer, so an id missing from
        /// Empresas or Usuarios throws KeyNotFoundException.
        /// </summary>
        public void Denormaliza()
        {
            foreach (Item item in Itens)
            {
                item.NomeDaEmpresa = Empresas[item.IdEmpresa].Nome;
                item.NomeDoUsuario = Usuarios[item.IdUsuario].Nome;

                // Rows without linked assets are skipped. After deserialization the list can be
                // null, because a null list is not emitted (EmitDefaultValue is false).
                if (item.ItensDeImobilizadoVinculados == null)
                    continue;
                foreach (ItemDeImobilizadoVinculado link in item.ItensDeImobilizadoVinculados)
                {
                    // A link carries only the asset id in its serialized form, so its code and
                    // description are read back from the shared dictionary.
                    ItemDeImobilizado itemDeImobilizado = ItensDeImobilizado[link.IdItemDeImobilizado];
                    link.CodigoDeFrota = itemDeImobilizado.CodigoDeFrota;
                    link.Descricao = itemDeImobilizado.Descricao;
                }
            }
        }

        private void normalizaEmpresas()
        {
            // Groups on the id and name pair, so each IdEmpresa must carry a single name across
            // rows. For example, id 5 seen once as "A" and once as "B" gives two entries keyed 5,
            // and ToDictionary throws ArgumentException.
            var empresas =
                Itens.GroupBy(item => new { item.IdEmpresa, item.NomeDaEmpresa })
                    .Select(grupo => new Empresa { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeDaEmpresa })
            .ToList();

            Empresas = empresas.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Same scheme as normalizaEmpresas, applied to users; the same single-name-per-id rule
        /// holds.
        /// </summary>
        private void normalizaUsuarios()
        {
            var usuarios =
                Itens.GroupBy(item => new { item.IdUsuario, item.NomeDoUsuario })
                    .Select(grupo => new Usuario { Id = grupo.Key.IdUsuario, Nome = grupo.Key.NomeDoUsuario })
            .ToList();

            Usuarios = usuarios.ToDictionary(c => c.Id);
        }

        private void normalizaItensDeImobilizado()
        {
            // A fresh dictionary is created on each call, so entries from an earlier call are not
            // carried over.
            ItensDeImobilizado = new Dictionary<int, ItemDeImobilizado>();

            foreach (Item item in Itens)
            {
                if (item.ItensDeImobilizadoVinculados == null)
                    continue;

                // Collapses duplicate links within one row: links with equal code, description and
                // id become one, so three identical links to asset 7 leave a single link.
                var itensDeImobilizadoVinculados =
                    item.ItensDeImobilizadoVinculados.GroupBy(
                        i => new { i.CodigoDeFrota, i.Descricao, i.IdItemDeImobilizado })
                        .Select(
                            grupo =>
                                new ItemDeImobilizadoVinculado
                                {
                                    CodigoDeFrota = grupo.Key.CodigoDeFrota,
                                    Descricao = grupo.Key.Descricao,
                                    IdItemDeImobilizado = grupo.Key.IdItemDeImobilizado,
                                }
                            ).ToList();

                // The row's link list is replaced by the deduplicated list, so Normaliza changes
                // Itens as well as filling the dictionaries.
                item.ItensDeImobilizadoVinculados = itensDeImobilizadoVinculados.ToList();

                foreach (ItemDeImobilizadoVinculado link in item.ItensDeImobilizadoVinculados)
                {
                    // The first link seen for an asset id wins. A later link with the same id but
                    // a different code or description is not added. After Denormaliza, every link
                    // with that id shows the first link's values.
                    if (ItensDeImobilizado.ContainsKey(link.IdItemDeImobilizado) == true)
                        continue;

                    var itemDeImobilizado = new ItemDeImobilizado
                    {
                        CodigoDeFrota = link.CodigoDeFrota,
                        Descricao = link.Descricao,
                        Id = link.IdItemDeImobilizado,
                    };

                    ItensDeImobilizado.Add(itemDeImobilizado.Id, itemDeImobilizado);
                }
            }
        }

        /// <summary>
        /// The contract and member Name values set the serialized element names, so changing one
        /// changes the format the reading side must accept.
        /// </summary>
        [DataContract(Name = "DC219", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// EmitDefaultValue = false on every member means zero, false and null values are left
            /// out of the serialized form and come back as defaults when read.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdRequisicao { get; set; }

            /// <summary>
            /// The setter passes the value through ToUtc before storing it, so the getter returns
            /// what ToUtc produced, not what was assigned.
            /// </summary>
            private DateTime data;
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime Data
            {
                get { return data; }
                set { data = value.ToUtc(); }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Titulo { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdUsuario { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string SituacaoDaRequisicao { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string SituacaoDaCompra { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string SituacaoDaEntrega { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int? NumeroDeItens { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int? NumeroDeItensComPrioridadeAlta { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int? NumeroDeArquivos { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public string NomeDoSolicitante { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public bool IsCompraEncerradaManualmente { get; set; }

            /// <summary>
            /// The nullable dates below also pass through ToUtc in their setters, in the same way
            /// as Data.
            /// </summary>
            private DateTime? dataDaUltimaEntrega;
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public DateTime? DataDaUltimaEntrega
            {
                get { return dataDaUltimaEntrega; }
                set { dataDaUltimaEntrega = value.ToUtc(); }
            }

            private DateTime? dataDaUltimaOrdem;
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public DateTime? DataDaUltimaOrdem
            {
                get { return dataDaUltimaOrdem; }
                set { dataDaUltimaOrdem = value.ToUtc(); }
            }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public List<ItemDeImobilizadoVinculado> ItensDeImobilizadoVinculados { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string NomeDoUsuarioAprovador { get; set; }

            private DateTime? dataAprovacao;
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public DateTime? DataAprovacao
            {
                get { return dataAprovacao; }
                set { dataAprovacao = value.ToUtc(); }
            }

            private DateTime? dataUltimaAlteracao;
            [DataMember(Name = "T", EmitDefaultValue = false)]
            public DateTime? DataUltimaAlteracao
            {
                get { return dataUltimaAlteracao; }
                set { dataUltimaAlteracao = value.ToUtc(); }
            }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public bool IsAlteracaoPermitidaAposAprovacao { get; set; }

            [DataMember(Name = "V", EmitDefaultValue = false)]
            public string ComentariosDoAvaliador { get; set; }

            /// <summary>
            /// These fields are left out of serialization. Denormaliza rebuilds NomeDaEmpresa and
            /// NomeDoUsuario from the dictionaries; nothing in this class sets the counts.
            /// </summary>
            [IgnoreDataMember]
            public int? NumeroDeItensNaoAprovados { get; set; }

            [IgnoreDataMember]
            public int? NumeroDeItensTotalmenteAprovados { get; set; }

            [IgnoreDataMember]
            public int? NumeroDeItensNaoRecebidos { get; set; }

            [IgnoreDataMember]
            public int? NumeroDeItensTotalmenteRecebidos { get; set; }

            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }

            [IgnoreDataMember]
            public string NomeDoUsuario { get; set; }
        }

        [DataContract(Name = "DC219a", Namespace = "")]
        public class ItemDeImobilizadoVinculado
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdItemDeImobilizado { get; set; }

            /// <summary>
            /// The code and description are left out of the link's serialized form and are restored
            /// by Denormaliza from ItensDeImobilizado.
            /// </summary>
            [IgnoreDataMember]
            public string CodigoDeFrota { get; set; }

            [IgnoreDataMember]
            public string Descricao { get; set; }

            [IgnoreDataMember]
            public int IdRequisicao { get; set; }

            /// <summary>
            /// Returns only the description when the code is null or empty, otherwise "code -
            /// description"; for example, code "F12" and description "Truck" give "F12 - Truck".
            /// </summary>
            public string CodigoEDescricao
            {
                get
                {
                    return string.IsNullOrEmpty(CodigoDeFrota)
                        ? Descricao
                        : string.Format("{0} - {1}", CodigoDeFrota, Descricao);
                }
            }
        }

        /// <summary>
        /// Value type of Empresas, keyed by Id; built from the id and name pairs found on the rows.
        /// </summary>
        [DataContract(Name = "DC219b", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC219c", Namespace = "")]
        public class Usuario
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC219d", Namespace = "")]
        public class CentroDeCusto
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Value type of ItensDeImobilizado, keyed by Id; each entry is copied from the first link
        /// seen for that id.
        /// </summary>
        [DataContract(Name = "DC219e", Namespace = "")]
        public class ItemDeImobilizado
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string CodigoDeFrota { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Descricao { get; set; }
        }
    }
}
