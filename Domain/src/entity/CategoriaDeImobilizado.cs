/*
 * Maps a named asset category to a LINQ to SQL table with a database-generated key, a row-version
 * column and a Nome column. Each is exposed through a setter that skips unchanged values and
 * otherwise raises a change notification.
 */
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace Domain.entity
{
    [Table]
    public class CategoriaDeImobilizado : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;
                id = value;
                RaisePropertyChanged(PropertyNames.Id);
            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                // This is a reference comparison, so a new array holding the same bytes still
                // counts as a change and notifies.
                if (object.Equals(timeStamp, value))
                    return;
                timeStamp = value;
                RaisePropertyChanged(PropertyNames.TimeStamp);
            }
        }

        [Column]
        public string Nome
        {
            get => nome;
            set
            {
                // The ordinal check is case-sensitive, so changing only the letter case of the
                // name still raises a notification.
                if (string.Equals(nome, value, System.StringComparison.Ordinal))
                    return;
                nome = value;
                RaisePropertyChanged(PropertyNames.Nome);
            }
        }
    }
}
