/*
 * Holds a budget appropriation: its origin, description and value, plus items that spread it over
 * accounts by percentage and value. Each item added through IncluiItem subscribes to this object's
 * PropertyChanged event. When a change named Id or Repositorio arrives, the item copies that value
 * from the parent. Atualiza copies a DTO onto the parent and rebuilds the item list, reusing
 * existing item objects matched by IdApropriacao before creating new ones.
 */
using DataTransfer.DTO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
    public class ApropriacaoDoBudgetBO : BasicBO
    {
        /// <summary>
        /// token and tokenId back Origem and IdOrigem, and descrica backs Descricao.
        /// </summary>
        private string token;
        private int tokenId;
        private string descrica;
        private decimal valor;

        public string Origem
        {
            get
            {
                return token;
            }
            set
            {
                if(token != value)
                {
                    token = value;
                    NotifyOfPropertyChange(x => x.Origem);
                }
            }
        }
        public int IdOrigem
        {
            get
            {
                return tokenId;
            }
            set
            {
                if(tokenId != value)
                {
                    tokenId = value;
                    NotifyOfPropertyChange(x => x.IdOrigem);
                }
            }
        }
        public string Descricao
        {
            get
            {
                return descrica;
            }
            set
            {
                if(descrica != value)
                {
                    descrica = value;
                    NotifyOfPropertyChange(x => x.Descricao);
                }
            }
        }
        public decimal Valor
        {
            get
            {
                return valor;
            }
            set
            {
                if (valor != value)
                {
                    valor = value;
                    NotifyOfPropertyChange(x => x.Valor);
                }
            }
        }
        /// <summary>
        /// The list reference is fixed at construction, but its contents change. Adding to it
        /// directly skips the event subscription that IncluiItem performs.
        /// </summary>
        public List<Item> Itens { get; }

        public ApropriacaoDoBudgetBO()
        {
            Itens = new List<Item>();
        }

        /// <summary>
        /// From here on the item listens to this object. Adding the same item twice puts it in the
        /// list twice and subscribes it twice.
        /// </summary>
        public void IncluiItem(Item item)
        {
            Itens.Add(item);
            PropertyChanged += item.ApropriacaoChanged;
        }

        public void IncluiItens(IEnumerable<Item> itens)
        {
            foreach(var item in itens)
            {
                IncluiItem(item);
            }
        }

        public void Atualiza(ApropriacaoDoBudgetDTO apropriacaoDTO)
        {
            Descricao = apropriacaoDTO.Descricao;
            IdOrigem = apropriacaoDTO.IdOrigem;
            Origem = apropriacaoDTO.Origem;
            Valor = apropriacaoDTO.Valor;

            // Current items sharing the same IdApropriacao are queued and reused one at a time.
            var itensPorId = Itens.ToLookup(i => i.IdApropriacao).ToDictionary(g => g.Key, g => new Queue<Item>(g));
            // The list is emptied only after the lookup is built, so until they are reused the old
            // instances live on only in the queues.
            Itens.Clear();

            foreach(var itemDTO in apropriacaoDTO.Itens)
            {
                // Current items with IdApropriacao 5, 5 and 7, matched against DTO items with 5, 5
                // and 9, reuse both 5 objects in order, create a new Item for 9 and drop the 7.
                // Every field is then overwritten from the DTO, and each setter notifies only when
                // its value actually differs.
                var item = itensPorId.ContainsKey(itemDTO.IdApropriacao) && itensPorId[itemDTO.IdApropriacao].Count > 0 ? itensPorId[itemDTO.IdApropriacao].Dequeue() : new Item();
                item.Valor = itemDTO.Valor;
                item.IdApropriacao = itemDTO.IdApropriacao;
                item.IdConta = itemDTO.IdConta;
                item.Percentagem = itemDTO.Percentagem;
                IncluiItem(item);
            }
        }

        public class Item : BasicBO
        {
            private int idApropriacao;
            private int idConta;
            private decimal percentagem;
            private decimal valor;

            public int IdApropriacao
            {
                get
                {
                    return idApropriacao;
                }
                set
                {
                    if(idApropriacao != value)
                    {
                        idApropriacao = value;
                        NotifyOfPropertyChange(x => x.IdApropriacao);
                    }
                }
            }
            public int IdConta
            {
                get
                {
                    return idConta;
                }
                set
                {
                    if(idConta != value)
                    {
                        idConta = value;
                        NotifyOfPropertyChange(x => x.IdConta);
                    }
                }
            }
            public decimal Percentagem
            {
                get
                {
                    return percentagem;
                }
                set
                {
                    if(percentagem != value)
                    {
                        percentagem = value;
                        NotifyOfPropertyChange(x => x.Percentagem);
                    }
                }
            }
            public decimal Valor
            {
                get
                {
                    return valor;
                }
                set
                {
                    if(valor != value)
                    {
                        valor = value;
                        NotifyOfPropertyChange(x => x.Valor);
                    }
                }
            }

            /// <summary>
            /// Only the property names "Id" and "Repositorio" are handled; any other change from
            /// the parent is ignored. The sender is cast with as, so a sender of another type
            /// causes a NullReferenceException.
            /// </summary>
            public void ApropriacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdApropriacao = (sender as ApropriacaoDoBudgetBO).Id;
                        break;
                    case "Repositorio":
                        Repositorio = (sender as ApropriacaoDoBudgetBO).Repositorio;
                        break;
                }
            }
        }
    }

}
