/*
 * Holds one ContraparteDeImovelRural row as a LINQ to SQL mapped object with ten properties. Each
 * property sits over a private field whose setter stores a value and calls SendPropertyChanged
 * from BasicEntity with the property's own name only when it differs. Id and TimeStamp override
 * BasicEntity members for the generated key and row version. IdImovel is a non-nullable int while
 * IdEmpresa is nullable; Cnpj and Cpf are independent strings, and PercentagemDeParticipacao is a
 * decimal whose equality ignores trailing zeros.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContraparteDeImovelRural table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContraparteDeImovelRural")]
    public class ContraparteDeImovelRuralEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idImovel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _codigoDoTipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemDeParticipacao;

        /// <summary>
        /// Generated by the database on insert; a new instance reads 0 until LINQ to SQL writes the
        /// key back.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Reference comparison on the array: an equal-content copy raises the change, the
                // same instance does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdImovel
        {
            get
            {
                return this._idImovel;
            }
            set
            {
                // Non-nullable, so a new instance holds 0 until set, and loading a row with NULL
                // in this column makes LINQ to SQL throw.
                if (this._idImovel != value)
                {
                    this._idImovel = value;
                    this.SendPropertyChanged("IdImovel");
                }
            }
        }

        [Column]
        public int CodigoDoTipo
        {
            get
            {
                return this._codigoDoTipo;
            }
            set
            {
                // Any int is accepted; this class checks no set of allowed codes.
                if (this._codigoDoTipo != value)
                {
                    this._codigoDoTipo = value;
                    this.SendPropertyChanged("CodigoDoTipo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                // Nullable comparison: null to null raises nothing, while null to a number or a
                // number to null raises. A NULL column loads as null.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Natureza
        {
            get
            {
                return this._natureza;
            }
            set
            {
                if (this._natureza != value)
                {
                    this._natureza = value;
                    this.SendPropertyChanged("Natureza");
                }
            }
        }

        [Column]
        public string Cnpj
        {
            get
            {
                return this._cnpj;
            }
            set
            {
                // Set independently of Cpf; storing one never clears the other, and both compare
                // text ordinally.
                if (this._cnpj != value)
                {
                    this._cnpj = value;
                    this.SendPropertyChanged("Cnpj");
                }
            }
        }

        [Column]
        public string Cpf
        {
            get
            {
                return this._cpf;
            }
            set
            {
                if (this._cpf != value)
                {
                    this._cpf = value;
                    this.SendPropertyChanged("Cpf");
                }
            }
        }

        [Column]
        public decimal PercentagemDeParticipacao
        {
            get
            {
                return this._percentagemDeParticipacao;
            }
            set
            {
                // Decimal inequality compares numeric value, not scale. With 25.0 stored,
                // assigning 25.00 raises nothing and the field keeps 25.0. No range check is made,
                // and nothing here sums the rows of one IdImovel.
                if (this._percentagemDeParticipacao != value)
                {
                    this._percentagemDeParticipacao = value;
                    this.SendPropertyChanged("PercentagemDeParticipacao");
                }
            }
        }
    }
}
