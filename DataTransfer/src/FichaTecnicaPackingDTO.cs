/*
 * Describes a packing technical sheet: a product, a net weight and items, each an inventory item
 * with a quantity, where inventory items carry a unit of measure. The top-level Copia calls Clona
 * on each nested object, so one call copies the whole tree.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
	[DataContract]
	[Serializable]	
	[AddINotifyPropertyChangedInterface]
	public class FichaTecnicaPackingDTO {
		/// <summary>
		/// Members are written under single letters. Because EmitDefaultValue is false, zeros and
		/// nulls are left out and read back as defaults. The letters are scoped per class, so
		/// nested types reuse A, B and C.
		/// </summary>
		[DataMember(Name = "A", EmitDefaultValue = false)]
		public int Id { get; set; }
		
		[DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp { get; set; }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string Descricao { get; set; }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public decimal PesoLiquido { get; set; }

        [DataMember(Name = "E", EmitDefaultValue = false)]
        public ItemDeEstoqueDTO Produto { get; set; }

        [DataMember(Name = "F", EmitDefaultValue = false)]
        public List<ItemDTO> Itens { get; set; }

        /// <summary>
        /// Overwrites every member of destino from origem, so both arguments must be non-null.
        /// </summary>
        public static void Copia(FichaTecnicaPackingDTO origem, FichaTecnicaPackingDTO destino) {
            destino.Id = origem.Id;
            destino.Descricao = origem.Descricao;
            destino.PesoLiquido = origem.PesoLiquido;
            destino.Produto = origem.Produto?.Clona();
            // With ?., a null Produto or Itens stays null instead of throwing. A list of two items
            // becomes a new list holding two new ItemDTO objects.
            destino.Itens = origem.Itens?.Select(i => i.Clona()).ToList();
            // The byte array is assigned by reference, so the copy and origem share it.
            destino.TimeStamp = origem.TimeStamp;
        }

        [DataContract]
        [Serializable]
        public class ItemDTO {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public ItemDeEstoqueDTO ItemDeEstoque { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal Quantidade { get; set; }

            public static void Copia(ItemDTO origem, ItemDTO destino) {
                destino.Id = origem.Id;
                destino.ItemDeEstoque = origem.ItemDeEstoque?.Clona();
                destino.Quantidade = origem.Quantidade;
            }

            /// <summary>
            /// Clona is Copia into a fresh instance, so a new property only needs a line in Copia.
            /// </summary>
            public ItemDTO Clona() {
                var novo = new ItemDTO();
                Copia(this, novo);
                return novo;
            }
        }

        [DataContract]
        [Serializable]
        public class ItemDeEstoqueDTO {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

             [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public UnidadeDeMedidaDTO UnidadeDeMedida { get; set; }

            public static void Copia(ItemDeEstoqueDTO origem, ItemDeEstoqueDTO destino) {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
                destino.UnidadeDeMedida = origem.UnidadeDeMedida?.Clona();
            }

            public ItemDeEstoqueDTO Clona() {
                var novo = new ItemDeEstoqueDTO();
                Copia(this, novo);
                return novo;
            }
        }

        [DataContract]
        [Serializable]
        public class UnidadeDeMedidaDTO {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Abreviatura { get; set; }

            public static void Copia(UnidadeDeMedidaDTO origem, UnidadeDeMedidaDTO destino) {
                destino.Id = origem.Id;
                destino.Abreviatura = origem.Abreviatura;
            }

            public UnidadeDeMedidaDTO Clona() {
                var novo = new UnidadeDeMedidaDTO();
                Copia(this, novo);
                return novo;
            }
        }
	}
}
