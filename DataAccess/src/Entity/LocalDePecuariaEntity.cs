/*
 * Binds a LINQ to SQL entity to its table using the same pattern as LocalDeArmazenagemEntity: one
 * private field per Column-mapped property, and setters that report through SendPropertyChanged
 * from BasicEntity. Unlike that class, every id here is a non-nullable int. Each row therefore
 * carries IdEmpresa, IdItemDeEstoque, IdUnidadeDeNegocio and IdUnidadeDeMedidaDaCapacidade, and a
 * new instance holds 0 in each until assigned. Id is filled by the database on insert, and
 * TimeStamp lets LINQ to SQL detect concurrent edits on update.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LocalDePecuaria table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LocalDePecuaria")]
    public class LocalDePecuariaEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from the debugger so only the properties appear when inspecting an instance.
        /// Writing a field directly bypasses the change report.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeMedidaDaCapacidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _capacidade;

        /// <summary>
        /// Generated by the database. After SubmitChanges inserts the row, LINQ to SQL copies the
        /// new key back through this property.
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
                // A different array instance counts as a change even when its bytes match, because
                // object.Equals compares array references.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        /// <summary>
        /// Non-nullable here, while LocalDeArmazenagemEntity declares IdUnidadeDeNegocio as int?. A
        /// NULL cannot be represented in this class.
        /// </summary>
        [Column]
        public int IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        /// <summary>
        /// No code links Capacidade to IdUnidadeDeMedidaDaCapacidade. Setting one leaves the other
        /// as it was.
        /// </summary>
        [Column]
        public int IdUnidadeDeMedidaDaCapacidade
        {
            get
            {
                return this._idUnidadeDeMedidaDaCapacidade;
            }
            set
            {
                if (this._idUnidadeDeMedidaDaCapacidade != value)
                {
                    this._idUnidadeDeMedidaDaCapacidade = value;
                    this.SendPropertyChanged("IdUnidadeDeMedidaDaCapacidade");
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
                // Ordinal, case-sensitive comparison, so a change in letter case alone is stored
                // and reported.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        /// <summary>
        /// Plain bool, so a newly constructed instance has Ativo false until it is set.
        /// </summary>
        [Column]
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
            set
            {
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        /// <summary>
        /// The setter stores any int, including zero and negative values.
        /// </summary>
        [Column]
        public int Capacidade
        {
            get
            {
                return this._capacidade;
            }
            set
            {
                if (this._capacidade != value)
                {
                    this._capacidade = value;
                    this.SendPropertyChanged("Capacidade");
                }
            }
        }
    }
}
