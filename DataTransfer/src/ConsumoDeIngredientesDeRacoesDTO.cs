/*
 * Holds a flat list of ration-ingredient consumption rows and converts their repeated display
 * names to and from id-keyed lookup tables. Each Item carries ids for farm, product, ingredient
 * and both units, plus matching names and abbreviations that are excluded from the data contract.
 * Normaliza groups the rows to build five dictionaries keyed by id. Denormaliza writes names back
 * into every row from those dictionaries. Denormaliza therefore needs Itens and all five
 * dictionaries set, and each id used by a row present as a key. Every property setter raises
 * PropertyChanged only when a different instance is assigned.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class ConsumoDeIngredientesDeRacoesDTO : INotifyPropertyChanged
    {
        #region Propriedades
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Granja> granjas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Produto> produtos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Ingrediente> ingredientes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, UnidadeDeProduto> unidadeDeProdutos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, UnidadeDeIngrediente> unidadeDeIngredientes;

        /// <summary>
        /// The field target puts the attribute on the event's generated delegate field, so
        /// serializers that honor NonSerialized skip the subscriber list.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public List<Item> Itens
        {
            get => itens;
            set
            {
                // The static object.Equals compares List references, so assigning the same list
                // raises no event, while a new list with identical contents does; null over null
                // also returns early.
                if (Equals(value, itens))
                    return;

                itens = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Itens)));
            }
        }
        public Dictionary<int, Granja> Granjas
        {
            get => granjas;
            set
            {
                if (Equals(value, granjas))
                    return;
                granjas = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Granjas)));
            }
        }
        public Dictionary<int, Produto> Produtos
        {
            get => produtos;
            set
            {
                if (Equals(value, produtos))
                    return;
                produtos = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Produtos)));
            }
        }
        public Dictionary<int, Ingrediente> Ingredientes
        {
            get => ingredientes;
            set
            {
                if (Equals(value, ingredientes))
                    return;
                ingredientes = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ingredientes)));
            }
        }
        public Dictionary<int, UnidadeDeProduto> UnidadesDeProdutos
        {
            get => unidadeDeProdutos;
            set
            {
                if (Equals(value, unidadeDeProdutos))
                    return;
                unidadeDeProdutos = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UnidadesDeProdutos)));
            }
        }
        public Dictionary<int, UnidadeDeIngrediente> UnidadesDeIngredientes
        {
            get => unidadeDeIngredientes;
            set
            {
                if (Equals(value, unidadeDeIngredientes))
                    return;
                unidadeDeIngredientes = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UnidadesDeIngredientes)));
            }
        }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// The five steps each read Itens independently, so their order does not matter. Each step
        /// replaces its dictionary with a new instance, so every call raises five PropertyChanged
        /// events. An empty Itens yields five empty dictionaries; a null Itens throws from GroupBy.
        /// </summary>
        public void Normaliza()
        {
            normalizaGranjas();
            normalizaProdutos();
            normalizaIngredientes();
            normalizaUnidadeDeProdutos();
            normalizaUnidadeDeIngredientes();
        }
        /// <summary>
        /// Overwrites the name and abbreviation fields of every row from the lookup tables. A row
        /// whose id is missing from a table throws KeyNotFoundException, and a null list or table
        /// throws NullReferenceException. Rows are filled in list order, so rows before the failing
        /// one stay updated.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.NomeDaGranja = Granjas[item.IdGranja].Nome;
                item.NomeDoProduto = Produtos[item.IdProduto].Nome;
                item.NomeDoIngrediente = Ingredientes[item.IdIngrediente].Nome;
                item.AbreviaturaDaUnidadeDoProduto = UnidadesDeProdutos[item.IdUnidadeDoProduto].Abreviatura;
                item.AbreviaturaDaUnidadeDoIngrediente = UnidadesDeIngredientes[item.IdUnidadeDoIngrediente].Abreviatura;
            }
        }
        #endregion

        #region Métodos Protegidos
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler.Invoke(this, eventArgs);
        }
        #endregion

        #region Métodos Privados
        private void normalizaGranjas()
        {
            // The anonymous-type key compares both id and name by value, so one id with two
            // spellings forms two groups. For example, rows (1, "Norte") and (1, null) give two
            // Granja objects with Id 1.
            var granjas = Itens
                .GroupBy(item => new { item.IdGranja, item.NomeDaGranja })
                .Select(grupo => new Granja
                {
                    Id = grupo.Key.IdGranja,
                    Nome = grupo.Key.NomeDaGranja,
                });
            // ToDictionary runs the deferred grouping and throws ArgumentException on a repeated
            // Id. In the two-spelling case above, both groups map to key 1, so the whole call
            // fails before Granjas changes.
            Granjas = granjas.ToDictionary(g => g.Id);
        }
        private void normalizaProdutos()
        {
            // Same grouping rule as for farms: one product id must always arrive with the same
            // name, or the ToDictionary below throws.
            var produtos = Itens
                .GroupBy(item => new { item.IdProduto, item.NomeDoProduto })
                .Select(grupo => new Produto
                {
                    Id = grupo.Key.IdProduto,
                    Nome = grupo.Key.NomeDoProduto
                });
            Produtos = produtos.ToDictionary(g => g.Id);
        }
        private void normalizaIngredientes()
        {
            var ingredientes = Itens
                .GroupBy(item => new { item.IdIngrediente, item.NomeDoIngrediente })
                .Select(grupo => new Ingrediente
                {
                    Id = grupo.Key.IdIngrediente,
                    Nome = grupo.Key.NomeDoIngrediente
                });
            Ingredientes = ingredientes.ToDictionary(g => g.Id);
        }
        private void normalizaUnidadeDeProdutos()
        {
            // Units are keyed by id plus abbreviation, so rows disagreeing on the abbreviation for
            // an id make the dictionary build throw.
            var unidades = Itens
                .GroupBy(item => new { item.IdUnidadeDoProduto, item.AbreviaturaDaUnidadeDoProduto })
                .Select(grupo => new UnidadeDeProduto
                {
                    Id = grupo.Key.IdUnidadeDoProduto,
                    Abreviatura = grupo.Key.AbreviaturaDaUnidadeDoProduto
                });
            UnidadesDeProdutos = unidades.ToDictionary(g => g.Id);
        }
        private void normalizaUnidadeDeIngredientes()
        {
            // Follows the same rule for ingredient units; this is the last table Normaliza builds.
            var unidades = Itens
                .GroupBy(item => new { item.IdUnidadeDoIngrediente, item.AbreviaturaDaUnidadeDoIngrediente })
                .Select(grupo => new UnidadeDeIngrediente
                {
                    Id = grupo.Key.IdUnidadeDoIngrediente,
                    Abreviatura = grupo.Key.AbreviaturaDaUnidadeDoIngrediente
                });
            UnidadesDeIngredientes = unidades.ToDictionary(g => g.Id);
        }
        #endregion

        #region Classes Internas
        /// <summary>
        /// Short contract and member names keep the serialized form small. EmitDefaultValue false
        /// omits zero ints, default DateTime values and a null DataAtualizacao, and a reader gets
        /// those defaults back for absent members.
        /// </summary>
        [DataContract(Name = "DC022", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// Backing fields exist so the date setters can convert their input before storing it.
            /// </summary>
            private DateTime dataDeProducao;
            private DateTime? dataAtualizacao;
            private DateTime dataDeEmissaoDoPedido;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public DateTime DataDeProducao
            {
                get { return this.dataDeProducao; }
                // The setter stores the result of the ToUtc extension rather than the raw
                // argument, so a value read back may differ from the one assigned.
                set { this.dataDeProducao = value.ToUtc(); }
            }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime? DataAtualizacao
            {
                get { return this.dataAtualizacao; }
                // The nullable overload of ToUtc is applied here, so a null assignment goes
                // through that conversion too.
                set { this.dataAtualizacao = value.ToUtc(); }
            }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int NumeroDaBatelada { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdProduto { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdUnidadeDoProduto { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int NumeroDoPedido { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public DateTime DataDeEmissaoDoPedido
            {
                get { return this.dataDeEmissaoDoPedido; }
                // Converted the same way as the production date, so comparisons between the two
                // dates use the same stored form.
                set { this.dataDeEmissaoDoPedido = value.ToUtc(); }
            }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int IdGranja { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int IdIngrediente { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int IdUnidadeDoIngrediente { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int QuantidadeProduzida { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int QuantidadeDestinada { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int QuantidadePedida { get; set; }
            /// <summary>
            /// This is the only fractional quantity; a consumed amount of exactly zero is omitted
            /// on the wire and reads back as 0.
            /// </summary>
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal QuantidadeDeIngredienteUtilizada { get; set; }
            /// <summary>
            /// The name fields are not data members. Normaliza reads them to build the lookup
            /// tables, and Denormaliza refills them from those tables after the rows are received
            /// without them.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaGranja { get; set; }
            [IgnoreDataMember]
            public string NomeDoProduto { get; set; }
            [IgnoreDataMember]
            public string NomeDoIngrediente { get; set; }
            [IgnoreDataMember]
            public string AbreviaturaDaUnidadeDoProduto { get; set; }
            [IgnoreDataMember]
            public string AbreviaturaDaUnidadeDoIngrediente { get; set; }
        }
        /// <summary>
        /// All five lookup types reuse member names A and B. Their distinct contract names keep
        /// them apart in serialized output.
        /// </summary>
        [DataContract(Name = "DC022a", Namespace = "")]
        public class Granja
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
        [DataContract(Name = "DC022b", Namespace = "")]
        public class Produto
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
        [DataContract(Name = "DC022c", Namespace = "")]
        public class Ingrediente
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
        [DataContract(Name = "DC022d", Namespace = "")]
        public class UnidadeDeProduto
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Abreviatura { get; set; }
        }
        [DataContract(Name = "DC022e", Namespace = "")]
        public class UnidadeDeIngrediente
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Abreviatura { get; set; }
        }
        #endregion
    }
}
