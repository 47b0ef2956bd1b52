/*
 * Maps one stock location record to a table through LINQ to SQL: IdLocal and IdItem hold ids,
 * Secao and Prateleira are text columns, and two unmapped name properties sit beside them for
 * values the mapping does not fill. Every setter compares the new value with the stored one and
 * calls OnPropertyChanged with the matching PropertyNames entry only on a real change, so
 * assigning the same value twice raises a single notification.
 */
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace Domain.entity
{
    [Table]
    public class EnderecoDeEstoque : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idLocal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string secao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string prateleira;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDoLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDoItemDeEstoque;

        /// <summary>
        /// The database assigns Id on insert and LINQ to SQL writes it back here, so a new object
        /// reads 0 until it is submitted.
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
        /// The version column is checked by LINQ to SQL on update and delete; the setter compares
        /// array references, so a new array with equal bytes still raises a notification.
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

        /// <summary>
        /// IdLocal and IdItem are plain int columns; nothing here maps an association, so loading
        /// the row brings only the numbers, and both start at 0 on a new object.
        /// </summary>
        [Column]
        public int IdLocal
        {
            get
            {
                return idLocal;
            }

            set
            {
                if (this.idLocal != value)
                {
                    this.idLocal = value;
                    OnPropertyChanged(PropertyNames.IdLocal);
                }
            }
        }

        [Column]
        public int IdItem
        {
            get
            {
                return idItem;
            }

            set
            {
                if (this.idItem != value)
                {
                    this.idItem = value;
                    OnPropertyChanged(PropertyNames.IdItem);
                }
            }
        }

        [Column]
        public string Secao
        {
            get
            {
                return secao;
            }

            set
            {
                // Strings compare by content, so setting Secao or Prateleira to an equal string
                // raises nothing, while null and an empty string count as different values.
                if (this.secao != value)
                {
                    this.secao = value;
                    OnPropertyChanged(PropertyNames.Secao);
                }
            }
        }

        [Column]
        public string Prateleira
        {
            get
            {
                return prateleira;
            }

            set
            {
                if (this.prateleira != value)
                {
                    this.prateleira = value;
                    OnPropertyChanged(PropertyNames.Prateleira);
                }
            }
        }

        /// <summary>
        /// NomeDoLocalDeArmazenagem and NomeDoItemDeEstoque lack [Column], so LINQ to SQL never
        /// loads or saves them; they stay null until code assigns them, and their setters still
        /// notify bound views.
        /// </summary>
        public string NomeDoLocalDeArmazenagem
        {
            get
            {
                return nomeDoLocalDeArmazenagem;
            }

            set
            {
                if (this.nomeDoLocalDeArmazenagem != value)
                {
                    this.nomeDoLocalDeArmazenagem = value;
                    OnPropertyChanged(PropertyNames.NomeDoLocalDeArmazenagem);
                }
            }
        }

        public string NomeDoItemDeEstoque
        {
            get
            {
                return nomeDoItemDeEstoque;
            }

            set
            {
                if (this.nomeDoItemDeEstoque != value)
                {
                    this.nomeDoItemDeEstoque = value;
                    OnPropertyChanged(PropertyNames.NomeDoItemDeEstoque);
                }
            }
        }
    }
}
