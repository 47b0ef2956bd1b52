/*
 * Supplier-invoice integration record with hand-written change notification through DTOBase's
 * NotifyOfPropertyChange. Each setter returns early when the new value equals the stored one, so
 * assigning the same value raises no event. Date setters label the stored value as UTC without
 * converting it. SaldoAPagar is derived, so the two setters that feed it also announce it.
 */
using Constants;
using System;

namespace DataTransfer.DTO
{
    public class IntegracaoDeNotaFiscalDeFornecedorDTO : DTOBase
    {
        #region Fields

        private int id;
        private int idNotaFiscal;
        private string tipoDeIntegracao;
        private DateTime data;
        private int idObjeto;
        private decimal valor;
        private DateTime? dataVencimento;
        private decimal valorDoObjeto;
        private decimal valorPago;

        #endregion

        #region Properties

        public int Id
        {
            get => id;
            
            set
            {
                if (id == value) return;
                
                id = value;

                NotifyOfPropertyChange(nameof(Id));
            }
        }

        public int IdNotaFiscal
        {
            get => idNotaFiscal;
            
            set
            {
                if (idNotaFiscal == value) return;
                
                idNotaFiscal = value;

                NotifyOfPropertyChange(nameof(IdNotaFiscal));
            }
        }

        public string TipoDeIntegracao
        {
            get => tipoDeIntegracao;
            
            set
            {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" notifies; two
                // nulls count as equal and return early.
                if (string.Equals(tipoDeIntegracao, value, StringComparison.Ordinal)) return;
                
                tipoDeIntegracao = value;

                NotifyOfPropertyChange(nameof(TipoDeIntegracao));
            }
        }

        public DateTime Data
        {
            get => data;
            
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                // ticks labelled Local after a Utc value returns early and keeps the stored Utc
                // value.
                if (DateTime.Equals(data, value)) return;
                
                // SpecifyKind only relabels: 10:00 Local is stored as 10:00 Utc, not shifted by
                // the time-zone offset.
                data = DateTime.SpecifyKind(value, DateTimeKind.Utc);

                NotifyOfPropertyChange(nameof(Data));
            }
        }

        public int IdObjeto
        {
            get => idObjeto;
            
            set
            {
                if (idObjeto == value) return;
                
                idObjeto = value;

                NotifyOfPropertyChange(nameof(IdObjeto));
            }
        }

        public decimal Valor
        {
            get => valor;
            
            set
            {
                if (decimal.Equals(valor, value)) return;
                
                valor = value;

                NotifyOfPropertyChange(nameof(Valor));
            }
        }

        public DateTime? DataVencimento
        {
            get => dataVencimento;
            
            set
            {
                // object.Equals on the nullable values treats two nulls as equal and, as in the
                // Data setter, ignores Kind.
                if (Equals(dataVencimento, value)) return;
                
                dataVencimento = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : default(DateTime?);

                NotifyOfPropertyChange(nameof(DataVencimento));
            }
        }

        public decimal ValorDoObjeto
        {
            get => valorDoObjeto;
            
            set
            {
                if (decimal.Equals(valorDoObjeto, value)) return;
                
                valorDoObjeto = value;

                // SaldoAPagar has no setter, so its change is raised here; the field is already
                // updated, so a listener that reads it gets the new balance.
                NotifyOfPropertyChange(nameof(SaldoAPagar));
                NotifyOfPropertyChange(nameof(ValorDoObjeto));
            }
        }

        public decimal ValorPago
        {
            get => valorPago;
            
            set
            {
                if (decimal.Equals(valorPago, value)) return;
                
                valorPago = value;

                NotifyOfPropertyChange(nameof(SaldoAPagar));
                NotifyOfPropertyChange(nameof(ValorPago));
            }
        }

        /// <summary>
        /// Example: ValorDoObjeto 1000 and ValorPago 400 give 600; ValorPago above ValorDoObjeto
        /// gives a negative balance.
        /// </summary>
        public decimal SaldoAPagar => ValorDoObjeto - ValorPago;

        #endregion

    }
}
