/*
 * Represents one instalment of an invoice, tied to a receivable by IdContaAReceber, with its due
 * date, principal, surcharge and discount shares, amount received and the note numbers it refers
 * to. FaturaBO builds or reuses these by receivable id. It spreads order surcharges and discounts
 * into ValorDosAcrescimosAReceber and ValorDosDescontosAAplicar, and fills NumeroDocumento and
 * NFEntrada from the invoice's notes or loads. Valida checks a single instalment, and
 * FaturaChanged keeps it linked to the invoice once subscribed.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Text;
using Constants.Enums;

namespace Domain.Vendas
{
    public partial class FaturaBO
    {
        public class Duplicata : BasicBO
        {
            private int __IdFatura;
            private int __IdContaAReceber;
            private string __NumeroParcela;
            private string __NumeroDocumento;
            private string __NFEntrada;
            private DateTime __DataVencimento;
            private decimal __ValorPrincipal;
            private decimal __ValorDosAcrescimosAReceber;
            private decimal __ValorDosDescontosAAplicar;
            private decimal __ValorRecebido;
            private int? __IdUnidadeDeNegocio;
            private string __Observacoes;
            private int? __IdPrevisao;

            public int IdFatura { get => __IdFatura; set { if (__IdFatura == value) return; __IdFatura = value; FoiAlterado(JsonLabels.IdFatura); } }
            /// <summary>
            /// FaturaBO uses this as the matching key when it rebuilds instalments, and treats 0 or
            /// less as having no receivable yet.
            /// </summary>
            public int IdContaAReceber { get => __IdContaAReceber; set { if (__IdContaAReceber == value) return; __IdContaAReceber = value; FoiAlterado(JsonLabels.IdContaAReceber); } }
            public string NumeroParcela { get => __NumeroParcela; set { if (__NumeroParcela == value) return; __NumeroParcela = value; FoiAlterado(JsonLabels.NumeroParcela); } }
            /// <summary>
            /// FaturaBO fills this with "NF " followed by the distinct note numbers joined by
            /// commas, truncated to 50 characters.
            /// </summary>
            public string NumeroDocumento { get => __NumeroDocumento; set { if (__NumeroDocumento == value) return; __NumeroDocumento = value; FoiAlterado(JsonLabels.NumeroDocumento); } }
            /// <summary>
            /// Holds the distinct inbound note numbers joined by commas, truncated to 20 characters
            /// by FaturaBO.
            /// </summary>
            public string NFEntrada { get => __NFEntrada; set { if (__NFEntrada == value) return; __NFEntrada = value; FoiAlterado(JsonLabels.NFEntrada); } }
            public DateTime DataVencimento { get => __DataVencimento; set { if (__DataVencimento == value) return; __DataVencimento = value; FoiAlterado(JsonLabels.DataVencimento); } }
            public decimal ValorPrincipal { get => __ValorPrincipal; set { if (__ValorPrincipal == value) return; __ValorPrincipal = value; FoiAlterado(JsonLabels.ValorPrincipal); } }
            /// <summary>
            /// These two hold the instalment's share of order surcharges and discounts, each
            /// rounded to two decimals, with rounding leftovers added to the last instalment.
            /// </summary>
            public decimal ValorDosAcrescimosAReceber { get => __ValorDosAcrescimosAReceber; set { if (__ValorDosAcrescimosAReceber == value) return; __ValorDosAcrescimosAReceber = value; FoiAlterado(JsonLabels.ValorDosAcrescimosAReceber); } }
            public decimal ValorDosDescontosAAplicar { get => __ValorDosDescontosAAplicar; set { if (__ValorDosDescontosAAplicar == value) return; __ValorDosDescontosAAplicar = value; FoiAlterado(JsonLabels.ValorDosDescontosAAplicar); } }
            public decimal ValorRecebido { get => __ValorRecebido; set { if (__ValorRecebido == value) return; __ValorRecebido = value; FoiAlterado(JsonLabels.ValorRecebido); } }
            public int? IdUnidadeDeNegocio { get => __IdUnidadeDeNegocio; set { if (__IdUnidadeDeNegocio == value) return; __IdUnidadeDeNegocio = value; FoiAlterado(JsonLabels.IdUnidadeDeNegocio); } }
            public string Observacoes { get => __Observacoes; set { if (__Observacoes == value) return; __Observacoes = value; FoiAlterado(JsonLabels.Observacoes); } }
            public int? IdPrevisao { get => __IdPrevisao; set { if (__IdPrevisao == value) return; __IdPrevisao = value; FoiAlterado(JsonLabels.IdPrevisao); } }

            /// <summary>
            /// Due dates must fall inside the SQL datetime range, and the principal must be
            /// positive. All errors are reported together.
            /// </summary>
            public void Valida() {
                StringBuilder erros = new StringBuilder();
                // A DateTime left at its default value falls below SqlDateTime.MinValue and fails
                // here. The limits themselves are also rejected, because both comparisons include
                // equality.
                if (DataVencimento <= (DateTime) SqlDateTime.MinValue || DataVencimento >= (DateTime) SqlDateTime.MaxValue)
                    erros.AppendLine("Vencimento incorreto!");
                if (ValorPrincipal <= 0M)
                    erros.AppendLine("Valor incorreto!");

                if (erros.Length > 0)
                    throw new Exception(erros.ToString());
            }

            /// <summary>
            /// When the invoice gets an id, the document number is overwritten with "Fatura {id}".
            /// This replaces any tax note numbers set earlier.
            /// </summary>
            public void FaturaChanged(object sender, PropertyChangedEventArgs e) {
                switch (e.PropertyName) {
                    case "Id":
                        // The as cast gives null when the sender is not a FaturaBO, and reading Id
                        // then throws.
                        IdFatura = (sender as FaturaBO).Id;
                        // Example: an invoice saved with Id 1234 gives every subscribed instalment
                        // the number "Fatura 1234". A handler subscribed twice runs twice, but the
                        // setter's equality check means the second run raises no change.
                        NumeroDocumento = string.Format("Fatura {0}", IdFatura);
                        break;
                    case "Repositorio":
                        Repositorio = (sender as FaturaBO).Repositorio;
                        break;
                }
            }
        }
    }
}
