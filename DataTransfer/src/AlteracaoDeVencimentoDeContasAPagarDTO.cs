/*
 * Holds a list of payable-account ids and one due date, and raises PropertyChanged only when a
 * setter gets a value different from the stored one.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class AlteracaoDeVencimentoDeContasAPagarDTO : INotifyPropertyChanged
    {
        private DateTime dataDeVencimento;
        private List<int> idsContasAPagar;

        /// <summary>
        /// field: targets the compiler-generated delegate field behind the event, so serializers
        /// honouring NonSerialized skip the subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public List<int> IdsContasAPagar
        {
            get => idsContasAPagar;
            set
            {
                // List<int> does not override Equals, so this is a reference check: reassigning
                // the same instance raises nothing, and adding or removing ids in place never
                // notifies.
                if (Equals(idsContasAPagar, value)) return;
                idsContasAPagar = value;
                OnPropertyChanged(nameof(IdsContasAPagar));
            }
        }

        public DateTime DataDeVencimento
        {
            get => dataDeVencimento;
            set
            {
                if (DateTime.Equals(dataDeVencimento, value)) return;
                // The value is stored after passing through ToUtc, not as given.
                dataDeVencimento = value.ToUtc();
                OnPropertyChanged(nameof(DataDeVencimento));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
