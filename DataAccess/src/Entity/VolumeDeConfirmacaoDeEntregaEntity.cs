/*
 * Maps one VolumeDeConfirmacaoDeEntrega row for LINQ to SQL: a generated key, a row version, three
 * required int ids and three optional measures, which are a count and two decimal weights. Every
 * property reads a debugger-hidden field, and its setter compares, writes and calls
 * SendPropertyChanged with its own name. The ids are non-nullable and default to 0, while the
 * measures can hold null. A row can therefore record a volume without stating any count or weight.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the VolumeDeConfirmacaoDeEntrega table (confirmed count and weights of a volume of a sales invoice). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "VolumeDeConfirmacaoDeEntrega")]
    public class VolumeDeConfirmacaoDeEntregaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idConfirmacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idVolumeDeNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _pesoBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _pesoLiquido;

        /// <summary>
        /// IsDbGenerated: the key is omitted from the insert and copied back from the database
        /// afterwards, so it is 0 before submission.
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
        /// LINQ to SQL uses this row version in the WHERE clause of updates and deletes, and raises
        /// a change conflict when it no longer matches.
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
                // object.Equals on arrays compares references, so a new array with identical bytes
                // still goes through as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdConfirmacao, IdNota and IdVolumeDeNota are non-nullable ints. One a caller never sets
        /// is written as 0, and no code here checks that the three ids agree with each other.
        /// </summary>
        [Column]
        public int IdConfirmacao
        {
            get
            {
                return this._idConfirmacao;
            }
            set
            {
                if (this._idConfirmacao != value)
                {
                    this._idConfirmacao = value;
                    this.SendPropertyChanged("IdConfirmacao");
                }
            }
        }

        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        [Column]
        public int IdVolumeDeNota
        {
            get
            {
                return this._idVolumeDeNota;
            }
            set
            {
                if (this._idVolumeDeNota != value)
                {
                    this._idVolumeDeNota = value;
                    this.SendPropertyChanged("IdVolumeDeNota");
                }
            }
        }

        /// <summary>
        /// Null means no count was given, which is distinct from 0. The lifted != makes null to 0,
        /// and 0 to null, both count as changes.
        /// </summary>
        [Column]
        public System.Nullable<int> Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        /// <summary>
        /// When both sides have values the comparison ignores scale: with 2.50m stored, setting
        /// 2.5m compares equal, so 2.50m is kept and nothing is called.
        /// </summary>
        [Column]
        public System.Nullable<decimal> PesoBruto
        {
            get
            {
                return this._pesoBruto;
            }
            set
            {
                if (this._pesoBruto != value)
                {
                    this._pesoBruto = value;
                    this.SendPropertyChanged("PesoBruto");
                }
            }
        }

        /// <summary>
        /// Nothing here relates PesoLiquido to PesoBruto. Either can be null while the other has a
        /// value, and no ordering between the two is enforced.
        /// </summary>
        [Column]
        public System.Nullable<decimal> PesoLiquido
        {
            get
            {
                return this._pesoLiquido;
            }
            set
            {
                if (this._pesoLiquido != value)
                {
                    this._pesoLiquido = value;
                    this.SendPropertyChanged("PesoLiquido");
                }
            }
        }
    }
}
