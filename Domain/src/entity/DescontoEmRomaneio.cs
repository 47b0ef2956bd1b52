/*
 * Maps a discount row to LINQ to SQL columns. Each setter returns early when the value is
 * unchanged; otherwise it stores the value and calls OnPropertyChanged with the property's name,
 * so notifications fire only on real changes.
 */
using System;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    /// <summary>
    /// A discount on a grain load ticket, mapped by LINQ to SQL; Tipo tells whether it applies at
    /// the origin ("ORIGEM") or at the destination ("DESTINO").
    /// </summary>
    [Table]
    public class DescontoEmRomaneio : BasicEntity
    {
        private int _id;
        private byte[] _timeStamp;
        private int _idRomaneio;
        private string _tipo;

        /// <summary>
        /// The database assigns this key on insert, so a new instance keeps 0 until LINQ to SQL
        /// reads the generated value back.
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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => _timeStamp;
            set
            {
                // object.Equals compares arrays by reference, so a different array holding the
                // same bytes still counts as a change and raises a notification.
                if (Equals(_timeStamp, value))
                    return;
                _timeStamp = value;
                OnPropertyChanged(nameof(TimeStamp));
            }
        }

        [Column]
        public int IdRomaneio
        {
            get => _idRomaneio;
            set
            {
                if (_idRomaneio == value)
                    return;
                _idRomaneio = value;
                OnPropertyChanged(nameof(IdRomaneio));
            }
        }

        [Column]
        public string Tipo
        {
            get => _tipo;
            set
            {
                // The comparison is ordinal and case-sensitive, so "origem" and "ORIGEM" are
                // different values and switching between them notifies.
                if (string.Equals(_tipo, value, StringComparison.Ordinal))
                    return;
                _tipo = value;
                OnPropertyChanged(nameof(Tipo));
            }
        }
    }
}
