/*
 * Carries a list of input-application records and can shrink it for transfer by moving repeated
 * names into shared lookup tables. Normaliza scans Itens and fills eight dictionaries. Six are
 * keyed by id; Origens and SituacoesDeLavouras are keyed by string hash code, and those hashes are
 * written back into each item. The name fields are left out of the Item data contract, so per item
 * mostly ids and hashes travel, and Denormaliza later copies names back from the dictionaries.
 * Denormaliza therefore needs dictionaries built by Normaliza over the same items, with every
 * referenced key present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {

    public class AplicacoesDeInsumosDTO {

        /// <summary>
        /// One application record. The short member names A to T keep the payload small.
        /// EmitDefaultValue = false omits members at their default, so a zero Dose or a null
        /// IdVariedade is not written and reads back as 0 or null.
        /// </summary>
        [DataContract(Name = "DC187", Namespace = "")]
        public class Item {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public string Origem { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int? IdOrigem { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdLavoura { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime Data { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal AreaDeAplicacao { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal Dose { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal Quantidade { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal Valor { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int IdCultura { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int? IdVariedade { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int IdFazenda { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int IdTalhao { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public int IdGrupoDeEstoque { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal AreaDaLavoura { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal Preco { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public decimal CustoUnitario { get; set; }
            /// <summary>
            /// Set by normalizaOrigens from Origem.GetHashCode() and used as the key into Origens;
            /// Denormaliza overwrites Origem with the description found under this hash.
            /// </summary>
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public int HashOrigem { get; set; }
            /// <summary>
            /// Set by normalizaSituacoesDeLavouras; SituacaoDaLavoura itself is excluded from the
            /// contract, so this hash is the only per-item link to its description.
            /// </summary>
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public int HashSituacaoDaLavoura { get; set; }
            [DataMember(Name = "T", EmitDefaultValue = false)]
            public int? QuantidadeDeAgua { get; set; }

            /// <summary>
            /// The name fields below are not part of the contract: they are the input Normaliza
            /// groups on, and Denormaliza restores them from the dictionaries.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDoItemDeEstoque { get; set; }
            [IgnoreDataMember]
            public string NomeDoGrupoDeEstoque { get; set; }
            [IgnoreDataMember]
            public string NomeDaCultura { get; set; }
            [IgnoreDataMember]
            public string NomeDaVariedade { get; set; }
            [IgnoreDataMember]
            public string NomeDaFazenda { get; set; }
            [IgnoreDataMember]
            public string CodigoDoTalhao { get; set; }
            [IgnoreDataMember]
            public string NomeDoTalhao { get; set; }
            [IgnoreDataMember]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }
            [IgnoreDataMember]
            public string SituacaoDaLavoura { get; set; }
        }

        public List<Item> Itens { get; set; }

        /// <summary>
        /// Lookup tables built by Normaliza; each maps an id, or a string hash for Origens and
        /// SituacoesDeLavouras, to the names shared by the items that reference it.
        /// </summary>
        public Dictionary<int, OrigemClass> Origens;
        public Dictionary<int, ItemDeEstoque> ItensDeEstoque;
        public Dictionary<int, GrupoDeEstoque> GruposDeEstoque;
        public Dictionary<int, Cultura> Culturas;
        public Dictionary<int, Variedade> Variedades;
        public Dictionary<int, Fazenda> Fazendas;
        public Dictionary<int, Talhao> Talhoes;
        public Dictionary<int, SituacaoDeLavoura> SituacoesDeLavouras;

        /// <summary>
        /// Rebuilds every dictionary from Itens. Itens must be non-null, and Origem and
        /// SituacaoDaLavoura must be non-null in every item, because their GetHashCode calls would
        /// otherwise throw. An empty list yields empty dictionaries.
        /// </summary>
        public void Normaliza()
        {
            this.normalizaOrigens();
            this.normalizaItensDeEstoque();
            this.normalizaGruposDeEstoque();
            this.normalizaCulturas();
            this.normalizaVariedades();
            this.normalizaFazendas();
            this.normalizaTalhoes();
            this.normalizaSituacoesDeLavouras();
        }

        /// <summary>
        /// Reverse of Normaliza: for each item it looks up its ids and hashes and copies the names
        /// back. Any id or hash missing from its dictionary throws KeyNotFoundException; a null
        /// IdVariedade gives a null NomeDaVariedade without a lookup.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in this.Itens)
            {
                item.Origem = this.Origens[item.HashOrigem].Descricao;
                item.SituacaoDaLavoura = this.SituacoesDeLavouras[item.HashSituacaoDaLavoura].Descricao;
                item.NomeDaCultura = this.Culturas[item.IdCultura].Nome;
                item.NomeDaFazenda = this.Fazendas[item.IdFazenda].Nome;
                item.NomeDaVariedade = item.IdVariedade.HasValue ? this.Variedades[item.IdVariedade.Value].Nome : null;
                item.NomeDoItemDeEstoque = this.ItensDeEstoque[item.IdItemDeEstoque].Nome;
                item.AbreviaturaDaUnidadeDeMedida = this.ItensDeEstoque[item.IdItemDeEstoque].AbreviaturaDaUnidadeDeMedida;
                item.NomeDoGrupoDeEstoque = this.GruposDeEstoque[item.IdGrupoDeEstoque].Nome;
                item.CodigoDoTalhao = this.Talhoes[item.IdTalhao].Codigo;
                item.NomeDoTalhao = this.Talhoes[item.IdTalhao].Nome;
            }
        }

        private void normalizaOrigens()
        {
            foreach (var item in this.Itens)
            {
                // The hash is stored on the item, so the same value serves as dictionary key here
                // and as lookup key in Denormaliza without being recomputed.
                item.HashOrigem = item.Origem.GetHashCode();
            }
            // Grouping uses hash and text together: with Origem values "X", "X", "Y", two groups
            // and so two entries result. Two different texts sharing one hash would form two
            // groups with the same key, which ToDictionary rejects with ArgumentException.
            var itens = this.Itens.GroupBy(
                item => new { item.HashOrigem, item.Origem }
            )
            .Select(
                grupo => new OrigemClass { Hash = grupo.Key.HashOrigem, Descricao = grupo.Key.Origem }
            );
            this.Origens = itens.ToDictionary(c => c.Hash);
        }

        private void normalizaItensDeEstoque()
        {
            // Groups on id plus both names. One IdItemDeEstoque seen with two different names or
            // unit abbreviations gives two groups with one Id, and ToDictionary throws
            // ArgumentException; the other id-keyed tables follow the same rule.
            var itens = this.Itens.GroupBy(
                item => new { item.IdItemDeEstoque, item.NomeDoItemDeEstoque, item.AbreviaturaDaUnidadeDeMedida }
            )
            .Select(
                grupo => new ItemDeEstoque { Id = grupo.Key.IdItemDeEstoque, Nome = grupo.Key.NomeDoItemDeEstoque, AbreviaturaDaUnidadeDeMedida = grupo.Key.AbreviaturaDaUnidadeDeMedida }
            );
            this.ItensDeEstoque = itens.ToDictionary(c => c.Id);
        }

        private void normalizaGruposDeEstoque()
        {
            var itens = this.Itens.GroupBy(
                item => new { item.IdGrupoDeEstoque, item.NomeDoGrupoDeEstoque }
            )
            .Select(
                grupo => new GrupoDeEstoque { Id = grupo.Key.IdGrupoDeEstoque, Nome = grupo.Key.NomeDoGrupoDeEstoque }
            );
            this.GruposDeEstoque = itens.ToDictionary(c => c.Id);
        }

        private void normalizaCulturas()
        {
            var itens = this.Itens.GroupBy(
                item => new { item.IdCultura, item.NomeDaCultura }
            )
            .Select(
                grupo => new Cultura { Id = grupo.Key.IdCultura, Nome = grupo.Key.NomeDaCultura }
            );
            this.Culturas = itens.ToDictionary(c => c.Id);
        }

        private void normalizaVariedades()
        {
            // Items without a variety are skipped, so Variedades holds only real ids; Denormaliza
            // never looks those items up.
            var itens = this.Itens
            .Where(item => item.IdVariedade.HasValue)
            .GroupBy(
                item => new { IdVariedade = item.IdVariedade.Value, item.NomeDaVariedade }
            )
            .Select(
                grupo => new Variedade { Id = grupo.Key.IdVariedade, Nome = grupo.Key.NomeDaVariedade }
            );
            this.Variedades = itens.ToDictionary(c => c.Id);
        }

        private void normalizaFazendas()
        {
            var itens = this.Itens.GroupBy(
                item => new { item.IdFazenda, item.NomeDaFazenda }
            )
            .Select(
                grupo => new Fazenda { Id = grupo.Key.IdFazenda, Nome = grupo.Key.NomeDaFazenda }
            );
            this.Fazendas = itens.ToDictionary(c => c.Id);
        }

        private void normalizaTalhoes()
        {
            var itens = this.Itens.GroupBy(
                item => new { item.IdTalhao, item.CodigoDoTalhao, item.NomeDoTalhao }
            )
            .Select(
                grupo => new Talhao { Id = grupo.Key.IdTalhao, Codigo = grupo.Key.CodigoDoTalhao, Nome = grupo.Key.NomeDoTalhao }
            );
            this.Talhoes = itens.ToDictionary(c => c.Id);
        }

        private void normalizaSituacoesDeLavouras()
        {
            foreach (var item in this.Itens)
            {
                // Same hash scheme as normalizaOrigens, including its grouping and collision
                // behavior.
                item.HashSituacaoDaLavoura = item.SituacaoDaLavoura.GetHashCode();
            }
            var itens = this.Itens.GroupBy(
                item => new { item.HashSituacaoDaLavoura, item.SituacaoDaLavoura }
            )
            .Select(
                grupo => new SituacaoDeLavoura { Hash = grupo.Key.HashSituacaoDaLavoura, Descricao = grupo.Key.SituacaoDaLavoura }
            );
            this.SituacoesDeLavouras = itens.ToDictionary(c => c.Hash);
        }

        #region Classes auxiliares

        /// <summary>
        /// Entry of Origens: a description keyed by its string hash.
        /// </summary>
        public class OrigemClass
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Hash { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Descricao { get; set; }
        }

        [DataContract(Name = "DC187a", Namespace = "")]
        public class ItemDeEstoque
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }
        }

        [DataContract(Name = "DC187b", Namespace = "")]
        public class GrupoDeEstoque
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC187c", Namespace = "")]
        public class Cultura
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC187d", Namespace = "")]
        public class Variedade
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC187e", Namespace = "")]
        public class Fazenda
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Plot entry. Both code and name are kept because Denormaliza restores CodigoDoTalhao and
        /// NomeDoTalhao from it.
        /// </summary>
        [DataContract(Name = "DC187f", Namespace = "")]
        public class Talhao
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Codigo { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC187g", Namespace = "")]
        public class SituacaoDeLavoura
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Hash { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Descricao { get; set; }
        }

        #endregion
    }
}
