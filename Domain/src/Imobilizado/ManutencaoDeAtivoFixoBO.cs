/*
 * Represents a maintenance record for a fixed-asset item together with its line items, and keeps
 * the two in step. AdicionaItem stamps each item with the maintenance's Id and Repositorio and
 * subscribes it to the maintenance's PropertyChanged. After that, ManutencaoChanged copies later
 * changes of those two values onto every attached item. RemoveItem undoes the subscription.
 * Atualiza copies a DTO onto the record and rebuilds the item list from it through the same remove
 * and add path, so handlers stay paired with list membership.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using System.ComponentModel;

namespace Domain.Imobilizado
{
    public class ManutencaoDeAtivoFixoBO : BasicBO
    {
        #region Propriedades

        private string tipo;
        public string Tipo
        {
            get { return this.tipo; }
            set
            {
                if (String.Equals(this.tipo, value, StringComparison.Ordinal)) return;
                this.tipo = value;
                this.OnPropertyChanged(PropertyNames.Tipo);
            }
        }

        private int idItemDeImobilizado;
        public int IdItemDeImobilizado
        {
            get { return this.idItemDeImobilizado; }
            set
            {
                if (this.idItemDeImobilizado == value) return;
                this.idItemDeImobilizado = value;
                this.OnPropertyChanged(PropertyNames.IdItemDeImobilizado);
            }
        }

        private DateTime dataDeReferencia;
        public DateTime DataReferencia
        {
            get { return this.dataDeReferencia; }
            set
            {
                if (DateTime.Equals(this.dataDeReferencia, value)) return;
                this.dataDeReferencia = value;
                this.OnPropertyChanged(PropertyNames.DataReferencia);
            }
        }

        private string notas;
        public string Notas
        {
            get { return this.notas; }
            set
            {
                if (String.Equals(this.notas, value, StringComparison.Ordinal)) return;
                this.notas = value;
                this.OnPropertyChanged(PropertyNames.Notas);
            }
        }

        private int? horimetroOdometro;
        /// <summary>
        /// Nullable.Equals treats two nulls as equal and a null as different from any number, so
        /// clearing a set reading raises the notification once.
        /// </summary>
        public int? HorimetroOdometro
        {
            get { return this.horimetroOdometro; }
            set
            {
                if (Nullable.Equals(this.horimetroOdometro, value)) return;
                this.horimetroOdometro = value;
                this.OnPropertyChanged(PropertyNames.HorimetroOdometro);
            }
        }

        private int idAnoAgricola;
        public int IdAnoAgricola
        {
            get { return this.idAnoAgricola; }
            set
            {
                if (this.idAnoAgricola == value) return;
                this.idAnoAgricola = value;
                this.OnPropertyChanged(PropertyNames.IdAnoAgricola);
            }
        }

        private int? idFornecedor;
        public int? IdFornecedor
        {
            get { return this.idFornecedor; }
            set
            {
                if (Nullable.Equals(this.idFornecedor, value)) return;
                this.idFornecedor = value;
                this.OnPropertyChanged(PropertyNames.IdFornecedor);
            }
        }

        #endregion

        /// <summary>
        /// The list is created once and cannot be replaced, so code outside this class that calls
        /// Itens.Add directly skips the Id stamping and the subscription.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();

        /// <summary>
        /// Adding the same item twice adds it twice and subscribes its handler twice, so one
        /// RemoveItem call leaves one copy and one handler behind.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            // Copying the current Id here covers a maintenance that already has one; the
            // subscription below covers an Id assigned later, for example after an insert.
            item.IdManutencao = this.Id;
            item.Repositorio = this.Repositorio;
            this.PropertyChanged += item.ManutencaoChanged;
            this.Itens.Add(item);
        }

        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                this.AdicionaItem(item);
            }
        }

        public void RemoveItem(Item item)
        {
            // Removing a handler that was never subscribed does nothing, and List.Remove removes
            // only the first matching entry and returns false when there is none.
            this.PropertyChanged -= item.ManutencaoChanged;
            this.Itens.Remove(item);
        }

        public void RemoveItens(IEnumerable<Item> itens)
        {
            // Null is accepted and ignored here, while AdicionaItens would throw on null.
            if (itens == null)
                return;
            foreach (var item in itens)
            {
                this.RemoveItem(item);
            }
        }

        /// <summary>
        /// Id itself is not copied, so items keep following this record's own Id. ItemDeImobilizado
        /// and Itens in the DTO must not be null, while Fornecedor may be null and then clears
        /// IdFornecedor.
        /// </summary>
        public void Atualiza(ManutencaoDeAtivoFixoDTO manutencaoDTO)
        {
            this.TimeStamp = manutencaoDTO.TimeStamp;
            this.DataReferencia = manutencaoDTO.DataReferencia;
            this.HorimetroOdometro = manutencaoDTO.HorimetroOdometro;
            this.IdAnoAgricola = manutencaoDTO.IdAnoAgricola;
            this.IdFornecedor = manutencaoDTO.Fornecedor?.Id;
            this.IdItemDeImobilizado = manutencaoDTO.ItemDeImobilizado.Id;
            this.Notas = manutencaoDTO.Notas;
            this.Tipo = manutencaoDTO.Tipo;
            // ToList takes a snapshot because RemoveItem changes Itens, and enumerating the list
            // while it changes would throw.
            this.RemoveItens(this.Itens.ToList());
            foreach (var item in manutencaoDTO.Itens)
            {
                // IdManutencao taken from the DTO is overwritten by AdicionaItem with this
                // record's Id, so the DTO value never survives.
                var itemBO = new Item
                {
                    Descricao = item.Descricao,
                    Id = item.Id,
                    IdManutencao = item.IdManutencao,
                    Quantidade = item.Quantidade,
                    Unidade = item.Unidade,
                    Valor = item.Valor
                };
                this.AdicionaItem(itemBO);
            }
        }


        public class Item : BasicBO
        {
            #region Propriedades

            private int idManutencao;
            public int IdManutencao
            {
                get { return this.idManutencao; }
                set
                {
                    if (this.idManutencao == value) return;
                    this.idManutencao = value;
                    this.OnPropertyChanged(PropertyNames.IdManutencao);
                }
            }

            private string descricao;
            public string Descricao
            {
                get { return this.descricao; }
                set
                {
                    if (String.Equals(this.descricao, value, StringComparison.Ordinal)) return;
                    this.descricao = value;
                    this.OnPropertyChanged(PropertyNames.Descricao);
                }
            }

            private decimal quantidade;
            public decimal Quantidade
            {
                get { return this.quantidade; }
                set
                {
                    if (Decimal.Equals(this.quantidade, value)) return;
                    this.quantidade = value;
                    this.OnPropertyChanged(PropertyNames.Quantidade);
                }
            }

            private string unidade;
            public string Unidade
            {
                get { return this.unidade; }
                set
                {
                    if (String.Equals(this.unidade, value, StringComparison.Ordinal)) return;
                    this.unidade = value;
                    this.OnPropertyChanged(PropertyNames.Unidade);
                }
            }

            private decimal valor;
            public decimal Valor
            {
                get { return this.valor; }
                set
                {
                    if (Decimal.Equals(this.valor, value)) return;
                    this.valor = value;
                    this.OnPropertyChanged(PropertyNames.Valor);
                }
            }

            #endregion

            /// <summary>
            /// Only the "Id" and "Repositorio" property names are acted on. If sender is not a
            /// ManutencaoDeAtivoFixoBO, the as cast yields null and the property access throws
            /// NullReferenceException.
            /// </summary>
            public void ManutencaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdManutencao = (sender as ManutencaoDeAtivoFixoBO).Id;
                        break;
                    case "Repositorio":
                        // This writes the field directly, so no PropertyChanged for Repositorio is
                        // raised from the item itself.
                        this.repositorio = (sender as ManutencaoDeAtivoFixoBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
