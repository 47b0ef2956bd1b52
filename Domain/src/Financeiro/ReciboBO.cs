/*
 * Holds a receipt's issue date, amount, origin text and id, free text and optional supplier id.
 * Every setter returns early when the new value equals the stored one, so Notify runs only on a
 * real change and never for a repeated assignment.
 */
using Domain.interfaces;
using System;

namespace Domain.Financeiro
{
    public class ReciboBO : BasicBO
    {
        DateTime dataDeEmissao;
        decimal valor;
        string origem;
        int idOrigem;
        string texto;
        int? idFornecedor;

        public override int Id
        {
            get => base.Id;
        }
        public DateTime DataDeEmissao
        {
            get => dataDeEmissao; set
            {
                // DateTime.Equals compares ticks only, so two values at the same instant but with
                // a different Kind count as equal and raise no notification.
                if (DateTime.Equals(dataDeEmissao, value)) return;
                dataDeEmissao = value;
                Notify(PropertyNames.DataDeEmissao);
            }
        }
        public decimal Valor
        {
            get => valor; set
            {
                // decimal.Equals compares the numeric value, so assigning 1.00m over 1.0m is
                // treated as no change and keeps the stored scale.
                if (decimal.Equals(valor, value)) return;
                valor = value;
                Notify(PropertyNames.Valor);
            }
        }
        public string Origem
        {
            get => origem; set
            {
                // The comparison is ordinal and case-sensitive, so "abc" over "ABC" notifies, and
                // null over null does not.
                if (string.Equals(origem, value, StringComparison.Ordinal)) return;
                origem = value;
                Notify(PropertyNames.Origem);
            }
        }
        public int IdOrigem
        {
            get => idOrigem; set
            {
                if (idOrigem == value) return;
                idOrigem = value;
                Notify(PropertyNames.IdOrigem);
            }
        }
        public string Texto
        {
            get => texto; set
            {
                if (string.Equals(texto, value, StringComparison.Ordinal)) return;
                texto = value;
                Notify(PropertyNames.Texto);
            }
        }
        public int? IdFornecedor
        {
            get => idFornecedor; set
            {
                // Nullable.Equals treats two nulls as equal and a null against a value as
                // different, so clearing the supplier id notifies once.
                if (Nullable.Equals(idFornecedor, value)) return;
                idFornecedor = value;
                Notify(PropertyNames.IdFornecedor);
            }
        }

        public ReciboBO()
        {

        }
    }
}
