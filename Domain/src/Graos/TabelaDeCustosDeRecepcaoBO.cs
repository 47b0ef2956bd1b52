/*
 * Business object for a reception cost table and its list of humidity bands (FaixaBO). Each setter
 * stores a value and raises a change notification only when the value really changes.
 * AdicionaFaixa links a band to its table: it copies the table's Id and repository and subscribes
 * the band to the table's PropertyChanged. After that, a change the table raises under the name
 * "Id" or "Repositorio" is pushed into every linked band. Atualiza loads a DTO by setting the
 * scalar fields and then rebuilding the whole band list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.Graos
{
    public class TabelaDeCustosDeRecepcaoBO : BasicBO
    {
        private int idItemDeEstoque;
        private string nome;
        private bool ativa;

        public int IdItemDeEstoque
        {
            get => this.idItemDeEstoque;
            set
            {
                if (this.idItemDeEstoque == value) return;
                this.idItemDeEstoque = value;
                this.OnPropertyChanged(PropertyNames.IdItemDeEstoque);
            }
        }

        public string Nome
        {
            get => this.nome;
            set
            {
                // Ordinal comparison, so two nulls count as equal, and strings that differ only in
                // case still trigger a notification.
                if (string.Equals(this.nome, value, StringComparison.Ordinal)) return;
                this.nome = value;
                this.OnPropertyChanged(PropertyNames.Nome);
            }
        }

        public bool Ativa
        {
            get => this.ativa;
            set
            {
                if (this.ativa == value) return;
                this.ativa = value;
                this.OnPropertyChanged(PropertyNames.Ativa);
            }
        }

        public List<FaixaBO> Faixas { get; } = new List<FaixaBO>();

        public void AdicionaFaixa(FaixaBO faixa)
        {
            // Copies the table's current Id now. Later changes arrive through TabelaChanged.
            faixa.IdTabela = this.Id;
            // A band that already has a repository keeps it. Only a null one takes the table's.
            faixa.Repositorio = faixa.Repositorio ?? this.repositorio;
            // Each call adds another subscription. Adding the same band twice means it is listed
            // twice and handles each event twice.
            this.PropertyChanged += new PropertyChangedEventHandler(faixa.TabelaChanged);
            this.Faixas.Add(faixa);
        }

        public void AdicionaFaixas(IEnumerable<FaixaBO> faixas)
        {
            foreach (FaixaBO faixaBo in faixas)
                this.AdicionaFaixa(faixaBo);
        }

        public void RemoveFaixa(FaixaBO faixa)
        {
            // Unsubscribing works because a new delegate for the same method on the same band
            // equals the one that was added.
            this.PropertyChanged -= new PropertyChangedEventHandler(faixa.TabelaChanged);
            this.Faixas.Remove(faixa);
        }

        public void RemoveFaixas()
        {
            // Iterates over a snapshot, because RemoveFaixa changes Faixas and changing a List<T>
            // while enumerating it throws InvalidOperationException.
            List<FaixaBO> faixas = this.Faixas.ToList();
            foreach (FaixaBO faixaBo in faixas)
                this.RemoveFaixa(faixaBo);
        }

        /// <summary>
        /// The scalar setters raise notifications only for values that differ from the DTO.
        /// TimeStamp is always assigned, and every old band is unsubscribed and dropped before new
        /// ones are built.
        /// </summary>
        public void Atualiza(TabelaDeCustosDeRecepcaoDTO tabelaDTO)
        {
            this.Ativa = tabelaDTO.Ativa;
            this.IdItemDeEstoque = tabelaDTO.IdItemDeEstoque;
            this.Nome = tabelaDTO.Nome;
            this.TimeStamp = tabelaDTO.TimeStamp;
            this.RemoveFaixas();
            foreach (TabelaDeCustosDeRecepcaoDTO.Faixa faixa in tabelaDTO.Faixas)
            {
                // The IdTabela copied from the DTO is replaced by this.Id inside AdicionaFaixa.
                FaixaBO faixaBo = new FaixaBO()
                {
                    CustoPorTonelada = faixa.CustoPorTonelada,
                    Id = faixa.Id,
                    IdTabela = faixa.IdTabela,
                    PercDeRetencao = faixa.PercDeRetencao,
                    Umidade = faixa.Umidade
                };
                this.AdicionaFaixa(faixaBo);
            }
        }

        /// <summary>
        /// One humidity band of a table, holding a cost per ton and a retention percentage. It
        /// follows its owning table through TabelaChanged.
        /// </summary>
        public class FaixaBO : BasicBO
        {
            private int idTabela;
            private decimal umidade;
            private decimal custoPorTonelada;
            private decimal percDeRetencao;

            public int IdTabela
            {
                get => this.idTabela;
                set
                {
                    if (this.idTabela == value) return;
                    this.idTabela = value;
                    this.OnPropertyChanged(PropertyNames.IdTabela);
                }
            }

            public decimal Umidade
            {
                get => this.umidade;
                set
                {
                    // decimal.Equals compares numeric value, so changing 1.0 to 1.00 counts as
                    // equal and raises no notification.
                    if (decimal.Equals(this.umidade, value)) return;
                    this.umidade = value;
                    this.OnPropertyChanged(PropertyNames.Umidade);
                }
            }

            public decimal CustoPorTonelada
            {
                get => this.custoPorTonelada;
                set
                {
                    if (decimal.Equals(this.custoPorTonelada, value)) return;
                    this.custoPorTonelada = value;
                    this.OnPropertyChanged(PropertyNames.CustoPorTonelada);
                }
            }

            public decimal PercDeRetencao
            {
                get => this.percDeRetencao;
                set
                {
                    if (decimal.Equals(this.percDeRetencao, value)) return;
                    this.percDeRetencao = value;
                    this.OnPropertyChanged(PropertyNames.PercDeRetencao);
                }
            }

            /// <summary>
            /// Handler subscribed in AdicionaFaixa. It ignores every property name except "Id" and
            /// "Repositorio".
            /// </summary>
            public void TabelaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdTabela = (sender as TabelaDeCustosDeRecepcaoBO).Id;
                        break;
                    case "Repositorio":
                        // Writes the repositorio field directly, so no change notification is
                        // raised for the band itself.
                        this.repositorio = (sender as TabelaDeCustosDeRecepcaoBO).Repositorio;
                        break;
                }
            }
        }
    }
}
