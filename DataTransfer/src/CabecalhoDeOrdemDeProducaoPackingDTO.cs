/*
 * Holds the header of a packing production order as a change-notifying object. Each public setter
 * stores a value and raises PropertyChanged only when the value differs from the current one, so
 * listeners hear only about real changes. The release date goes through a private property that
 * stores the value returned by ToUtc. The nested types describe a technical sheet, its product and
 * items, stock items and units of measure. Their Copia and Clona methods copy such a tree by
 * cloning each nested object, while byte arrays are shared between copies.
 */
using System;
using System.Collections.Generic;
using Infra.TypeExtension;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class CabecalhoDeOrdemDeProducaoPackingDTO : INotifyPropertyChanged
    {
        int id;
        byte[] timeStamp;
        int? idPackingHouse;
        string nomeDaPackingHouse;
        int? idCliente;
        string nomeDoCliente;
        /// <summary>
        /// Backing field of the private data property; it starts as DateTime.MinValue, which
        /// DataDeLancamento returns until it is first set.
        /// </summary>
        DateTime dataInterna;
        string nomeDoProduto;
        int? idProduto;
        int? idFichaTecnica;
        FichaTecnicaPackingDTO fichaTecnica;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Used by every setter; when no handler is attached, the null-conditional invoke makes
        /// this a no-op.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public int Id
        {
            get => id;
            set
            {
                if (id != value)
                {
                    id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                // Arrays are compared by reference here, so assigning a new array with identical
                // bytes still counts as a change and raises TimeStamp.
                if (timeStamp != value)
                {
                    timeStamp = value;
                    RaisePropertyChanged(nameof(TimeStamp));
                }
            }
        }
        public int? IdPackingHouse
        {
            get => idPackingHouse;
            set
            {
                if (idPackingHouse != value)
                {
                    idPackingHouse = value;
                    RaisePropertyChanged(nameof(IdPackingHouse));
                }
            }
        }
        public string NomeDaPackingHouse
        {
            get => nomeDaPackingHouse;
            set
            {
                if (nomeDaPackingHouse != value)
                {
                    nomeDaPackingHouse = value;
                    RaisePropertyChanged(nameof(NomeDaPackingHouse));
                }
            }
        }
        public int? IdCliente
        {
            get => idCliente;
            set
            {
                if (idCliente != value)
                {
                    idCliente = value;
                    RaisePropertyChanged(nameof(IdCliente));
                }
            }
        }
        public string NomeDoCliente
        {
            get => nomeDoCliente;
            set
            {
                if (nomeDoCliente != value)
                {
                    nomeDoCliente = value;
                    RaisePropertyChanged(nameof(NomeDoCliente));
                }
            }
        }
        /// <summary>
        /// Private layer that owns the stored date. On a real change it raises DataDeLancamento and
        /// its own name; the public setter then raises DataDeLancamento again, so listeners receive
        /// that name twice for one change.
        /// </summary>
        private DateTime data
        {
            get => this.dataInterna;
            set
            {
                if (this.dataInterna != value)
                {
                    this.dataInterna = value;
                    RaisePropertyChanged(nameof(DataDeLancamento));
                    RaisePropertyChanged(nameof(data));
                }
            }
        }
        public DateTime DataDeLancamento
        {
            get
            {
                return this.data;
            }
            set
            {
                // This check compares the argument before ToUtc, while the private setter compares
                // the converted value. If the conversion makes it equal to the stored value, the
                // private setter stays silent, but the next line still raises DataDeLancamento.
                if (this.DataDeLancamento != value)
                {
                    this.data = value.ToUtc();
                    RaisePropertyChanged(nameof(DataDeLancamento));
                }
            }
        }
        public string NomeDoProduto
        {
            get => nomeDoProduto;
            set
            {
                if (nomeDoProduto != value)
                {
                    nomeDoProduto = value;
                    RaisePropertyChanged(nameof(NomeDoProduto));
                }
            }
        }
        public int? IdProduto
        {
            get => idProduto;
            set
            {
                if (idProduto != value)
                {
                    idProduto = value;
                    RaisePropertyChanged(nameof(IdProduto));
                }
            }
        }
        public int? IdFichaTecnica
        {
            get => idFichaTecnica;
            set
            {
                // Compares through the getter, which reads the same field, so this setter behaves
                // like the others.
                if (IdFichaTecnica != value)
                {
                    idFichaTecnica = value;
                    RaisePropertyChanged(nameof(IdFichaTecnica));
                }
            }
        }
        public FichaTecnicaPackingDTO FichaTecnica
        {
            get => fichaTecnica;
            set
            {
                // FichaTecnicaPackingDTO defines no equality of its own, so this is a reference
                // test: assigning a distinct sheet with identical contents still raises
                // FichaTecnica.
                if (FichaTecnica != value)
                {
                    fichaTecnica = value;
                    RaisePropertyChanged(nameof(FichaTecnica));
                }
            }
        }

        /// <summary>
        /// Technical sheet of a product with its component items. Each DataMember gives its
        /// property a one-letter member name. EmitDefaultValue false asks the serializer to omit
        /// the member when it holds its default, such as 0 or null.
        /// </summary>
        public class FichaTecnicaPackingDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Descricao { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public ItemDTO Produto { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public List<ItemDTO> Itens { get; set; }

            /// <summary>
            /// Overwrites destino with the data of origem. Produto and every item are cloned, so
            /// the two sheets share no ItemDTO, but TimeStamp still points to the same array. A
            /// null Produto or Itens is copied as null, while a null element inside Itens would
            /// make Clona throw. Both arguments must be non-null.
            /// </summary>
            public static void Copia(FichaTecnicaPackingDTO origem, FichaTecnicaPackingDTO destino)
            {
                destino.Id = origem.Id;
                destino.Descricao = origem.Descricao;
                destino.Produto = origem.Produto?.Clona();
                destino.Itens = origem.Itens?.Select(i => i.Clona()).ToList();
                destino.TimeStamp = origem.TimeStamp;
            }
        }
        /// <summary>
        /// One component of a sheet: a stock item paired with a decimal quantity.
        /// </summary>
        public class ItemDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public ItemDeEstoqueDTO ItemDeEstoque { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal Quantidade { get; set; }

            /// <summary>
            /// Copies Id and Quantidade by value and clones ItemDeEstoque, leaving it null when the
            /// source has none.
            /// </summary>
            public static void Copia(ItemDTO origem, ItemDTO destino)
            {
                destino.Id = origem.Id;
                destino.ItemDeEstoque = origem.ItemDeEstoque?.Clona();
                destino.Quantidade = origem.Quantidade;
            }
            /// <summary>
            /// Builds a new instance and fills it through Copia, so the clone shares no nested
            /// objects with this item.
            /// </summary>
            public ItemDTO Clona()
            {
                var clone = new ItemDTO();
                ItemDTO.Copia(this, clone);
                return clone;
            }
        }
        public class ItemDeEstoqueDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public UnidadeDeMedidaDTO UnidadeDeMedida { get; set; }

            /// <summary>
            /// The unit of measure is cloned, so a later change to the copy's unit leaves origem
            /// untouched; Nome is an immutable string and can be shared.
            /// </summary>
            public static void Copia(ItemDeEstoqueDTO origem, ItemDeEstoqueDTO destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
                destino.UnidadeDeMedida = origem.UnidadeDeMedida?.Clona();
            }
            public ItemDeEstoqueDTO Clona()
            {
                var clone = new ItemDeEstoqueDTO();
                ItemDeEstoqueDTO.Copia(this, clone);
                return clone;
            }
        }
        public class UnidadeDeMedidaDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Abreviatura { get; set; }

            /// <summary>
            /// Holds only value and string members, so a plain member copy already gives an
            /// independent object; this is the end of the Clona chain that starts at
            /// FichaTecnicaPackingDTO.
            /// </summary>
            public static void Copia(UnidadeDeMedidaDTO origem, UnidadeDeMedidaDTO destino)
            {
                destino.Id = origem.Id;
                destino.Abreviatura = origem.Abreviatura;
            }
            public UnidadeDeMedidaDTO Clona()
            {
                var clone = new UnidadeDeMedidaDTO();
                UnidadeDeMedidaDTO.Copia(this, clone);
                return clone;
            }
        }
    }
}
