/*
 * Models a feed order for a farm: it holds the farm id, issue and cancellation dates, a note and a
 * list of items, and loads the farm object lazily from the repository. Adding an item sets its
 * order id and repository and subscribes it to the order's change notifications, so later changes
 * of the order's Id or repository are copied into it. Removing an item unsubscribes it first, and
 * every setter raises a notification only when the value changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.Racoes
{
    public class PedidoDeRacaoBO : BasicBO
    {
        #region Propriedades

        private int idGranja;
        private GranjaBO granja;
        private DateTime dataDeEmissao;
        private DateTime? dataDeCancelamento;
        private string observacao;

        public DateTime DataDeEmissao
        {
            get => dataDeEmissao;
            set
            {
                // DateTime.Equals compares ticks only, so a value with the same ticks but a
                // different Kind counts as unchanged and raises nothing.
                if (!DateTime.Equals(dataDeEmissao, value))
                {
                    dataDeEmissao = value;
                    OnPropertyChanged(nameof(DataDeEmissao));
                }
            }
        }

        public DateTime? DataDeCancelamento
        {
            get => dataDeCancelamento;
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against a date as
                // different, so both clearing and setting a cancellation date raise the event.
                if (!Nullable.Equals(dataDeCancelamento, value))
                {
                    dataDeCancelamento = value;
                    OnPropertyChanged(nameof(DataDeCancelamento));
                }
            }
        }

        public int IdGranja
        {
            get => idGranja;
            set
            {
                if (idGranja != value)
                {
                    idGranja = value;
                    // Dropping the cache before Granja is raised makes a listener's read of Granja,
                    // and any later one, load the farm for the new id.
                    granja = null;
                    OnPropertyChanged(nameof(Granja));
                    OnPropertyChanged(nameof(IdGranja));
                }
            }
        }

        public string Observacao
        {
            get => observacao;
            set
            {
                if (!string.Equals(observacao, value, StringComparison.Ordinal))
                {
                    observacao = value;
                    OnPropertyChanged(nameof(Observacao));
                }
            }
        }

        #endregion

        #region Objetos de Domínio Acoplados

        /// <summary>
        /// Loads the farm for idGranja on first read and caches it until IdGranja changes, and a
        /// missing farm throws. A farm without a repository gets this order's one, and reading this
        /// with no repository set fails with a null reference.
        /// </summary>
        public GranjaBO Granja
        {
            get
            {
                if (granja == null)
                {
                    granja = repositorio.Granjas.ConsultaGranja(idGranja);
                    if (granja == null) throw new Exception($"Granja {idGranja} não encontrada!");
                    granja.Repositorio = granja.Repositorio ?? repositorio;
                }

                return granja;
            }
        }

        #endregion

        #region Métodos Públicos

        public void AdicionaItem(Item item)
        {
            Itens.Add(item);
            // The item takes the order's current Id now; if the order's Id changes later,
            // PedidoChanged brings the item up to date.
            item.IdPedido = Id;
            item.Repositorio = repositorio;
            PropertyChanged += item.PedidoChanged;
        }

        public void AdicionaItens(IEnumerable<Item> itensAAdicionar)
        {
            foreach (var item in itensAAdicionar)
            {
                AdicionaItem(item);
            }
        }

        public void RemoveItem(Item item)
        {
            // Unsubscribing first stops a removed item from following later changes of the order.
            PropertyChanged -= item.PedidoChanged;
            Itens.Remove(item);
        }

        public void RemoveItens()
        {
            // A copy is iterated because RemoveItem changes Itens, and changing a list during its
            // enumeration throws.
            var itens = Itens.ToList();
            foreach (var item in itens)
            {
                RemoveItem(item);
            }
        }

        /// <summary>
        /// Matches by each item's own Id, not by its stock item id or its number.
        /// </summary>
        public bool Contains(int idItem)
        {
            return Itens.Any(i => i.Id == idItem);
        }

        #endregion

        #region Listas e Dicionários

        public List<Item> Itens { get; } = new List<Item>();

        #endregion

        #region Classes Internas

        /// <summary>
        /// One line of an order; its IdPedido and repository follow the owning order through
        /// PedidoChanged.
        /// </summary>
        public class Item : BasicBO
        {
            #region Propriedades

            private int idPedido;
            private int idItemDeEstoque;
            private int numero;
            private int quantidade;
            private decimal quantidadePorBatelada;
            private decimal quantidadeAjustada;

            public int IdPedido
            {
                get => idPedido;
                set
                {
                    if (idPedido != value)
                    {
                        idPedido = value;
                        OnPropertyChanged(nameof(IdPedido));
                    }
                }
            }

            public int IdItemDeEstoque
            {
                get => idItemDeEstoque;
                set
                {
                    if (idItemDeEstoque != value)
                    {
                        idItemDeEstoque = value;
                        OnPropertyChanged(nameof(IdItemDeEstoque));
                    }
                }
            }

            public int Numero
            {
                get => numero;
                set
                {
                    if (numero != value)
                    {
                        numero = value;
                        OnPropertyChanged(nameof(Numero));
                    }
                }
            }

            public int Quantidade
            {
                get => quantidade;
                set
                {
                    if (quantidade != value)
                    {
                        quantidade = value;
                        OnPropertyChanged(nameof(Quantidade));
                    }
                }
            }

            public decimal QuantidadePorBatelada
            {
                get => quantidadePorBatelada;
                set
                {
                    // decimal.Equals compares numeric value, so changing 1.0 to 1.00 raises
                    // nothing even though the scale differs.
                    if (!decimal.Equals(quantidadePorBatelada, value))
                    {
                        quantidadePorBatelada = value;
                        OnPropertyChanged(nameof(QuantidadePorBatelada));
                    }
                }
            }

            public decimal QuantidadeAjustada
            {
                get => quantidadeAjustada;
                set
                {
                    if (!decimal.Equals(quantidadeAjustada, value))
                    {
                        quantidadeAjustada = value;
                        OnPropertyChanged(nameof(QuantidadeAjustada));
                    }
                }
            }

            #endregion

            #region Métodos Públicos

            /// <summary>
            /// Handles the owning order's notifications: Id is copied into IdPedido, Repositorio
            /// into this item's repository, and every other property is ignored. The sender must be
            /// a PedidoDeRacaoBO, or the cast yields null.
            /// </summary>
            public void PedidoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdPedido = (sender as PedidoDeRacaoBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as PedidoDeRacaoBO).Repositorio;
                        break;
                }
            }
            #endregion
        }

        #endregion
    }
}
