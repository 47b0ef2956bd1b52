/*
 * Gives LINQ to SQL a typed row of the TipoDeOcorrenciaDeCobranca table, pairing a CodigoDoBanco
 * and a CodigoDaOcorrencia with a Descricao and a Significado text, on top of a generated key and
 * version stamp that override inherited members. Both codes are strings, so leading zeros and
 * padding are kept exactly as assigned, and the class itself places no uniqueness rule on a pair
 * of codes.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TipoDeOcorrenciaDeCobranca table: an occurrence code a bank sends in its collection return files. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TipoDeOcorrenciaDeCobranca")]
    public class TipoDeOcorrenciaDeCobrancaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger, so an inspected instance shows only the
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoBanco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDaOcorrencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _significado;

        /// <summary>
        /// LINQ to SQL leaves this key out of the INSERT and fills it from the database after
        /// SubmitChanges.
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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Codes compare ordinally as strings, so "2" and "02" are different values, and switching
        /// between them raises CodigoDoBanco.
        /// </summary>
        [Column]
        public string CodigoDoBanco
        {
            get
            {
                return this._codigoDoBanco;
            }
            set
            {
                if (this._codigoDoBanco != value)
                {
                    this._codigoDoBanco = value;
                    this.SendPropertyChanged("CodigoDoBanco");
                }
            }
        }

        /// <summary>
        /// The comparison works as it does for CodigoDoBanco: case and padding count, and assigning
        /// null over any text raises CodigoDaOcorrencia.
        /// </summary>
        [Column]
        public string CodigoDaOcorrencia
        {
            get
            {
                return this._codigoDaOcorrencia;
            }
            set
            {
                if (this._codigoDaOcorrencia != value)
                {
                    this._codigoDaOcorrencia = value;
                    this.SendPropertyChanged("CodigoDaOcorrencia");
                }
            }
        }

        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        [Column]
        public string Significado
        {
            get
            {
                return this._significado;
            }
            set
            {
                // Significado, like Descricao, is compared by content, so reassigning an equal
                // string built elsewhere raises nothing.
                if (this._significado != value)
                {
                    this._significado = value;
                    this.SendPropertyChanged("Significado");
                }
            }
        }
    }
}
