/*
 * Holds one discount line of a FaturaPadraoBO: its name, the owning template's id, an accounting
 * account id and a percentage. Each setter stores the value and raises a change notification only
 * when the new value differs from the old one, so repeated assignments stay silent. Once
 * FaturaPadraoBO.AdicionaDescontos subscribes faturaPadraoPropertyChanged to the template's change
 * event, the discount copies the template's Id and Repositorio whenever those change.
 */
using System.ComponentModel;
using System.Diagnostics;
using Constants.Enums;

namespace Domain.Vendas
{
    public partial class FaturaPadraoBO
    {
        public class Desconto : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nome;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idFaturaPadrao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idContaContabil;

            /// <summary>
            /// Stored as given: the setter checks no range, so zero or negative percentages are
            /// accepted.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal percentagem;
            public string Nome
            {
                get
                {
                    return nome;
                }
                set
                {
                    // Two nulls compare equal here, so clearing a name that is already null raises
                    // nothing.
                    if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
                    {
                        nome = value;
                        this.OnPropertyChanged(JsonLabels.Nome);
                    }
                }
            }

            public int IdFaturaPadrao
            {
                get
                {
                    return idFaturaPadrao;
                }
                set
                {
                    // Because an unchanged id is skipped, a template raising Id with the same
                    // value produces no notification on the discount.
                    if (idFaturaPadrao != value)
                    {
                        idFaturaPadrao = value;
                        this.OnPropertyChanged(JsonLabels.IdFaturaPadrao);
                    }
                }
            }

            public int IdContaContabil
            {
                get
                {
                    return idContaContabil;
                }
                set
                {
                    if (idContaContabil != value)
                    {
                        idContaContabil = value;
                        this.OnPropertyChanged(JsonLabels.IdContaContabil);
                    }
                }
            }

            public decimal Percentagem
            {
                get
                {
                    return percentagem;
                }
                set
                {
                    // decimal.Equals ignores scale, so setting 5.0 after 5.00 counts as no change
                    // and raises nothing.
                    if (!decimal.Equals(percentagem, value))
                    {
                        percentagem = value;
                        this.OnPropertyChanged(JsonLabels.Percentagem);
                    }
                }
            }
            /// <summary>
            /// Keeps a discount linked to its template: when the template's Id or Repositorio
            /// changes, the discount copies the new value. Other property names are ignored.
            /// </summary>
            public void faturaPadraoPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                string propertyName = e.PropertyName;
                switch (propertyName)
                {
                    case "Id":
                        // The sender is expected to be a BasicBO; any other sender makes the cast
                        // yield null and the access throw.
                        IdFaturaPadrao = (sender as BasicBO).Id;
                        break;
                    case "Repositorio":
                        // The repository is copied by reference from the template, so both share
                        // the same object.
                        Repositorio = (sender as BasicBO).Repositorio;
                        break;
                }
            }

            /// <summary>
            /// Leaves every field at its default, a null name, zero ids and zero percentage, until
            /// it is set directly or the template raises an Id change.
            /// </summary>
            public Desconto()
            {
            }
        }
    }
}
