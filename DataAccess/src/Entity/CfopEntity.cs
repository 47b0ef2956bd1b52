/*
 * Maps one row of the Cfop table for LINQ to SQL. It has a generated Id, a TimeStamp version
 * column, the Nome and Natureza text columns, and six boolean flags: ForaDoEstado,
 * UtilizavelEmNFSe, UtilizavelEmCTe, CreditoIcms, CreditoIcmsST and CreditoIpi. The flags are
 * non-nullable bool, so each holds only true or false, and a new instance starts with all six
 * false. Each setter compares, stores and then calls SendPropertyChanged with its property name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Cfop table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Cfop")]
    public class CfopEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are kept out of the debugger display; read values through the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _foraDoEstado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _utilizavelEmNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _utilizavelEmCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _creditoIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _creditoIcmsST;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _creditoIpi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;

        /// <summary>
        /// Generated by the database on insert and copied back by LINQ to SQL, so callers creating
        /// a row leave it at 0.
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

        /// <summary>
        /// LINQ to SQL compares this version column on update to detect a concurrent change to the
        /// row.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Reference comparison for the array: an equal-content copy is still treated as a
                // new value.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
        public bool ForaDoEstado
        {
            get
            {
                return this._foraDoEstado;
            }
            set
            {
                // The six flags are independent columns; nothing here stops, for example,
                // CreditoIcms and CreditoIcmsST from both being true.
                if (this._foraDoEstado != value)
                {
                    this._foraDoEstado = value;
                    this.SendPropertyChanged("ForaDoEstado");
                }
            }
        }

        [Column]
        public bool UtilizavelEmNFSe
        {
            get
            {
                return this._utilizavelEmNFSe;
            }
            set
            {
                if (this._utilizavelEmNFSe != value)
                {
                    this._utilizavelEmNFSe = value;
                    this.SendPropertyChanged("UtilizavelEmNFSe");
                }
            }
        }

        [Column]
        public bool UtilizavelEmCTe
        {
            get
            {
                return this._utilizavelEmCTe;
            }
            set
            {
                if (this._utilizavelEmCTe != value)
                {
                    this._utilizavelEmCTe = value;
                    this.SendPropertyChanged("UtilizavelEmCTe");
                }
            }
        }

        [Column]
        public bool CreditoIcms
        {
            get
            {
                return this._creditoIcms;
            }
            set
            {
                if (this._creditoIcms != value)
                {
                    this._creditoIcms = value;
                    this.SendPropertyChanged("CreditoIcms");
                }
            }
        }

        [Column]
        public bool CreditoIcmsST
        {
            get
            {
                return this._creditoIcmsST;
            }
            set
            {
                if (this._creditoIcmsST != value)
                {
                    this._creditoIcmsST = value;
                    this.SendPropertyChanged("CreditoIcmsST");
                }
            }
        }

        [Column]
        public bool CreditoIpi
        {
            get
            {
                return this._creditoIpi;
            }
            set
            {
                if (this._creditoIpi != value)
                {
                    this._creditoIpi = value;
                    this.SendPropertyChanged("CreditoIpi");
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
                // Ordinal, case-sensitive comparison; Natureza accepts any string, including null.
                if (this._natureza != value)
                {
                    this._natureza = value;
                    this.SendPropertyChanged("Natureza");
                }
            }
        }
    }
}
