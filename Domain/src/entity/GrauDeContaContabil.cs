/*
 * Holds one LINQ to SQL mapped row whose setters store a value and call OnPropertyChanged with the
 * property's name only when the new value differs, so assigning an equal value raises no
 * notification.
 */
namespace Domain.entity
{
    /// <summary>
    /// One row per level of the chart of accounts, holding how many digits that level uses.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class GrauDeContaContabil : BasicEntity
    {
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Grau;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Digitos;
        
        /// <summary>
        /// Marked as database-generated, so LINQ to SQL fills this key after an insert, and that
        /// assignment also raises the notification.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=true)]
        public override int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
				if ((this._Id != value))
				{
                    this._Id = value;
                    // The literal must match the property name exactly, or listeners watching "Id"
                    // miss the change after a rename.
                    this.OnPropertyChanged("Id");
				}
            }
        }
        
        /// <summary>
        /// As the version column, LINQ to SQL compares it on update for optimistic concurrency and
        /// refreshes it after writes.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
				// object.Equals on arrays compares references, so a new array with identical bytes
				// still counts as a change and notifies.
				if ((object.Equals(this._TimeStamp, value) == false))
				{
                    this._TimeStamp = value;
                    this.OnPropertyChanged("TimeStamp");
				}
            }
        }
        
        /// <summary>
        /// Level number of the account; the code does not check for uniqueness or range.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int Grau
        {
            get
            {
                return this._Grau;
            }
            set
            {
				if ((this._Grau != value))
				{
                    this._Grau = value;
                    this.OnPropertyChanged("Grau");
				}
            }
        }
        
        /// <summary>
        /// Digit count for the level in Grau; zero or negative values are not rejected here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int Digitos
        {
            get
            {
                return this._Digitos;
            }
            set
            {
				if ((this._Digitos != value))
				{
                    this._Digitos = value;
                    this.OnPropertyChanged("Digitos");
				}
            }
        }

        /// <summary>
        /// LINQ to SQL materializes rows through this constructor, so a new instance starts with
        /// Id, Grau and Digitos at 0 and TimeStamp null.
        /// </summary>
        public GrauDeContaContabil()
        {
        }
    }
}
