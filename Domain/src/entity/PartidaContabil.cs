/*
 * Setters follow one pattern: return when the new value equals the field, otherwise store it and
 * raise OnPropertyChanged with nameof. Two properties map to columns whose names differ from the
 * property names, so queries use the property while SQL uses the plural column. Value and quantity
 * are held independently, and nothing here ties Natureza to the sign of Valor.
 */
using System;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    /// <summary>
    /// One debit or credit line of an accounting entry, mapped by LINQ to SQL to the PartidaContabil
    /// table. The account classifications are filled in by lookups and are not persisted.
    /// </summary>
    [Table]
    public class PartidaContabil : BasicEntity
    {
        /// <summary>
        /// No initializers: a new line starts with IsPrevisao false, Quantidade null and every id
        /// 0.
        /// </summary>
        private int _id;
        private byte[] _timeStamp;
        private int _idLancamento;
        private int _idContaContabil;
        private string _natureza;
        private decimal _valor;
        private string _historico;
        /// <summary>
        /// The cost center, business unit and client or supplier links are nullable, so a line can
        /// carry none of them; null differs from 0 in every comparison.
        /// </summary>
        private int? _idCentroDeCusto;
        private int? _idUnidadeDeNegocio;
        private int? _idClienteFornecedor;
        private string _tipoDeVinculo;
        private int? _idVinculo;
        private bool _isPrevisao;
        private decimal? _quantidade;
        private string _classificacaoDaContaContabil;
        private string _classificacaoDaContaContabilDeDestino;

        /// <summary>
        /// IsDbGenerated: LINQ to SQL skips Id on insert and reads the generated key back into this
        /// property.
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
        /// IsVersion: LINQ to SQL checks this value on update to detect concurrent edits and
        /// refreshes it after submit; the setter compares arrays by reference.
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
        public int IdLancamento
        {
            get => _idLancamento;
            set
            {
                if (_idLancamento == value)
                    return;
                _idLancamento = value;
                OnPropertyChanged(nameof(IdLancamento));
            }
        }

        [Column]
        public int IdContaContabil
        {
            get => _idContaContabil;
            set
            {
                if (_idContaContabil == value)
                    return;
                _idContaContabil = value;
                OnPropertyChanged(nameof(IdContaContabil));
            }
        }

        [Column]
        public string Natureza
        {
            get => _natureza;
            set
            {
                if (string.Equals(_natureza, value, StringComparison.Ordinal))
                    return;
                _natureza = value;
                OnPropertyChanged(nameof(Natureza));
            }
        }

        /// <summary>
        /// Decimal == ignores scale, so 10.5 and 10.50 count as equal and the stored scale stays as
        /// first set.
        /// </summary>
        [Column]
        public decimal Valor
        {
            get => _valor;
            set
            {
                if (_valor == value)
                    return;
                _valor = value;
                OnPropertyChanged(nameof(Valor));
            }
        }

        [Column]
        public string Historico
        {
            get => _historico;
            set
            {
                if (string.Equals(_historico, value, StringComparison.Ordinal))
                    return;
                _historico = value;
                OnPropertyChanged(nameof(Historico));
            }
        }

        /// <summary>
        /// The database column is IdCentroDeCustos; changing Name here, not the property name, is
        /// what alters the SQL mapping.
        /// </summary>
        [Column(Name = "IdCentroDeCustos")]
        public int? IdCentroDeCusto
        {
            get => _idCentroDeCusto;
            set
            {
                if (_idCentroDeCusto == value)
                    return;
                _idCentroDeCusto = value;
                OnPropertyChanged(nameof(IdCentroDeCusto));
            }
        }

        /// <summary>
        /// Maps to column IdUnidadeDeNegocios, the plural form, while code keeps the singular
        /// property name.
        /// </summary>
        [Column(Name = "IdUnidadeDeNegocios")]
        public int? IdUnidadeDeNegocio
        {
            get => _idUnidadeDeNegocio;
            set
            {
                if (_idUnidadeDeNegocio == value)
                    return;
                _idUnidadeDeNegocio = value;
                OnPropertyChanged(nameof(IdUnidadeDeNegocio));
            }
        }

        [Column]
        public int? IdClienteFornecedor
        {
            get => _idClienteFornecedor;
            set
            {
                if (_idClienteFornecedor == value)
                    return;
                _idClienteFornecedor = value;
                OnPropertyChanged(nameof(IdClienteFornecedor));
            }
        }

        [Column]
        public string TipoDeVinculo
        {
            get => _tipoDeVinculo;
            set
            {
                if (string.Equals(_tipoDeVinculo, value, StringComparison.Ordinal))
                    return;
                _tipoDeVinculo = value;
                OnPropertyChanged(nameof(TipoDeVinculo));
            }
        }

        /// <summary>
        /// Stored independently of TipoDeVinculo; the setter does not check that both are set or
        /// both empty.
        /// </summary>
        [Column]
        public int? IdVinculo
        {
            get => _idVinculo;
            set
            {
                if (_idVinculo == value)
                    return;
                _idVinculo = value;
                OnPropertyChanged(nameof(IdVinculo));
            }
        }

        /// <summary>
        /// Non-nullable bool, so the column always receives true or false; a new instance defaults
        /// to false.
        /// </summary>
        [Column]
        public bool IsPrevisao
        {
            get => _isPrevisao;
            set
            {
                if (_isPrevisao == value)
                    return;
                _isPrevisao = value;
                OnPropertyChanged(nameof(IsPrevisao));
            }
        }

        /// <summary>
        /// Lifted decimal? equality: null against 0 counts as a change, and 2.0 against 2.00 does
        /// not.
        /// </summary>
        [Column]
        public decimal? Quantidade
        {
            get => _quantidade;
            set
            {
                if (_quantidade == value)
                    return;
                _quantidade = value;
                OnPropertyChanged(nameof(Quantidade));
            }
        }

        /// <summary>
        /// LINQ to SQL never reads this or the next property, so a freshly queried line holds null
        /// here until the caller sets it.
        /// </summary>
        public string ClassificacaoDaContaContabil
        {
            get => _classificacaoDaContaContabil;
            set
            {
                if (string.Equals(_classificacaoDaContaContabil, value, StringComparison.Ordinal))
                    return;
                _classificacaoDaContaContabil = value;
                OnPropertyChanged(nameof(ClassificacaoDaContaContabil));
            }
        }

        public string ClassificacaoDaContaContabilDeDestino
        {
            get => _classificacaoDaContaContabilDeDestino;
            set
            {
                if (string.Equals(_classificacaoDaContaContabilDeDestino, value, StringComparison.Ordinal))
                    return;
                _classificacaoDaContaContabilDeDestino = value;
                OnPropertyChanged(nameof(ClassificacaoDaContaContabilDeDestino));
            }
        }
    }
}
