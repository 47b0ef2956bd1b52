/*
 * Maps one discount row to a table through LINQ to SQL: the class carries [Table], each [Column]
 * property maps to a column, and the properties without [Column] hold values the mapping neither
 * reads nor writes. Every setter stores the new value and calls OnPropertyChanged with the
 * matching PropertyNames entry only when the value differs from the stored one, so bound views
 * hear only of real changes. The backing fields are hidden from debugger views, which leaves the
 * properties as the visible members.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace Domain.entity
{
    [Table]
    public class DescontoEmFaturaPadrao : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idFaturaPadrao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal percentagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int codigoReduzidoDaContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string classificacaoDaContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool sumario;

        /// <summary>
        /// IsDbGenerated means the database assigns Id on insert, and LINQ to SQL writes it back
        /// through this setter, so a new object keeps the default 0 until it is submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return id;
            }

            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    OnPropertyChanged(PropertyNames.Id);
                }
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL put this value into update and delete conditions for
        /// optimistic concurrency and refresh it after each write. The != here compares array
        /// references, so assigning a new array with the same bytes still counts as a change and
        /// raises the notification.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return timeStamp;
            }

            set
            {
                if (this.timeStamp != value)
                {
                    this.timeStamp = value;
                    OnPropertyChanged(PropertyNames.TimeStamp);
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return nome;
            }

            set
            {
                // String != compares contents, so assigning an equal string built elsewhere raises
                // no notification, while null and an empty string count as different values.
                if (this.nome != value)
                {
                    this.nome = value;
                    OnPropertyChanged(PropertyNames.Nome);
                }
            }
        }

        /// <summary>
        /// IdFaturaPadrao and IdContaContabil are plain int columns; no association is mapped here,
        /// so loading the row brings only the numbers, and both are 0 on a new object.
        /// </summary>
        [Column]
        public int IdFaturaPadrao
        {
            get
            {
                return idFaturaPadrao;
            }

            set
            {
                if (this.idFaturaPadrao != value)
                {
                    this.idFaturaPadrao = value;
                    OnPropertyChanged(PropertyNames.IdFaturaPadrao);
                }
            }
        }

        [Column]
        public int IdContaContabil
        {
            get
            {
                return idContaContabil;
            }

            set
            {
                if (this.idContaContabil != value)
                {
                    this.idContaContabil = value;
                    OnPropertyChanged(PropertyNames.IdContaContabil);
                }
            }
        }

        /// <summary>
        /// Decimal(12,6) keeps 12 digits with 6 after the point, leaving at most 6 before it: 12.5
        /// is stored as 12.500000, and 1000000 or more does not fit the column.
        /// </summary>
        [Column(DbType = "Decimal(12,6)")]
        public decimal Percentagem
        {
            get
            {
                return percentagem;
            }

            set
            {
                if (this.percentagem != value)
                {
                    this.percentagem = value;
                    OnPropertyChanged(PropertyNames.Percentagem);
                }
            }
        }

        /// <summary>
        /// CodigoReduzidoDaContaContabil, ClassificacaoDaContaContabil, NomeDaContaContabil and
        /// Sumario have no [Column], so LINQ to SQL neither loads nor saves them; they start at 0,
        /// null, null and false and change only through their setters.
        /// </summary>
        public int CodigoReduzidoDaContaContabil
        {
            get
            {
                return codigoReduzidoDaContaContabil;
            }

            set
            {
                if (this.codigoReduzidoDaContaContabil != value)
                {
                    this.codigoReduzidoDaContaContabil = value;
                    OnPropertyChanged(PropertyNames.CodigoReduzidoDaContaContabil);
                }
            }
        }

        public string ClassificacaoDaContaContabil
        {
            get
            {
                return classificacaoDaContaContabil;
            }

            set
            {
                if (this.classificacaoDaContaContabil != value)
                {
                    this.classificacaoDaContaContabil = value;
                    OnPropertyChanged(PropertyNames.ClassificacaoDaContaContabil);
                }
            }
        }

        public string NomeDaContaContabil
        {
            get
            {
                return nomeDaContaContabil;
            }

            set
            {
                if (this.nomeDaContaContabil != value)
                {
                    this.nomeDaContaContabil = value;
                    OnPropertyChanged(PropertyNames.NomeDaContaContabil);
                }
            }
        }

        public bool Sumario
        {
            get
            {
                return sumario;
            }

            set
            {
                if (this.sumario != value)
                {
                    this.sumario = value;
                    OnPropertyChanged(PropertyNames.Sumario);
                }
            }
        }
    }
}
