/*
 * Two nested types of the purchase invoice hold change-notifying state. NotaReferenciada links the
 * invoice to a referenced outgoing or supplier note, and MesDeReferenciaBO holds a reference month
 * and year. Each setter returns early when the value is unchanged; otherwise it stores the value
 * and raises PropertyChanged with a name taken from JsonLabels. NotaReferenciada keeps its IdNota
 * and repository in step with its owning invoice through NotaChanged, which must be subscribed to
 * that invoice's PropertyChanged for the sync to happen.
 */
using Constants.Enums;

namespace Domain.Compras
{
    public partial class NotaFiscalDeCompraBO : global::Domain.BasicBO
    {
        #region Classe NotaReferenciada

        public class NotaReferenciada : global::Domain.BasicBO
        {
            #region Atributos
            
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idNota;

            /// <summary>
            /// The two referenced ids are nullable and independent of each other; nothing here
            /// requires exactly one of them to be set.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private global::System.Nullable<int> idNotaDeSaidaReferenciada;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private global::System.Nullable<int> idNotaDeFornecedorReferenciada;
            #endregion

            public int IdNota
            {
                get => this.idNota;
                set
                {
                    if (this.idNota == value) return;
                    this.idNota = value;
                    this.OnPropertyChanged(JsonLabels.IdNota);
                }
            }

            public global::System.Nullable<int> IdNotaDeSaidaReferenciada
            {
                get => this.idNotaDeSaidaReferenciada;
                set
                {
                    // Nullable.Equals treats two nulls as equal and a null versus a value as
                    // different, so clearing an id that is already null raises no event.
                    if (global::System.Nullable.Equals(idNotaDeSaidaReferenciada, value)) return;
                    this.idNotaDeSaidaReferenciada = value;
                    this.OnPropertyChanged(JsonLabels.IdNotaDeSaidaReferenciada);
                }
            }

            public global::System.Nullable<int> IdNotaDeFornecedorReferenciada
            {
                get => this.idNotaDeFornecedorReferenciada;
                set
                {
                    if (global::System.Nullable.Equals(idNotaDeFornecedorReferenciada, value)) return;
                    this.idNotaDeFornecedorReferenciada = value;
                    this.OnPropertyChanged(JsonLabels.IdNotaDeFornecedorReferenciada);
                }
            }

            /// <summary>
            /// Handler for the owner's PropertyChanged. When the owner reports Id, its Id is copied
            /// into IdNota, which raises this object's own event if the value differs. When the
            /// owner reports Repositorio, the repository is copied over, and any other name is
            /// ignored. The sender must be a NotaFiscalDeCompraBO, since the as-cast gives null
            /// otherwise and the member access then throws.
            /// </summary>
            public void NotaChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName) 
                {
                    // nameof(this.Id) is the string "Id", so this case matches only when the owner
                    // raises the event with exactly that name.
                    case nameof(this.Id):
                        this.IdNota = (sender as NotaFiscalDeCompraBO).Id;
                        break;
                    case nameof(this.Repositorio):
                        this.repositorio = (sender as NotaFiscalDeCompraBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }
        }

        public class MesDeReferenciaBO : global::System.ComponentModel.INotifyPropertyChanged
        {
            #region Atributos
            
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int mes;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int ano;

            /// <summary>
            /// Keeps subscribers out of runtime serialization of the object.
            /// </summary>
            [field: global::System.NonSerialized]
            private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
            
            #endregion

            /// <summary>
            /// Mes and Ano accept any int; no month range or year check is done here.
            /// </summary>
            public int Mes
            {
                get => this.mes;
                set
                {
                    if (this.mes == value) return;
                    this.mes = value;
                    this.OnPropertyChanged(JsonLabels.Mes);
                }
            }

            public int Ano
            {
                get => this.ano;
                set
                {
                    if (this.ano == value) return;
                    this.ano = value;
                    this.OnPropertyChanged(JsonLabels.Ano);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    // Lock-free subscribe: combine value with a snapshot of the field and publish
                    // the result only if the field still holds that snapshot. Example: with
                    // handler A subscribed, two threads add B and C. If C's swap lands first the
                    // field becomes A+C, B's CompareExchange then returns A+C instead of A, and
                    // the loop retries to store A+C+B, so no handler is lost.
                    var propertyChanged = this.propertyChangedHandler;
                    global::System.ComponentModel.PropertyChangedEventHandler comparand;
                    do
                    {
                        comparand = propertyChanged;
                        var value2 = (global::System.ComponentModel.PropertyChangedEventHandler) global::System.Delegate.Combine(comparand, value);
                        propertyChanged = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, value2, comparand);
                    } while (!ReferenceEquals(propertyChanged, comparand));
                }
                remove
                {
                    var propertyChanged = this.propertyChangedHandler;
                    global::System.ComponentModel.PropertyChangedEventHandler comparand;
                    do
                    {
                        comparand = propertyChanged;
                        // Delegate.Remove returns the list unchanged when value is not subscribed,
                        // and null once the last handler is removed.
                        var value2 = (global::System.ComponentModel.PropertyChangedEventHandler) global::System.Delegate.Remove(comparand, value);
                        propertyChanged = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, value2, comparand);
                    } while (!ReferenceEquals(propertyChanged, comparand));
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            protected void OnPropertyChanged(string propertyName) => OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));

            protected void OnPropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
            {
                // Reading the field once into a local means an unsubscribe on another thread
                // between the null check and the call cannot leave a null delegate to be invoked.
                var propertyChanged = this.propertyChangedHandler;
                if (propertyChanged != null)
                    propertyChanged(this, eventArgs);
            }
        }
        #endregion
    }
}
