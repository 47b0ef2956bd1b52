/*
 * Holds one entry with a date, document, history text and signed value, and derives its direction
 * and absolute amount from the sign. It also builds a text key from its fields, used in place of
 * the document when the document is empty.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class LancamentoBancarioDTO
    {
        private DateTime data;
        private string hashCode;

        public DateTime Data
        {
            get
            {
                return this.data;
            }
            set
            {
                // SpecifyKind only relabels the value as UTC; the clock time is kept, not
                // converted.
                this.data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }

        public string Documento { get; set; }

        public string Historico { get; set; }

        public Decimal Valor { get; set; }

        public string Saldo { get; set; }

        public string Situacao { get; set; }

        public int IdMovimentacaoFinanceira { get; set; }

        public Decimal ValorAbsoluto
        {
            get
            {
                // For example, a Valor of -10 gives 10 here and "SAIDA" from Natureza, while zero
                // counts as "ENTRADA".
                return this.Valor >= 0M ? this.Valor : -this.Valor;
            }
        }

        public string Natureza
        {
            get
            {
                return this.Valor >= 0M ? "ENTRADA" : "SAIDA";
            }
        }

        public string DocumentoSemFormatacao
        {
            get
            {
                // An empty or null document falls back to HashCode; otherwise all spaces are
                // removed, so "12 34" becomes "1234".
                return string.IsNullOrEmpty(this.Documento) ? this.HashCode : this.Documento?.Replace(" ", "").Trim();
            }
        }

        public string HashCode
        {
            get
            {
                // Built once on first read and cached, so later changes to Data, Historico or
                // Valor leave it unchanged; Historico must be non-null at that moment.
                if (this.hashCode == null)
                    this.hashCode = string.Format("{0}-{1}-{2}-{3}", this.Data.GetHashCode(), this.Historico.GetHashCode(), this.Natureza.GetHashCode(), this.Valor.GetHashCode());
                return this.hashCode;
            }
        }

        public List<MovimentacaoFinanceiraDTO> Movimentacoes { get; set; }
    }
}
