/*
 * Setters store a value and raise OnPropertyChanged with nameof only when it differs from the
 * field. Clone builds a new instance through those same setters, so the copy raises notifications
 * for each property whose value is not the type's default.
 */
using System;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    /// <summary>
    /// A field plot of a farm in an agricultural year, mapped by LINQ to SQL.
    /// </summary>
    [Table]
    public class Talhao : BasicEntity
    {
        private int _id;
        private byte[] _timeStamp;
        private int _idFazenda;
        private int _idAnoAgricola;
        private string _codigo;
        private string _nome;
        private decimal _areaUtil;
        private int? _teorDeArgila;

        /// <summary>
        /// IsDbGenerated: the key comes from the database on insert, so a cloned Id is not sent if
        /// the copy is inserted.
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
                // Reference equality on the array; Clone shares this same array with the copy.
                if (Equals(_timeStamp, value))
                    return;
                _timeStamp = value;
                OnPropertyChanged(nameof(TimeStamp));
            }
        }

        /// <summary>
        /// Neither this nor IdAnoAgricola is nullable, so an unset link reads 0.
        /// </summary>
        [Column]
        public int IdFazenda
        {
            get => _idFazenda;
            set
            {
                if (_idFazenda == value)
                    return;
                _idFazenda = value;
                OnPropertyChanged(nameof(IdFazenda));
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get => _idAnoAgricola;
            set
            {
                if (_idAnoAgricola == value)
                    return;
                _idAnoAgricola = value;
                OnPropertyChanged(nameof(IdAnoAgricola));
            }
        }

        [Column]
        public string Codigo
        {
            get => _codigo;
            set
            {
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

        [Column]
        public decimal AreaUtil
        {
            get => _areaUtil;
            set
            {
                // Decimal == ignores scale: 12.5 and 12.50 are equal, so the second assignment is
                // skipped.
                if (_areaUtil == value)
                    return;
                _areaUtil = value;
                OnPropertyChanged(nameof(AreaUtil));
            }
        }

        [Column]
        public int? TeorDeArgila
        {
            get => _teorDeArgila;
            set
            {
                // Lifted int? comparison: clearing to null from any value, including 0, raises a
                // notification.
                if (_teorDeArgila == value)
                    return;
                _teorDeArgila = value;
                OnPropertyChanged(nameof(TeorDeArgila));
            }
        }

        /// <summary>
        /// A copy of every column, Id and TimeStamp included; listeners of this field are not
        /// carried over.
        /// </summary>
        public Talhao Clone()
        {
            // The copy receives the same TimeStamp array reference, not a new array, so changing
            // its bytes in place affects both objects; strings and value types carry no such link.
            return new Talhao
            {
                Id = Id,
                TimeStamp = TimeStamp,
                IdFazenda = IdFazenda,
                IdAnoAgricola = IdAnoAgricola,
                Codigo = Codigo,
                Nome = Nome,
                AreaUtil = AreaUtil,
                TeorDeArgila = TeorDeArgila
            };
        }
    }
}
