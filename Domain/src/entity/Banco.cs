/*
 * Maps a bank row for LINQ to SQL with a database-generated key, a row version and two text
 * columns. Every setter returns early when the value is unchanged and otherwise stores it and
 * raises OnPropertyChanged with the property name.
 */
using System;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    /// <summary>
    /// A bank, mapped by LINQ to SQL.
    /// </summary>
    [Table]
    public class Banco : BasicEntity
    {
        private int _id;
        private byte[] _timeStamp;
        private string _codigo;
        private string _nome;

        /// <summary>
        /// The database assigns this key on insert, so new instances need no value here.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => _id;
            set
            {
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// LINQ to SQL compares this version column on update to detect concurrent changes.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => _timeStamp;
            set
            {
                if (Equals(_timeStamp, value))
                    return;
                _timeStamp = value;
                OnPropertyChanged(nameof(TimeStamp));
            }
        }

        [Column]
        public string Codigo
        {
            get => _codigo;
            set
            {
                // Ordinal comparison treats a case-only difference, such as "abc" to "ABC", as a
                // change.
                if (string.Equals(_codigo, value, StringComparison.Ordinal))
                    return;
                _codigo = value;
                OnPropertyChanged(nameof(Codigo));
            }
        }

        [Column]
        public string Nome
        {
            get => _nome;
            set
            {
                if (string.Equals(_nome, value, StringComparison.Ordinal))
                    return;
                _nome = value;
                OnPropertyChanged(nameof(Nome));
            }
        }
    }
}
