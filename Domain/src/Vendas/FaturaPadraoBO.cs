/*
 * Holds a sales record's name, status, account ids and optional freight ids. Each property setter
 * stores the value and raises a property-change notification keyed by a JsonLabels entry, but only
 * when the value actually differs. AdicionaDescontos both stores discounts in the Descontos list
 * and subscribes each one to this object's PropertyChanged event, so every later property change
 * reaches each added discount's handler.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Constants.Enums;

namespace Domain.Vendas
{
    public partial class FaturaPadraoBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaReceita;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaDescontoComercial;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idContaReceitaFrete;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidadeDeNegocioFrete;
        public string Nome
        {
            get
            {
                return nome;
            }
            set
            {
                // Ordinal comparison is case-sensitive, so changing "a" to "A" raises a
                // notification, while assigning null over null does not.
                if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
                {
                    nome = value;
                    this.OnPropertyChanged(JsonLabels.Nome);
                }
            }
        }

        public string Situacao
        {
            get
            {
                return situacao;
            }
            set
            {
                if (!string.Equals(situacao, value, global::System.StringComparison.Ordinal))
                {
                    situacao = value;
                    this.OnPropertyChanged(JsonLabels.Situacao);
                }
            }
        }

        public int IdContaReceita
        {
            get
            {
                return idContaReceita;
            }
            set
            {
                // The equality guard keeps repeated assignments of the same id from firing
                // notifications to subscribed discounts.
                if (idContaReceita != value)
                {
                    idContaReceita = value;
                    this.OnPropertyChanged(JsonLabels.IdContaReceita);
                }
            }
        }

        public int IdContaDescontoComercial
        {
            get
            {
                return idContaDescontoComercial;
            }
            set
            {
                if (idContaDescontoComercial != value)
                {
                    idContaDescontoComercial = value;
                    this.OnPropertyChanged(JsonLabels.IdContaDescontoComercial);
                }
            }
        }

        public int? IdContaReceitaFrete
        {
            get
            {
                return idContaReceitaFrete;
            }
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus 0 as different, so
                // changing the id from 0 to null still notifies.
                if (!global::System.Nullable.Equals(idContaReceitaFrete, value))
                {
                    idContaReceitaFrete = value;
                    this.OnPropertyChanged(JsonLabels.IdContaReceitaFrete);
                }
            }
        }

        public int? IdUnidadeDeNegocioFrete
        {
            get
            {
                return idUnidadeDeNegocioFrete;
            }
            set
            {
                if (!global::System.Nullable.Equals(idUnidadeDeNegocioFrete, value))
                {
                    idUnidadeDeNegocioFrete = value;
                    this.OnPropertyChanged(JsonLabels.IdUnidadeDeNegocioFrete);
                }
            }
        }

        /// <summary>
        /// Readonly fixes the list instance, but callers can still add items through Descontos, and
        /// items added that way are not subscribed to PropertyChanged the way AdicionaDescontos
        /// subscribes them.
        /// </summary>
        private readonly List<Desconto> descontos = new List<Desconto>();

        public List<Desconto> Descontos
        {
            get
            {
                return descontos;
            }
        }

        public FaturaPadraoBO()
        {
        }

        public void AdicionaDescontos(IEnumerable<Desconto> novosDescontos)
        {
            // A null argument makes foreach throw, and passing the same discount twice subscribes
            // its handler twice and stores it twice, so it then receives each notification twice.
            foreach (Desconto item in novosDescontos)
            {
                PropertyChanged += item.faturaPadraoPropertyChanged;
                descontos.Add(item);
            }
        }
    }

}
