/*
 * Maps one ItemDeApontamentoDeMaoDeObra row for LINQ to SQL. It holds a database-generated Id, a
 * TimeStamp row version, the int keys IdApontamento and IdFuncionario, and three decimal amounts.
 * A DataContext fills the properties on read and writes the changed ones back on submit. Each
 * setter stores the value, then calls SendPropertyChanged with the property's name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeApontamentoDeMaoDeObra table: one worker's hours, output and pay in a labour record. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeApontamentoDeMaoDeObra")]
    public class ItemDeApontamentoDeMaoDeObraEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idApontamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFuncionario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _horasTrabalhadas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _producao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _remuneracao;

        /// <summary>
        /// Assigned by the database on insert and written back by LINQ to SQL after the submit; a
        /// new instance holds 0.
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
        /// LINQ to SQL uses this version to reject an update or delete when the row has changed
        /// since it was read.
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
                // Arrays compare by reference, so a copy with the same bytes still counts as a
                // change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdApontamento
        {
            get
            {
                return this._idApontamento;
            }
            set
            {
                if (this._idApontamento != value)
                {
                    this._idApontamento = value;
                    this.SendPropertyChanged("IdApontamento");
                }
            }
        }

        /// <summary>
        /// A plain key with no mapped association; nothing here loads or checks the row it names.
        /// </summary>
        [Column]
        public int IdFuncionario
        {
            get
            {
                return this._idFuncionario;
            }
            set
            {
                if (this._idFuncionario != value)
                {
                    this._idFuncionario = value;
                    this.SendPropertyChanged("IdFuncionario");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale: with 7.5 stored, assigning 7.50 is not a change, and the
        /// field keeps 7.5.
        /// </summary>
        [Column]
        public decimal HorasTrabalhadas
        {
            get
            {
                return this._horasTrabalhadas;
            }
            set
            {
                if (this._horasTrabalhadas != value)
                {
                    this._horasTrabalhadas = value;
                    this.SendPropertyChanged("HorasTrabalhadas");
                }
            }
        }

        [Column]
        public decimal Producao
        {
            get
            {
                return this._producao;
            }
            set
            {
                if (this._producao != value)
                {
                    this._producao = value;
                    this.SendPropertyChanged("Producao");
                }
            }
        }

        /// <summary>
        /// Remuneracao is not derived from HorasTrabalhadas or Producao. Each of the three holds
        /// exactly what the caller assigns, and changing one leaves the others as they are.
        /// </summary>
        [Column]
        public decimal Remuneracao
        {
            get
            {
                return this._remuneracao;
            }
            set
            {
                if (this._remuneracao != value)
                {
                    this._remuneracao = value;
                    this.SendPropertyChanged("Remuneracao");
                }
            }
        }
    }
}
