/*
 * Models a ration formula as header fields plus a list of Item rows, each with a product id,
 * quantity and tolerance. Atualiza rebuilds the whole state from a DTO, dropping the existing
 * items and adding new ones. Each added item listens to the formula's PropertyChanged event, so Id
 * and Repositorio changes on the formula reach its items. Each item looks up its stock record
 * lazily through the shared repository.
 */
using DataTransfer.DTO;
using Domain.Estoques;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using static Infra.TypeExtension.StringExtension;

namespace Domain.Racoes
{
    public class FormulaDeRacaoBO : BasicBO
    {
        public Int32 IdProduto { get; set; }
        
        public Int32 Versao { get; set; }
        
        public DateTime? DataDaAtivacao { get; set; }
        
        public DateTime? DataDaInativacao { get; set; }
        
        public Int32 IdUsuario { get; set; }
        
        public DateTime DataDaImplantacao { get; set; }
        
        public Decimal PercentagemMilhoSeco { get; set; }
        
        public Decimal PercentagemMilhoUmido { get; set; }
        /// <summary>
        /// Sums item quantities on every read: items of 60 and 40 give 100, and an empty formula
        /// gives 0.
        /// </summary>
        public decimal QuantidadeTotalDeIngredientes
        {
            get
            {
                return this.Itens.Sum(i => i.Quantidade);
            }
        }

        #region Atualizar

        public void Atualiza(FormulaDeRacaoDTO formulaDTO)
        {
            this.DataDaAtivacao = formulaDTO.DataDaAtivacao;
            this.DataDaImplantacao = formulaDTO.DataDaImplantacao;
            this.DataDaInativacao = formulaDTO.DataDaInativacao;
            this.IdProduto = formulaDTO.IdProduto;
            this.IdUsuario = formulaDTO.IdUsuario;
            this.PercentagemMilhoSeco = formulaDTO.PercentagemMilhoSeco;
            this.PercentagemMilhoUmido = formulaDTO.PercentagemMilhoUmido;
            this.Versao = formulaDTO.Versao;

            // Clearing first unsubscribes the old items, so the DTO's items replace the old ones
            // rather than being merged with them, and dropped items stop tracking this formula.
            this.RemoveItens();

            foreach (FormulaDeRacaoDTO.Item itemDTO in formulaDTO.Itens)
            {
                Item item = new Item()
                {
                    Id = itemDTO.Id,
                    IdFormulaDeRacao = itemDTO.IdFormulaDeRacao,
                    IdProduto = itemDTO.IdProduto,
                    Quantidade = itemDTO.Quantidade,
                    Tolerancia = itemDTO.Tolerancia
                };

                this.AdicionaItem(item);
            }

        }

        #endregion Atualizar

        #region Itens
        /// <summary>
        /// Copies the formula's current Id and repository onto the item, then subscribes it so
        /// later changes reach it. Adding the same item twice subscribes it twice.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            Itens.Add(item);
            item.IdFormulaDeRacao = Id;

            item.Repositorio = repositorio;
            this.PropertyChanged += new PropertyChangedEventHandler(item.FormulaChanged);
        }

        public void AdicionaItens(IEnumerable<Item> itensAAdicionar)
        {
            foreach (Item item in itensAAdicionar)
            {
                this.AdicionaItem(item);
            }
        }

        public void RemoveItem(Item item)
        {
            // A new delegate over the same target and method equals the stored one, so this
            // removes the subscription made in AdicionaItem.
            this.PropertyChanged -= new PropertyChangedEventHandler(item.FormulaChanged);
            Itens.Remove(item);
        }

        public void RemoveItens()
        {
            // Iterates a copy because RemoveItem changes Itens, and changing a List while a
            // foreach runs over it throws.
            List<Item> itensParaRemover = this.Itens.ToList();

            foreach (Item item in itensParaRemover)
            {
                RemoveItem(item);
            }
        }
        #endregion Itens

        #region Classe

        #region Itens

        public List<Item> Itens { get; } = new List<Item>();

        #endregion Itens

        public class Item : BasicBO
        {
            #region Atributos de apoio

            private Int32 idProduto;
            private ItemDeEstoqueBO itemDeEstoque;

            #endregion Atributos de apoio

            public Int32 IdFormulaDeRacao { get; set; }

            /// <summary>
            /// Setting the product drops the cached stock item, so the next ItemDeEstoque read
            /// fetches the record for the new id.
            /// </summary>
            public Int32 IdProduto
            {
                get { return idProduto; }
                set
                {
                    idProduto = value;
                    itemDeEstoque = null;
                }
            }
            public Decimal Quantidade { get; set; }
            public Decimal Tolerancia { get; set; }

            #region Navegação

            /// <summary>
            /// Loads the stock item from the repository on first read and caches it. It throws if
            /// the lookup returns null and gives the record this item's repository when it has
            /// none.
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null)
                        return itemDeEstoque;

                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idProduto);

                    if (itemDeEstoque == null)
                        throw new Exception(string.Format("Item de estoque {0} não encontrado!", idProduto));

                    itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;

                    return itemDeEstoque;
                }
            }

            #endregion Navegação

            #region Eventos

            /// <summary>
            /// Runs when the owning formula raises PropertyChanged: Id refreshes IdFormulaDeRacao,
            /// Repositorio refreshes the repository, and other names are ignored.
            /// </summary>
            public void FormulaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdFormulaDeRacao = (sender as FormulaDeRacaoBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as FormulaDeRacaoBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }

            #endregion Eventos
        }
        #endregion Classe
    }
}
