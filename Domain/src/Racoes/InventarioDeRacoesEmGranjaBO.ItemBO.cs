/*
 * Holds one feed line of a monthly farm inventory: the stock item consumed, the quantity consumed
 * and the money value assigned to it later. The stock item is loaded lazily through the repository
 * and cached until IdItemDeEstoque changes. The item gets its repository from the owning inventory
 * through InventarioChanged, which the inventory subscribes when the item is added.
 */
using Constants.Enums;

namespace Domain.Racoes
{
    using DataTransfer;
    using Infra.TypeExtension;
    using System.ComponentModel;
    using System;
    using Domain.Estoques;

    public partial class InventarioDeRacoesEmGranjaBO
    {
        public class Item : BasicBO
        {
            private int idInventario;
            private int idItemDeEstoque;
            private ItemDeEstoqueBO itemDeEstoque;
            private decimal consumo;
            private decimal valor;

            public int IdInventario
            { 
                get => idInventario;
                set { if (idInventario == value) return; idInventario = value; OnPropertyChanged(JsonLabels.IdInventario); }
            }

            public int IdItemDeEstoque
            {
                get { return idItemDeEstoque; }
                // Changing the item id discards the cached ItemDeEstoque, so it is reloaded for
                // the new id.
                set { if (idItemDeEstoque == value) return; idItemDeEstoque = value; OnPropertyChanged(JsonLabels.ItemDeEstoque); OnPropertyChanged(JsonLabels.IdItemDeEstoque); itemDeEstoque = null; }
            }

            public decimal Consumo
            { 
                get => consumo;
                // Decimal.Equals ignores scale, so replacing 1.00 with 1.0 counts as unchanged and
                // raises no notification.
                set { if (Decimal.Equals(consumo,value)) return; consumo = value; OnPropertyChanged(JsonLabels.Consumo); }
            }
            
            public decimal Valor
            { 
                get => valor;
                set { if (Decimal.Equals(valor,value)) return; valor = value; OnPropertyChanged(JsonLabels.Valor); }
            }

            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null) return itemDeEstoque;
                    if (repositorio == null) throw new Exception("Falha ao obter o repositório de itens de estoque!");
                    // Throws when no stock item has this id, so a loaded item is never null; the
                    // loaded item gets the same repository.
                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque) ?? throw new Exception($"Item de estoque {idItemDeEstoque} não encontrado!");
                    itemDeEstoque.Repositorio = repositorio;
                    return itemDeEstoque;
                }
            }

            public void InventarioChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only a Repositorio notification is acted on. The sender must be the owning
                // inventory, because any other sender makes the as-cast null and the next line
                // throw.
                switch (e.PropertyName)
                {
                    case "Repositorio":
                        this.repositorio = (sender as InventarioDeRacoesEmGranjaBO).Repositorio;
                        break;

                    default: 
                        break;
                }
            }
        }
    }
}
