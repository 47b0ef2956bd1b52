/*
 * Pairs a service-order id with its measurement object, raising PropertyChanged for either
 * property only when the assigned value differs from the stored one.
 */
using System;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class EncerramentoDeOrdemDeServicoDTO : INotifyPropertyChanged
    {
        private int idOrdemDeServico;
        private MedicaoDeServicoDTO medicao;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public int IdOrdemDeServico
        {
            get => idOrdemDeServico;
            set
            {
                if (idOrdemDeServico == value) return;
                idOrdemDeServico = value;
                OnPropertyChanged(nameof(IdOrdemDeServico));
            }
        }

        public MedicaoDeServicoDTO Medicao
        {
            get => medicao;
            set
            {
                // Object.Equals uses MedicaoDeServicoDTO's own Equals if it overrides one,
                // otherwise reference identity; changes made inside the current object raise
                // nothing here.
                if (Equals(medicao, value)) return;
                medicao = value;
                OnPropertyChanged(nameof(Medicao));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // ?.Invoke reads the delegate once; with no subscribers it is null and nothing
            // happens.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
