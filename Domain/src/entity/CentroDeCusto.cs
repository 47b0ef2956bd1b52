/*
 * Cost-centre row for LINQ to SQL, built on the same setter pattern as the other entities. Each
 * property returns early when the new value equals its backing field; otherwise it stores the
 * value and raises PropertyChanged through BasicEntity.
 */
using System;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    /// <summary>
    /// A cost centre, mapped by LINQ to SQL.
    /// </summary>
    [Table]
    public class CentroDeCusto : BasicEntity
    {
        private int _id;
        private byte[] _timeStamp;
        private string _nome;
        private int? _idUnidade;
        private bool _ativo;

        /// <summary>
        /// The database assigns the key on insert, so a new instance holds 0 here until that insert
        /// writes the generated value back.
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
                // Equals compares the array references, not their bytes, so a new array with the
                // same contents still raises a notice.
                if (Equals(_timeStamp, value))
                    return;
                _timeStamp = value;
                OnPropertyChanged(nameof(TimeStamp));
            }
        }

        [Column]
        public string Nome
        {
            get => _nome;
            set
            {
                // The comparison is ordinal, so a change of case, or going from null to an empty
                // string, counts as a change.
                if (string.Equals(_nome, value, StringComparison.Ordinal))
                    return;
                _nome = value;
                OnPropertyChanged(nameof(Nome));
            }
        }

        /// <summary>
        /// The Name argument maps the column IdUnidadeDeNegocio onto a property with a shorter
        /// name.
        /// </summary>
        [Column(Name = "IdUnidadeDeNegocio")]
        public int? IdUnidade
        {
            get => _idUnidade;
            set
            {
                if (_idUnidade == value)
                    return;
                _idUnidade = value;
                OnPropertyChanged(nameof(IdUnidade));
            }
        }

        [Column]
        public bool Ativo
        {
            get => _ativo;
            set
            {
                if (_ativo == value)
                    return;
                _ativo = value;
                OnPropertyChanged(nameof(Ativo));
            }
        }
    }
}
