/*
 * Maps a LINQ to SQL table row whose seven columns are backed by private fields. Each setter
 * compares against the current value, assigns only on a change, then calls OnPropertyChanged with
 * the property name. Caption is derived from Nome, so the Nome setter also announces Caption. The
 * fields are hidden from the debugger, so inspect the properties instead.
 */
namespace Domain.entity
{
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class Fazenda : BasicEntity
    {
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdEmpresa;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Nome;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdUnidadeDeNegocio;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Ativa;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _InscricaoEstadual;

        /// <summary>
        /// LINQ to SQL uses this parameterless constructor to materialize rows, and it leaves every
        /// field at its default.
        /// </summary>
        public Fazenda() { }

        /// <summary>
        /// Values go through the properties, so each raises its notification, and Nome also raises
        /// Caption. TimeStamp stays null and the other integers stay 0.
        /// </summary>
        public Fazenda(int id, string nome)
        {
            Id = id;
            Nome = nome;
        }
        
        /// <summary>
        /// IsDbGenerated makes the database supply this key on insert, and LINQ to SQL reads it
        /// back afterwards.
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
                    this.OnPropertyChanged("Id");
				}
            }
        }
        
        /// <summary>
        /// LINQ to SQL uses this version column to detect concurrent edits on update. The Equals
        /// check compares array references, not contents.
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
				if ((object.Equals(this._TimeStamp, value) == false))
				{
                    this._TimeStamp = value;
                    this.OnPropertyChanged("TimeStamp");
				}
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdEmpresa
        {
            get
            {
                return this._IdEmpresa;
            }
            set
            {
				if ((this._IdEmpresa != value))
				{
                    this._IdEmpresa = value;
                    this.OnPropertyChanged("IdEmpresa");
				}
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string Nome
        {
            get
            {
                return this._Nome;
            }
            set
            {
				// string.Equals here is ordinal and null-safe, so a change in letter case alone
				// counts as a change.
				if ((string.Equals(this._Nome, value) == false))
				{
                    this._Nome = value;
                    // Caption is raised as well because Caption returns Nome, so anything bound to
                    // Caption refreshes when the name changes.
                    this.OnPropertyChanged("Caption");
                    this.OnPropertyChanged("Nome");
				}
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdUnidadeDeNegocio
        {
            get
            {
                return this._IdUnidadeDeNegocio;
            }
            set
            {
				if ((this._IdUnidadeDeNegocio != value))
				{
                    this._IdUnidadeDeNegocio = value;
                    this.OnPropertyChanged("IdUnidadeDeNegocio");
				}
            }
        }
        
        /// <summary>
        /// The value is stored as an int, and the setter notifies on any different integer,
        /// including values other than 0 and 1.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int Ativa
        {
            get
            {
                return this._Ativa;
            }
            set
            {
				if ((this._Ativa != value))
				{
                    this._Ativa = value;
                    this.OnPropertyChanged("Ativa");
				}
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string InscricaoEstadual
        {
            get
            {
                return this._InscricaoEstadual;
            }
            set
            {
				if ((string.Equals(this._InscricaoEstadual, value) == false))
				{
                    this._InscricaoEstadual = value;
                    this.OnPropertyChanged("InscricaoEstadual");
				}
            }
        }

        /// <summary>
        /// The display text comes straight from Nome, so a null Nome gives a null Caption.
        /// </summary>
        public override string Caption => Nome;
    }
}
