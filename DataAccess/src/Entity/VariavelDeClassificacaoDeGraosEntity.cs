/*
 * Maps one VariavelDeClassificacaoDeGraos row for LINQ to SQL: an IdTabela and Sequencia, a Nome,
 * a decimal Tolerancia, a string MetodoDeArredondamento and two bool flags, beside the generated
 * Id and the TimeStamp version. Every property is a Column, and each setter stores its value and
 * calls the inherited SendPropertyChanged with the property's name only when the new value differs
 * from the field. No validation or ordering rule is applied here; Sequencia is just an int held as
 * given.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the VariavelDeClassificacaoDeGraos table (the variables of a grain grading table). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "VariavelDeClassificacaoDeGraos")]
    public class VariavelDeClassificacaoDeGraosEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides the raw fields, so debugger windows show the properties
        /// instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTabela;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _tolerancia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _metodoDeArredondamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _deduzirTolerancia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _toleranciaConjunta;

        /// <summary>
        /// IsDbGenerated: the database assigns this on insert and LINQ to SQL writes it back after
        /// submitting; before that it is 0.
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
                // Arrays are compared by reference here, so a new array with identical bytes still
                // replaces the field and raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdTabela
        {
            get
            {
                return this._idTabela;
            }
            set
            {
                if (this._idTabela != value)
                {
                    this._idTabela = value;
                    this.SendPropertyChanged("IdTabela");
                }
            }
        }

        [Column]
        public int Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                if (this._sequencia != value)
                {
                    this._sequencia = value;
                    this.SendPropertyChanged("Sequencia");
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
                // Ordinal string comparison: an equal string is ignored, but null versus an empty
                // string counts as a change.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public decimal Tolerancia
        {
            get
            {
                return this._tolerancia;
            }
            set
            {
                // A change of scale alone, such as 0.5m to 0.50m, compares equal and is not
                // stored, so the field keeps its first scale.
                if (this._tolerancia != value)
                {
                    this._tolerancia = value;
                    this.SendPropertyChanged("Tolerancia");
                }
            }
        }

        [Column]
        public string MetodoDeArredondamento
        {
            get
            {
                return this._metodoDeArredondamento;
            }
            set
            {
                // Held as free text; the setter only compares it and accepts any string, including
                // null.
                if (this._metodoDeArredondamento != value)
                {
                    this._metodoDeArredondamento = value;
                    this.SendPropertyChanged("MetodoDeArredondamento");
                }
            }
        }

        [Column]
        public bool DeduzirTolerancia
        {
            get
            {
                return this._deduzirTolerancia;
            }
            set
            {
                // Setting the same flag again stores nothing and raises no notification; only a
                // flip does.
                if (this._deduzirTolerancia != value)
                {
                    this._deduzirTolerancia = value;
                    this.SendPropertyChanged("DeduzirTolerancia");
                }
            }
        }

        [Column]
        public bool ToleranciaConjunta
        {
            get
            {
                return this._toleranciaConjunta;
            }
            set
            {
                // Independent of DeduzirTolerancia; each flag is compared and notified on its own.
                if (this._toleranciaConjunta != value)
                {
                    this._toleranciaConjunta = value;
                    this.SendPropertyChanged("ToleranciaConjunta");
                }
            }
        }
    }
}
