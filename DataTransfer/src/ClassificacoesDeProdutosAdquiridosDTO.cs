/*
 * Carries purchased-item rows along with four lookup tables keyed by id: stock items, units,
 * suppliers and tables. Normaliza builds those dictionaries from the id and name pairs on Itens.
 * Denormaliza copies the names back onto each row by id. Normaliza therefore needs rows whose
 * names are filled, and Denormaliza needs every row id to be present in each dictionary. Each
 * collection setter raises change notification only when a different instance is assigned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class ClassificacoesDeProdutosAdquiridosDTO : DTOBase
    {
        /// <summary>
        /// Held apart from Itens; neither Normaliza nor Denormaliza reads or writes it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Variavel> variaveis;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;

        /// <summary>
        /// This and the three dictionaries below are filled by Normaliza and read by Denormaliza,
        /// keyed by the matching id on each Item.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, ItemDeEstoque> itensDeEstoque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, UnidadeDeMedida> unidadesDeMedida;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Fornecedor> fornecedores;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Tabela> tabelas;

        /// <summary>
        /// Equals on a List is reference equality, so assigning the same instance is silent while a
        /// new list with identical contents still notifies. Adding to or removing from the current
        /// list never notifies.
        /// </summary>
        public List<Variavel> Variaveis { get => variaveis; set { if (Equals(variaveis, value)) return; variaveis = value; NotifyPropertyChanged(nameof(Variaveis)); } }
        public List<Item> Itens { get => itens; set { if (Equals(itens, value)) return; itens = value; NotifyPropertyChanged(nameof(Itens)); } }
        public Dictionary<int, ItemDeEstoque> ItensDeEstoque { get => itensDeEstoque; set { if (Equals(itensDeEstoque, value)) return; itensDeEstoque = value; NotifyPropertyChanged(nameof(ItensDeEstoque)); } }
        public Dictionary<int, UnidadeDeMedida> UnidadesDeMedida { get => unidadesDeMedida; set { if (Equals(unidadesDeMedida, value)) return; unidadesDeMedida = value; NotifyPropertyChanged(nameof(UnidadesDeMedida)); } }
        public Dictionary<int, Fornecedor> Fornecedores { get => fornecedores; set { if (Equals(fornecedores, value)) return; fornecedores = value; NotifyPropertyChanged(nameof(Fornecedores)); } }
        public Dictionary<int, Tabela> Tabelas { get => tabelas; set { if (Equals(tabelas, value)) return; tabelas = value; NotifyPropertyChanged(nameof(Tabelas)); } }

        /// <summary>
        /// Rebuilds all four lookups from Itens, replacing any earlier dictionaries. Itens must be
        /// non-null; an empty list yields four empty dictionaries. Each helper assigns through its
        /// property, so a fresh dictionary is set and notified every time.
        /// </summary>
        public void Normaliza()
        {
            normalizaItensDeEstoque();
            normalizaUnidadesDeMedida();
            normalizaFornecedores();
            normalizaTabelas();
        }

        /// <summary>
        /// Indexes each dictionary with the row's id, so an id missing from any table throws
        /// KeyNotFoundException, leaving earlier rows already updated. Any names already on the
        /// rows are overwritten.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.NomeDoItemDeEstoque = ItensDeEstoque[item.IdItemDeEstoque].Nome;
                item.AbreviaturaDaUnidadeDeMedida = UnidadesDeMedida[item.IdUnidadeDeMedida].Abreviatura;
                item.NomeDoFornecedor = Fornecedores[item.IdFornecedor].Nome;
                item.NomeDaTabela = Tabelas[item.IdTabela].Nome;
            }
        }

        private void normalizaItensDeEstoque()
        {
            // Grouping on the id and name pair gives one entry per distinct pair. If one id
            // appears with two names, e.g. id 7 with two different spellings, two groups share Id
            // 7 and ToDictionary throws ArgumentException. Rows with a null name still form their
            // own group.
            var itensDeEstoque = Itens.GroupBy(item => new { item.IdItemDeEstoque, item.NomeDoItemDeEstoque }).Select(grupo => new ItemDeEstoque { Id = grupo.Key.IdItemDeEstoque, Nome = grupo.Key.NomeDoItemDeEstoque });
            ItensDeEstoque = itensDeEstoque.ToDictionary(i => i.Id);
        }

        private void normalizaUnidadesDeMedida()
        {
            // Same id-and-name grouping as for stock items, so the same duplicate-id rule applies
            // here and in the supplier and table lookups.
            var unidadesDeMedidas = Itens.GroupBy(item => new { item.IdUnidadeDeMedida, item.AbreviaturaDaUnidadeDeMedida }).Select(grupo => new UnidadeDeMedida { Id = grupo.Key.IdUnidadeDeMedida, Abreviatura = grupo.Key.AbreviaturaDaUnidadeDeMedida });
            UnidadesDeMedida = unidadesDeMedidas.ToDictionary(i => i.Id);
        }

        private void normalizaFornecedores()
        {
            var fornecedores = Itens.GroupBy(item => new { item.IdFornecedor, item.NomeDoFornecedor }).Select(grupo => new Fornecedor { Id = grupo.Key.IdFornecedor, Nome = grupo.Key.NomeDoFornecedor });
            Fornecedores = fornecedores.ToDictionary(i => i.Id);
        }

        private void normalizaTabelas()
        {
            var tabelas = Itens.GroupBy(item => new { item.IdTabela, item.NomeDaTabela }).Select(grupo => new Tabela { Id = grupo.Key.IdTabela, Nome = grupo.Key.NomeDaTabela });
            Tabelas = tabelas.ToDictionary(i => i.Id);
        }

        /// <summary>
        /// Serialized under the single-letter member names rather than the property names, so
        /// renaming a property leaves the wire format alone but changing a Name breaks it. With
        /// EmitDefaultValue false, zero ids and quantities, null strings and arrays, and a default
        /// DataDeEntrada are left out and read back as defaults.
        /// </summary>
        [DataContract(Name = "DC233", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdUnidadeDeMedida { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdFornecedor { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdTabela { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NumeroDoDocumento { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public DateTime DataDeEntrada { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal[] Leituras { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal[] Descontos { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int QuantidadeBruta { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int QuantidadeLiquida { get; set; }

            /// <summary>
            /// Members marked IgnoreDataMember are not serialized, so after deserialization the
            /// name fields are null until Denormaliza fills them from the lookups.
            /// </summary>
            [IgnoreDataMember]
            public int IdClassificacao { get; set; }

            [IgnoreDataMember]
            public string NomeDoItemDeEstoque { get; set; }

            [IgnoreDataMember]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }

            [IgnoreDataMember]
            public string NomeDoFornecedor { get; set; }

            [IgnoreDataMember]
            public string NomeDaTabela { get; set; }
        }

        /// <summary>
        /// Uses A for Sequencia and B for Nome, the same two-member layout as the lookup types
        /// below.
        /// </summary>
        [DataContract(Name = "DC233a", Namespace = "")]
        public class Variavel
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Sequencia { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Each lookup type pairs an Id under A with one text field under B, matching what the
        /// normalization helpers build.
        /// </summary>
        [DataContract(Name = "DC233b", Namespace = "")]
        public class ItemDeEstoque
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC233c", Namespace = "")]
        public class UnidadeDeMedida
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Abreviatura { get; set; }
        }

        [DataContract(Name = "DC233d", Namespace = "")]
        public class Fornecedor
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC233e", Namespace = "")]
        public class Tabela
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
    }
}
