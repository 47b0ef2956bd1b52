/*
 * Carries one service order's measurement: unit abbreviation, unit price, measured quantity and
 * total value. Each setter compares with the stored value and raises PropertyChanged only on a
 * real change. ValorTotal is stored as assigned and is not recalculated when PrecoUnitario or
 * Medicao change, so callers must set it themselves.
 */
using System;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class MedicaoDeOrdemDeServicoDTO : INotifyPropertyChanged
    {
        private int idOrdemDeServico;
        private string abreviaturaDaUnidadeDeMedida;
        private decimal precoUnitario;
        private decimal medicao;
        private decimal valorTotal;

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

        public string AbreviaturaDaUnidadeDeMedida
        {
            get => abreviaturaDaUnidadeDeMedida;
            set
            {
                // Ordinal comparison is case-sensitive: changing "m" to "M" raises the event,
                // while assigning null when null is stored does not.
                if (string.Equals(abreviaturaDaUnidadeDeMedida, value, StringComparison.Ordinal)) return;
                abreviaturaDaUnidadeDeMedida = value;
                OnPropertyChanged(nameof(AbreviaturaDaUnidadeDeMedida));
            }
        }

        public decimal PrecoUnitario
        {
            get => precoUnitario;
            set
            {
                // decimal equality ignores scale, so assigning 10.00 when 10.0 is stored returns
                // early and keeps 10.0 with its original scale.
                if (decimal.Equals(precoUnitario, value)) return;
                precoUnitario = value;
                OnPropertyChanged(nameof(PrecoUnitario));
            }
        }

        public decimal Medicao
        {
            get => medicao;
            set
            {
                if (decimal.Equals(medicao, value)) return;
                medicao = value;
                OnPropertyChanged(nameof(Medicao));
            }
        }

        public decimal ValorTotal
        {
            get => valorTotal;
            set
            {
                if (decimal.Equals(valorTotal, value)) return;
                valorTotal = value;
                OnPropertyChanged(nameof(ValorTotal));
            }
        }

        /// <summary>
        /// Each setter calls this after updating its field, so handlers that read the property see
        /// the new value.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
