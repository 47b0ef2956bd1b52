/*
 * Each property setter returns early when the incoming value equals the field, and otherwise
 * stores it and raises OnPropertyChanged with nameof, so notification names always match the
 * property names. Equality is tested with ==, ordinal string comparison or reference comparison
 * depending on the type, and that decides when an assignment counts as a change. Id and TimeStamp
 * override BasicEntity members and carry the key and version mapping. Quantity, volumes, value and
 * average cost are stored independently, with nothing here deriving one from another.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using Domain.interfaces;

namespace Domain.entity
{
    /// <summary>
    /// Stock movement row mapped by LINQ to SQL. Properties with a Column attribute are persisted;
    /// the company, counter account, names and accounting lines are filled in by the caller.
    /// </summary>
    [Table]
    public class MovimentoDeEstoque : BasicEntity, IMovimentoDeEstoque
    {
        /// <summary>
        /// Backing fields carry no initializers, so a new instance starts with zeros, nulls and
        /// DateTime.MinValue until the setters or LINQ to SQL fill them.
        /// </summary>
        private int _id;
        private byte[] _timeStamp;
        private int _idItem;
        private int _idLocal;
        /// <summary>
        /// Nullable, so a movement may have no lot; null is distinct from 0 in the setter's
        /// comparison.
        /// </summary>
        private int? _idLote;
        private int _idUsuario;
        private DateTime _dataEHora;
        private DateTime? _dataReferencia;
        private string _natureza;
        private string _numeroDocumento;
        private string _historico;
        private decimal _quantidade;
        private decimal _numeroDeVolumes;
        private int _multiplo;
        private int _idUnidadeDeMedida;
        private int _idUnidadeDeVolume;
        private decimal _valor;
        private decimal _custoMedio;
        private string _origem;
        private int _idOrigem;
        private int _idPesagem;
        private int _idAnoAgricola;
        private int _idEmpresa;
        /// <summary>
        /// Nullable and not mapped to a column, so any counterpart account set on an instance is
        /// not brought back when the row is read again.
        /// </summary>
        private int? _idContaContabilContraPartida;
        private string _nomeDoItem;
        private string _nomeDoUsuario;
        /// <summary>
        /// Holds whatever list reference the caller assigns; the class neither creates nor copies
        /// it, so it starts as null.
        /// </summary>
        private List<PartidaContabil> _partidas;

        /// <summary>
        /// IsDbGenerated makes LINQ to SQL leave Id out of the insert and read the generated key
        /// back afterwards, so a value set before insert is not sent.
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
        /// IsVersion makes LINQ to SQL use this column for optimistic concurrency checks on update
        /// and refresh it after each submit.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => _timeStamp;
            set
            {
                // Static Equals on byte arrays compares references, so a fresh array holding the
                // same bytes is still treated as a change.
                if (Equals(_timeStamp, value))
                    return;
                _timeStamp = value;
                OnPropertyChanged(nameof(TimeStamp));
            }
        }

        [Column]
        public int IdItem
        {
            get => _idItem;
            set
            {
                if (_idItem == value)
                    return;
                _idItem = value;
                OnPropertyChanged(nameof(IdItem));
            }
        }

        [Column]
        public int IdLocal
        {
            get => _idLocal;
            set
            {
                if (_idLocal == value)
                    return;
                _idLocal = value;
                OnPropertyChanged(nameof(IdLocal));
            }
        }

        [Column]
        public int? IdLote
        {
            get => _idLote;
            set
            {
                // Lifted int? equality: null equals null, but null against 0 differs, so going
                // from no lot to 0 raises a notification.
                if (_idLote == value)
                    return;
                _idLote = value;
                OnPropertyChanged(nameof(IdLote));
            }
        }

        [Column]
        public int IdUsuario
        {
            get => _idUsuario;
            set
            {
                if (_idUsuario == value)
                    return;
                _idUsuario = value;
                OnPropertyChanged(nameof(IdUsuario));
            }
        }

        [Column]
        public DateTime DataEHora
        {
            get => _dataEHora;
            set
            {
                if (_dataEHora == value)
                    return;
                _dataEHora = value;
                OnPropertyChanged(nameof(DataEHora));
            }
        }

        [Column]
        public DateTime? DataReferencia
        {
            get => _dataReferencia;
            set
            {
                // Nullable DateTime: null and a value always differ, and two values compare by
                // ticks alone, ignoring Kind.
                if (_dataReferencia == value)
                    return;
                _dataReferencia = value;
                OnPropertyChanged(nameof(DataReferencia));
            }
        }

        [Column]
        public string Natureza
        {
            get => _natureza;
            set
            {
                // Ordinal, case-sensitive comparison, so a change of letter case alone counts as a
                // change.
                if (string.Equals(_natureza, value, StringComparison.Ordinal))
                    return;
                _natureza = value;
                OnPropertyChanged(nameof(Natureza));
            }
        }

        [Column]
        public string NumeroDocumento
        {
            get => _numeroDocumento;
            set
            {
                if (string.Equals(_numeroDocumento, value, StringComparison.Ordinal))
                    return;
                _numeroDocumento = value;
                OnPropertyChanged(nameof(NumeroDocumento));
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

        [Column]
        public decimal Quantidade
        {
            get => _quantidade;
            set
            {
                // Decimal == compares numeric value, not scale: with 1.0 stored, assigning 1.00
                // returns early and the field keeps 1.0.
                if (_quantidade == value)
                    return;
                _quantidade = value;
                OnPropertyChanged(nameof(Quantidade));
            }
        }

        [Column]
        public decimal NumeroDeVolumes
        {
            get => _numeroDeVolumes;
            set
            {
                if (_numeroDeVolumes == value)
                    return;
                _numeroDeVolumes = value;
                OnPropertyChanged(nameof(NumeroDeVolumes));
            }
        }

        /// <summary>
        /// Stored as given; nothing here relates it to Quantidade or NumeroDeVolumes.
        /// </summary>
        [Column]
        public int Multiplo
        {
            get => _multiplo;
            set
            {
                if (_multiplo == value)
                    return;
                _multiplo = value;
                OnPropertyChanged(nameof(Multiplo));
            }
        }

        [Column]
        public int IdUnidadeDeMedida
        {
            get => _idUnidadeDeMedida;
            set
            {
                if (_idUnidadeDeMedida == value)
                    return;
                _idUnidadeDeMedida = value;
                OnPropertyChanged(nameof(IdUnidadeDeMedida));
            }
        }

        [Column]
        public int IdUnidadeDeVolume
        {
            get => _idUnidadeDeVolume;
            set
            {
                if (_idUnidadeDeVolume == value)
                    return;
                _idUnidadeDeVolume = value;
                OnPropertyChanged(nameof(IdUnidadeDeVolume));
            }
        }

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

        /// <summary>
        /// Kept independent of Valor and Quantidade; the setter derives nothing from them.
        /// </summary>
        [Column]
        public decimal CustoMedio
        {
            get => _custoMedio;
            set
            {
                if (_custoMedio == value)
                    return;
                _custoMedio = value;
                OnPropertyChanged(nameof(CustoMedio));
            }
        }

        [Column]
        public string Origem
        {
            get => _origem;
            set
            {
                if (string.Equals(_origem, value, StringComparison.Ordinal))
                    return;
                _origem = value;
                OnPropertyChanged(nameof(Origem));
            }
        }

        /// <summary>
        /// Non-nullable, so a movement whose origin id is never set stores 0, the default.
        /// </summary>
        [Column]
        public int IdOrigem
        {
            get => _idOrigem;
            set
            {
                if (_idOrigem == value)
                    return;
                _idOrigem = value;
                OnPropertyChanged(nameof(IdOrigem));
            }
        }

        [Column]
        public int IdPesagem
        {
            get => _idPesagem;
            set
            {
                if (_idPesagem == value)
                    return;
                _idPesagem = value;
                OnPropertyChanged(nameof(IdPesagem));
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

        /// <summary>
        /// Not a Column, so LINQ to SQL neither writes nor loads it; the same holds for every
        /// property below.
        /// </summary>
        public int IdEmpresa
        {
            get => _idEmpresa;
            set
            {
                if (_idEmpresa == value)
                    return;
                _idEmpresa = value;
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        public int? IdContaContabilContraPartida
        {
            get => _idContaContabilContraPartida;
            set
            {
                if (_idContaContabilContraPartida == value)
                    return;
                _idContaContabilContraPartida = value;
                OnPropertyChanged(nameof(IdContaContabilContraPartida));
            }
        }

        public string NomeDoItem
        {
            get => _nomeDoItem;
            set
            {
                if (string.Equals(_nomeDoItem, value, StringComparison.Ordinal))
                    return;
                _nomeDoItem = value;
                OnPropertyChanged(nameof(NomeDoItem));
            }
        }

        public string NomeDoUsuario
        {
            get => _nomeDoUsuario;
            set
            {
                if (string.Equals(_nomeDoUsuario, value, StringComparison.Ordinal))
                    return;
                _nomeDoUsuario = value;
                OnPropertyChanged(nameof(NomeDoUsuario));
            }
        }

        public List<PartidaContabil> Partidas
        {
            get => _partidas;
            set
            {
                // Reference comparison: assigning the same list instance again raises nothing, and
                // adding or removing lines on that list never reaches this setter.
                if (Equals(_partidas, value))
                    return;
                _partidas = value;
                OnPropertyChanged(nameof(Partidas));
            }
        }
    }
}
