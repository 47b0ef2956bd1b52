/*
 * Holds one budget-account record as mutable fields behind properties: an id, a byte-array
 * timestamp, a name, an optional parent account id with a separate parent-name string, and two
 * integers for level and order. Each setter compares the incoming value with the stored one using
 * a comparison suited to its type, stores it, then passes a cached event-args instance from
 * PropertyChangedEventArgsCache to the inherited OnPropertyChanged.
 */
namespace DataTransfer.DTO
{
    using System;

    /// <summary>
    /// Budget-account DTO; every setter raises a change notice through OnPropertyChanged only when the value
    /// really differs, so assigning the same value stays silent.
    /// </summary>
    public class ContaDoBudgetDTO : DTOBase
    {
        // Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int id;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string nome;
        /// <summary>
        /// Null means no parent id is set; the field's default is null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> idContaMae;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string nomeDaContaMae;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int grau;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int ordem;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string natureza;

        // Properties
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    // The field is written before the notice is raised, so handlers that read Id
                    // back see the new value.
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }
        }

        public byte[] TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                // For arrays, object.Equals compares references, not contents: a new array with
                // identical bytes still raises a notice, and changing bytes inside the stored
                // array raises none.
                if (!object.Equals(this.timeStamp, value))
                {
                    this.timeStamp = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
                }
            }
        }

        public string Nome
        {
            get
            {
                return this.nome;
            }
            set
            {
                // The comparison is ordinal and case-sensitive, so "Conta" to "conta" counts as a
                // change, and so does null to "" because string.Equals(null, "") is false.
                if (!string.Equals(this.nome, value, System.StringComparison.Ordinal))
                {
                    this.nome = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }
        }

        public System.Nullable<int> IdContaMae
        {
            get
            {
                return this.idContaMae;
            }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null as different from any
                // value, so null to null stays silent while null to 0 raises a notice.
                if (!System.Nullable.Equals(this.idContaMae, value))
                {
                    this.idContaMae = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaMae);
                }
            }
        }

        public string NomeDaContaMae
        {
            get
            {
                return this.nomeDaContaMae;
            }
            set
            {
                if (!string.Equals(this.nomeDaContaMae, value, System.StringComparison.Ordinal))
                {
                    this.nomeDaContaMae = value;
                    // This name is stored separately from IdContaMae; changing either one neither
                    // updates nor notifies the other.
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaMae);
                }
            }
        }

        public int Grau
        {
            get
            {
                return this.grau;
            }
            set
            {
                if (this.grau != value)
                {
                    this.grau = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Grau);
                }
            }
        }

        public int Ordem
        {
            get
            {
                return this.ordem;
            }
            set
            {
                // Plain integer comparison, so setting 3 when the stored value is 3 raises
                // nothing.
                if (this.ordem != value)
                {
                    this.ordem = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Ordem);
                }
            }
        }

        public string Natureza
        {
            get
            {
                return this.natureza;
            }
            set
            {
                if (!string.Equals(this.natureza, value, System.StringComparison.Ordinal))
                {
                    this.natureza = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Natureza);
                }
            }
        }
    }
}
