/*
 * Groups an invoice's id and number, supplier name, issue date, net total, a justification text
 * and a list of line items. The top-level properties raise PropertyChanged only when the assigned
 * value differs from the stored one. The nested item class is a plain container with no
 * notification. DataDeEmissao is stored after passing through ToUtc rather than as given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class ProtocoloDeCompraSemOrdemDTO : INotifyPropertyChanged
    {
        private int idNota;
        private int numeroDaNota;
        private string nomeDoFornecedor;
        private DateTime dataDeEmissao;
        private decimal valorTotalLiquido;
        private string justificativa;
        private List<ItemDeNotaDTO> itens;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public int IdNota
        {
            get => idNota;
            set
            {
                // Int fields start at 0, so assigning 0 on a fresh instance returns here and
                // raises nothing.
                if (idNota == value) return;
                idNota = value;
                OnPropertyChanged(nameof(IdNota));
            }
        }

        public int NumeroDaNota
        {
            get => numeroDaNota;
            set
            {
                if (numeroDaNota == value) return;
                numeroDaNota = value;
                OnPropertyChanged(nameof(NumeroDaNota));
            }
        }

        public string NomeDoFornecedor
        {
            get => nomeDoFornecedor;
            set
            {
                if (string.Equals(nomeDoFornecedor, value, StringComparison.Ordinal)) return;
                nomeDoFornecedor = value;
                OnPropertyChanged(nameof(NomeDoFornecedor));
            }
        }

        public DateTime DataDeEmissao
        {
            get => dataDeEmissao;
            set
            {
                if (DateTime.Equals(dataDeEmissao, value)) return;
                dataDeEmissao = value.ToUtc();
                OnPropertyChanged(nameof(DataDeEmissao));
            }
        }

        public decimal ValorTotalLiquido
        {
            get => valorTotalLiquido;
            set
            {
                // ValorTotalLiquido is independent of Itens; nothing here sums the items'
                // ValorTotal into it.
                if (decimal.Equals(valorTotalLiquido, value)) return;
                valorTotalLiquido = value;
                OnPropertyChanged(nameof(ValorTotalLiquido));
            }
        }

        public string Justificativa
        {
            get => justificativa;
            set
            {
                // Empty string and null differ under ordinal comparison, so switching between them
                // raises the event.
                if (string.Equals(justificativa, value, StringComparison.Ordinal)) return;
                justificativa = value;
                OnPropertyChanged(nameof(Justificativa));
            }
        }

        public List<ItemDeNotaDTO> Itens
        {
            get => itens;
            set
            {
                // This is only a reference check, because List<ItemDeNotaDTO> does not override
                // Equals; editing the list or its items in place raises no notification.
                if (Equals(itens, value)) return;
                itens = value;
                OnPropertyChanged(nameof(Itens));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Auto-properties only: edits to an item's fields raise no event on the item or on the
        /// containing DTO.
        /// </summary>
        public class ItemDeNotaDTO
        {
            public string Discriminacao { get; set; }
            public string Destino { get; set; }
            public decimal Quantidade { get; set; }
            public string UnidadeDeMedida { get; set; }
            public decimal ValorTotal { get; set; }
        }
    }
}
