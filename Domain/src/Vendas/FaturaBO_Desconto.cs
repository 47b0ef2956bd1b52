/*
 * Holds one named discount of an invoice: the accounting account it is debited to, a percentage
 * and a value. Each setter records a change only when the value really differs.
 * FaturaBO.AdicionaDesconto sets IdFatura and Repositorio and subscribes FaturaChanged to the
 * invoice's PropertyChanged, so later changes to the invoice id or repository reach the discount.
 */
using Constants.Enums;

namespace Domain.Vendas
{
    public partial class FaturaBO
    {
        public class Desconto : BasicBO
        {
            private int __IdFatura;
            private int __IdContaContabil;
            private string __NomeDoDesconto;
            private decimal __Percentagem;
            private decimal __Valor;

            /// <summary>
            /// The equality check before assigning means that setting the same value again raises
            /// no change notification.
            /// </summary>
            public int IdFatura { get => __IdFatura; set { if (__IdFatura == value) return; __IdFatura = value; FoiAlterado(JsonLabels.IdFatura); } }
            public int IdContaContabil { get => __IdContaContabil; set { if (__IdContaContabil == value) return; __IdContaContabil = value; FoiAlterado(JsonLabels.IdContaContabil); } }
            public string NomeDoDesconto { get => __NomeDoDesconto; set { if (__NomeDoDesconto == value) return; __NomeDoDesconto = value; FoiAlterado(JsonLabels.NomeDoDesconto); } }
            public decimal Percentagem { get => __Percentagem; set { if (__Percentagem == value) return; __Percentagem = value; FoiAlterado(JsonLabels.Percentagem); } }
            public decimal Valor { get => __Valor; set { if (__Valor == value) return; __Valor = value; FoiAlterado(JsonLabels.Valor); } }

            /// <summary>
            /// Mirrors the parent invoice's Id and Repositorio changes.
            /// </summary>
            public void FaturaChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
                switch (e.PropertyName) {
                    case "Id":
                        // The as cast gives null when the sender is not a FaturaBO, and reading Id
                        // then throws.
                        IdFatura = (sender as FaturaBO).Id;
                        break;
                    case "Repositorio":
                        Repositorio = (sender as FaturaBO).Repositorio;
                        break;
                }
            }
        }
    }
}
