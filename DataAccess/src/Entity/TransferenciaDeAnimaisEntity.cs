/*
 * Gives LINQ to SQL a typed row of the TransferenciaDeAnimais table that links two movement rows
 * by id, IdMovimentoDeOrigem and IdMovimentoDeDestino, and optionally an IdPesagemVacinacao,
 * alongside a generated key and version stamp overriding inherited members. The three links are
 * bare integers and no association is mapped here, so loading a transfer brings only the ids.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TransferenciaDeAnimais table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TransferenciaDeAnimais")]
    public class TransferenciaDeAnimaisEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMovimentoDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMovimentoDeDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPesagemVacinacao;

        /// <summary>
        /// LINQ to SQL omits Id from the INSERT and reads the generated key back after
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
        /// Both movement ids are non-nullable ints, so an unset one is 0 rather than null, and
        /// setting 0 on a new instance raises nothing.
        /// </summary>
        [Column]
        public int IdMovimentoDeOrigem
        {
            get
            {
                return this._idMovimentoDeOrigem;
            }
            set
            {
                if (this._idMovimentoDeOrigem != value)
                {
                    this._idMovimentoDeOrigem = value;
                    this.SendPropertyChanged("IdMovimentoDeOrigem");
                }
            }
        }

        [Column]
        public int IdMovimentoDeDestino
        {
            get
            {
                return this._idMovimentoDeDestino;
            }
            set
            {
                if (this._idMovimentoDeDestino != value)
                {
                    this._idMovimentoDeDestino = value;
                    this.SendPropertyChanged("IdMovimentoDeDestino");
                }
            }
        }

        /// <summary>
        /// Nullable, so the column may be NULL. Lifted != treats null and 0 as different and two
        /// nulls as equal: going from null to 0 raises IdPesagemVacinacao, while null to null does
        /// not.
        /// </summary>
        [Column]
        public System.Nullable<int> IdPesagemVacinacao
        {
            get
            {
                return this._idPesagemVacinacao;
            }
            set
            {
                if (this._idPesagemVacinacao != value)
                {
                    this._idPesagemVacinacao = value;
                    this.SendPropertyChanged("IdPesagemVacinacao");
                }
            }
        }
    }
}
