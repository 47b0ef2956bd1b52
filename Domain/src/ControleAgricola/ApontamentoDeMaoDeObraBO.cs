/*
 * Keeps a header record and a list of entries in Itens, each entry following its header through a
 * PropertyChanged subscription. AdicionaItem stamps an entry with the header's Id and repositorio
 * and subscribes its ApontamentoChanged handler; RemoveItem unsubscribes and drops it. When the
 * header raises a change named "Id" or "Repositorio", every subscribed entry copies the new value,
 * so a later Id reaches entries already added. Atualiza overwrites the header values and rebuilds
 * the list from a DTO, reusing saved entries matched by Id.
 */
namespace Domain.ControleAgricola
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Constants;
    using DataTransfer.DTO;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class ApontamentoDeMaoDeObraBO : BasicBO
    {
        private int _IdOrdemDeServico;
        private DateTime _DataDeReferencia;
        private decimal _Meta;
        private decimal _RemuneracaoPorUnidade;
        private decimal _RemuneracaoPorUnidadeAcimaDaMeta;

        public int IdOrdemDeServico
        {
            get => _IdOrdemDeServico;
            set
            {
                if (_IdOrdemDeServico == value) return;
                _IdOrdemDeServico = value;
                NotifyPropertyChanged(PropertyNames.IdOrdemDeServico);
            }
        }

        public DateTime DataDeReferencia
        {
            get => _DataDeReferencia;
            set
            {
                if (_DataDeReferencia.Equals(value)) return;
                _DataDeReferencia = value;
                NotifyPropertyChanged(PropertyNames.DataDeReferencia);
            }
        }

        public decimal Meta
        {
            get => _Meta;
            set
            {
                if (_Meta.Equals(value)) return;
                _Meta = value;
                NotifyPropertyChanged(PropertyNames.Meta);
            }
        }

        public decimal RemuneracaoPorUnidade
        {
            get => _RemuneracaoPorUnidade;
            set
            {
                if (_RemuneracaoPorUnidade.Equals(value)) return;
                _RemuneracaoPorUnidade = value;
                NotifyPropertyChanged(PropertyNames.RemuneracaoPorUnidade);
            }
        }

        public decimal RemuneracaoPorUnidadeAcimaDaMeta
        {
            get => _RemuneracaoPorUnidadeAcimaDaMeta;
            set
            {
                if (_RemuneracaoPorUnidadeAcimaDaMeta.Equals(value)) return;
                _RemuneracaoPorUnidadeAcimaDaMeta = value;
                NotifyPropertyChanged(PropertyNames.RemuneracaoPorUnidadeAcimaDaMeta);
            }
        }
        /// <summary>
        /// The entry is stamped before it subscribes, so it starts in step and then follows later
        /// header changes. Adding the same instance twice puts it in Itens twice and subscribes its
        /// handler twice.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            item.IdApontamento = Id;
            item.Repositorio = repositorio;
            PropertyChanged += item.ApontamentoChanged;
            Itens.Add(item);
        }


        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// Unsubscribing stops the entry from following the header, but its IdApontamento keeps the
        /// last value. For an entry not in the list, both steps do nothing.
        /// </summary>
        public void RemoveItem(Item item)
        {
            PropertyChanged -= item.ApontamentoChanged;
            Itens.Remove(item);
        }

        /// <summary>
        /// Passing Itens itself here would change the list while enumerating it and throw
        /// InvalidOperationException. The parameterless overload avoids that by copying first.
        /// </summary>
        public void RemoveItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                RemoveItem(item);
            }
        }

        /// <summary>
        /// Iterates a copy because RemoveItem shrinks Itens during the loop.
        /// </summary>
        public void RemoveItens()
        {
            var itens = Itens.ToList();
            foreach (var item in itens)
            {
                RemoveItem(item);
            }
        }

        /// <summary>
        /// Header values are set first, so their notifications reach the old entries while they are
        /// still subscribed. Two entries in Itens sharing an Id above 0 make the indexing below
        /// throw ArgumentException, after the header is already overwritten.
        /// </summary>
        public void Atualiza(ApontamentoDeMaoDeObraDTO apontamentoDTO)
        {
            DataDeReferencia = apontamentoDTO.DataDeReferencia;
            IdOrdemDeServico = apontamentoDTO.IdOrdemDeServico;
            Meta = apontamentoDTO.Meta;
            RemuneracaoPorUnidade = apontamentoDTO.RemuneracaoPorUnidade;
            RemuneracaoPorUnidadeAcimaDaMeta = apontamentoDTO.RemuneracaoPorUnidadeAcimaDaMeta;

            // The index must be built before RemoveItens empties Itens, or no existing item could
            // be reused. Only saved items (Id above 0) are indexed, since only those can be reused.
            var itensIndexados = Itens.Where(i => i.Id > 0).ToDictionary(i => i.Id);

            RemoveItens();

            // Entries come back in DTO order. An Id of 0, or one not indexed (42 when only 7 and 9
            // were saved), yields a new Item; a matching Id reuses the old instance. If the DTO
            // lists Id 7 twice, that instance is added twice and ends up with the second entry's
            // values.
            foreach (var itemDTO in apontamentoDTO.Itens)
            {
                var item = (itemDTO.Id > 0 && itensIndexados.ContainsKey(itemDTO.Id))
                    ? itensIndexados[itemDTO.Id]
                    : new Item();

                item.HorasTrabalhadas = itemDTO.HorasTrabalhadas;
                item.IdFuncionario = itemDTO.IdFuncionario;
                item.Producao = itemDTO.Producao;
                item.Remuneracao = itemDTO.Remuneracao;

                // Re-subscribes reused entries too, since RemoveItens unsubscribed them.
                AdicionaItem(item);
            }
        }
        public class Item : BasicBO
        {
            private int _IdApontamento;
            private int _IdFuncionario;
            private decimal _HorasTrabalhadas;
            private decimal _Producao;
            private decimal _Remuneracao;

            public int IdApontamento
            {
                get => _IdApontamento;
                set
                {
                    if (_IdApontamento == value) return;
                    _IdApontamento = value;
                    NotifyPropertyChanged(PropertyNames.IdApontamento);
                }
            }

            public int IdFuncionario
            {
                get => _IdFuncionario;
                set
                {
                    if (_IdFuncionario == value) return;
                    _IdFuncionario = value;
                    NotifyPropertyChanged(PropertyNames.IdFuncionario);
                }
            }

            public decimal HorasTrabalhadas
            {
                get => _HorasTrabalhadas;
                set
                {
                    if (_HorasTrabalhadas.Equals(value)) return;
                    _HorasTrabalhadas = value;
                    NotifyPropertyChanged(PropertyNames.HorasTrabalhadas);
                }
            }

            public decimal Producao
            {
                get => _Producao;
                set
                {
                    if (_Producao.Equals(value)) return;
                    _Producao = value;
                    NotifyPropertyChanged(PropertyNames.Producao);
                }
            }

            public decimal Remuneracao
            {
                get => _Remuneracao;
                set
                {
                    if (_Remuneracao.Equals(value)) return;
                    _Remuneracao = value;
                    NotifyPropertyChanged(PropertyNames.Remuneracao);
                }
            }

            /// <summary>
            /// Reacts only to the names "Id" and "Repositorio"; all other names fall through. The
            /// as cast gives null for a sender of another type, and the read that follows then
            /// throws NullReferenceException.
            /// </summary>
            public void ApontamentoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdApontamento = (sender as ApontamentoDeMaoDeObraBO).Id;
                        break;
                    case "Repositorio":
                        this.repositorio = (sender as ApontamentoDeMaoDeObraBO).Repositorio;
                        break;
                }
            }
        }

        /// <summary>
        /// The list itself is fixed, but its contents are open. A direct Itens.Add skips the
        /// stamping and subscription that AdicionaItem performs.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();
    }
}
