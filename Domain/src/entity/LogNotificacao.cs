/*
 * Persists one notification log entry, holding when a run executed and a text description, with a
 * database-generated key and a version column mapped by LINQ to SQL. Each setter stores the value
 * and calls OnPropertyChanged only when it differs from the backing field, and the execution date
 * is labelled as UTC on the way in.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;


namespace Domain.entity
{
    [Table]
    public class LogNotificacao : BasicEntity
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if ((this.id != value))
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
                return this.timeStamp;
            }
            set
            {
                // Array comparison here is by reference, so a freshly read version array always
                // counts as a change even when its bytes match.
                if ((object.Equals(this.timeStamp, value) == false))
                {
                    this.timeStamp = value;
                    OnPropertyChanged(PropertyNames.TimeStamp);
                }

            }
        }

        [Column]
        public DateTime DataExecucao
        {
            get
            {
                return this.dataExecucao;
            }
            set
            {
                if ((this.dataExecucao.Equals(value) == false))
                {
                    // No conversion takes place: a Local 08:30 is kept as 08:30 with Kind Utc.
                    // Because the equality check above ignores Kind, reassigning the same ticks
                    // leaves the earlier Kind in place.
                    var utcTime = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.dataExecucao = utcTime;
                    OnPropertyChanged(PropertyNames.DataExecucao);
                }

            }
        }

        [Column]
        public string Descricao
        {
            get
            {
                return this.descricao;
            }
            set
            {
                // Case-sensitive ordinal check; null and the empty string are treated as different
                // descriptions.
                if ((string.Equals(this.descricao, value, StringComparison.Ordinal) == false))
                {
                    this.descricao = value;
                    OnPropertyChanged(PropertyNames.Descricao);
                }

            }
        }

        private DateTime dataExecucao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricao;
    }
}
