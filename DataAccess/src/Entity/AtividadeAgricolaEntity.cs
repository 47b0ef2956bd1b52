/*
 * Gives LINQ to SQL a typed row for an agricultural activity, binding the class and its properties
 * to the AtividadeAgricola columns through mapping attributes, with every property stored in a
 * private field. Id and TimeStamp override BasicEntity members, letting base-type code read the
 * key and row version. The columns mix required ints that start at 0 in a new instance, nullable
 * values that may stay null, and strings such as Ordem and Duracao that are kept as text and not
 * parsed here.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AtividadeAgricola table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AtividadeAgricola")]
    public class AtividadeAgricolaEntity : BasicEntity
    {
        /// <summary>
        /// Never hides the backing field from the debugger's variable windows, so only the property
        /// is shown when inspecting an instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLavoura;
        /// <summary>
        /// Nullable, so the column accepts null; the setter's lifted != treats null against any
        /// number as different and null against null as equal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idAtividadeMae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ordem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataInicio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataTermino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _duracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeImobilizado2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOperador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _recursoProprio;

        /// <summary>
        /// Generated by the database on insert and read back by LINQ to SQL after SubmitChanges; 0
        /// in a new instance until then.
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
        /// Row version: LINQ to SQL checks it on update and delete, so saving with a stale value
        /// ends in a change conflict, and it is refreshed after each write.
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
                // object.Equals on two arrays compares references, so reassigning an equal byte
                // sequence in a new array still raises the change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// With no Name in the attribute, the column name is taken from the property name, so
        /// renaming the property changes the column it maps to.
        /// </summary>
        [Column]
        public int IdLavoura
        {
            get
            {
                return this._idLavoura;
            }
            set
            {
                if (this._idLavoura != value)
                {
                    this._idLavoura = value;
                    this.SendPropertyChanged("IdLavoura");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdAtividadeMae
        {
            get
            {
                return this._idAtividadeMae;
            }
            set
            {
                if (this._idAtividadeMae != value)
                {
                    this._idAtividadeMae = value;
                    this.SendPropertyChanged("IdAtividadeMae");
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
                // String != compares content, so assigning the same text from another string
                // instance raises nothing, while null and "" count as different.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Ordem
        {
            get
            {
                return this._ordem;
            }
            set
            {
                if (this._ordem != value)
                {
                    this._ordem = value;
                    this.SendPropertyChanged("Ordem");
                }
            }
        }

        /// <summary>
        /// The class sets no relation between DataInicio and DataTermino; either may be null or
        /// hold a date regardless of the other.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataInicio
        {
            get
            {
                return this._dataInicio;
            }
            set
            {
                if (this._dataInicio != value)
                {
                    this._dataInicio = value;
                    this.SendPropertyChanged("DataInicio");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataTermino
        {
            get
            {
                return this._dataTermino;
            }
            set
            {
                if (this._dataTermino != value)
                {
                    this._dataTermino = value;
                    this.SendPropertyChanged("DataTermino");
                }
            }
        }

        [Column]
        public string Duracao
        {
            get
            {
                return this._duracao;
            }
            set
            {
                if (this._duracao != value)
                {
                    this._duracao = value;
                    this.SendPropertyChanged("Duracao");
                }
            }
        }

        /// <summary>
        /// IdItemDeImobilizado and IdItemDeImobilizado2 are both required ints, so each is written
        /// on insert, as 0 if never assigned.
        /// </summary>
        [Column]
        public int IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        [Column]
        public int IdItemDeImobilizado2
        {
            get
            {
                return this._idItemDeImobilizado2;
            }
            set
            {
                if (this._idItemDeImobilizado2 != value)
                {
                    this._idItemDeImobilizado2 = value;
                    this.SendPropertyChanged("IdItemDeImobilizado2");
                }
            }
        }

        [Column]
        public int IdOperador
        {
            get
            {
                return this._idOperador;
            }
            set
            {
                if (this._idOperador != value)
                {
                    this._idOperador = value;
                    this.SendPropertyChanged("IdOperador");
                }
            }
        }

        [Column]
        public string RecursoProprio
        {
            get
            {
                return this._recursoProprio;
            }
            set
            {
                if (this._recursoProprio != value)
                {
                    this._recursoProprio = value;
                    this.SendPropertyChanged("RecursoProprio");
                }
            }
        }
    }
}
