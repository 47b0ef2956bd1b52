/*
 * Maps a named record with an active flag to a table through LINQ to SQL, and each setter raises a
 * change notification only when the value differs from the stored one. CaptionAtivo is a read-only
 * text form of Ativo, and the Ativo setter keeps its notification in step.
 */
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace Domain.entity
{
    [Table]
    public class DescricaoParaNotaDeDebito : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool ativo;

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
                if (this.nome != value)
                {
                    this.nome = value;
                    OnPropertyChanged(PropertyNames.Nome);
                }
            }
        }

        /// <summary>
        /// The bool is kept in a smallint column, which LINQ to SQL converts when reading and
        /// writing the row.
        /// </summary>
        [Column(DbType = "smallint")]
        public bool Ativo
        {
            get
            {
                return ativo;
            }

            set
            {
                if (this.ativo != value)
                {
                    this.ativo = value;
                    // CaptionAtivo has no setter of its own, so Ativo raises its notification too;
                    // without it, a view bound to the caption would keep showing the old text.
                    OnPropertyChanged(PropertyNames.CaptionAtivo);
                    OnPropertyChanged(PropertyNames.Ativo);
                }
            }
        }

        public string CaptionAtivo
        {
            get
            {
                // Not mapped and computed on each read: true gives "Ativo", false gives "Inativo".
                return Ativo ? "Ativo" : "Inativo";
            }
        }
    }
}
