/*
 * Holds one load ticket as a change-notifying entity that LINQ to SQL maps to a table named after
 * the class, with each Column property stored in a column of the same name. Every property uses
 * one pattern. The getter returns a private field, and the setter returns early when the new value
 * equals the stored one; otherwise it stores the value and calls OnPropertyChanged with the
 * property's name. No Column names a Storage field, so LINQ to SQL reads and writes through these
 * setters, and loading a row raises a notification for each value that differs from the field's
 * default. The unmapped members carry names, the lot object, discount lists and freight debit
 * entries, and the mapping neither loads nor saves them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using DataTransfer.DTO;
using Domain.Estoques;

namespace Domain.entity
{
    /// <summary>
    /// Grain load ticket mapped by LINQ to SQL. Properties with a Column attribute are persisted;
    /// the names, lot, discounts and freight debits are filled in by the caller.
    /// </summary>
    [Table]
    public class Romaneio : BasicEntity
    {
        /// <summary>
        /// Until a setter runs, each backing field keeps its type's default: 0 for ints and
        /// decimals, null for nullable ids, strings and collections, and default(DateTime) for
        /// dates.
        /// </summary>
        private int _id;
        private byte[] _timeStamp;
        private int _idAnoAgricola;
        private int _idItemDeEstoque;
        /// <summary>
        /// A nullable id lets a NULL in its column read back as null, which the non-nullable int
        /// fields cannot represent.
        /// </summary>
        private int? _idLote;
        private int _idUsuario;
        private DateTime _dataEHora;
        private string _tipoDeOrigem;
        private string _finalidade;
        private int? _idLocalOrigem;
        private int? _idLocalDestino;
        private int? _idProdutor;
        private int? _idTransportadora;
        private DateTime _dataDaSaida;
        private DateTime _dataDaEntrada;
        private string _numeroNotaFiscalOrigem;
        private string _numeroNotaFiscalDestino;
        private string _numeroDoConhecimento;
        private decimal _pesoLiquidoOrigem;
        private decimal _pesoLiquidoFinalOrigem;
        private decimal _pesoLiquidoDestino;
        private decimal _pesoLiquidoFinalDestino;
        private decimal _precoDePauta;
        private decimal _valorLiquidoFrete;
        private string _nomeDoItemDeEstoque;
        private string _captionDoLocalDeOrigem;
        private string _nomeDoLocalDeDestino;
        private string _nomeDoCliente;
        private string _nomeDaTransportadora;
        /// <summary>
        /// The lot object is kept apart from _idLote, and neither setter touches the other field,
        /// so setting Lote leaves IdLote unchanged and vice versa.
        /// </summary>
        private LoteDeEstoqueBO _lote;
        /// <summary>
        /// Both discount lists are BindingLists, so edits to their items raise the list's own
        /// ListChanged events rather than a property change on this entity.
        /// </summary>
        private BindingList<DescontoEmRomaneio> _descontosNaOrigem;
        private BindingList<DescontoEmRomaneio> _descontosNoDestino;
        private List<LancamentoContabilDTO.Partida> _debitosDoFrete;
        private int? _idAutorizacaoDePagamentoDoFrete;
        private int? _idDeterminacaoDeUmidade;

        /// <summary>
        /// The database assigns the key on insert, and LINQ to SQL writes it back through this
        /// setter, so a new instance reads 0 until it has been submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => _id;
            set
            {
                // Comparing first stops a repeated assignment, such as writing back a key that has
                // not changed, from raising a notification.
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// LINQ to SQL uses this version value for optimistic concurrency: updates and deletes
        /// check it against the stored row, and a mismatch makes SubmitChanges report a change
        /// conflict.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => _timeStamp;
            set
            {
                // Equals on two arrays compares references, so a fresh array holding the same
                // bytes still counts as a change and is stored and reported.
                if (Equals(_timeStamp, value))
                    return;
                _timeStamp = value;
                OnPropertyChanged(nameof(TimeStamp));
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
        public int IdItemDeEstoque
        {
            get => _idItemDeEstoque;
            set
            {
                if (_idItemDeEstoque == value)
                    return;
                _idItemDeEstoque = value;
                OnPropertyChanged(nameof(IdItemDeEstoque));
            }
        }

        [Column]
        public int? IdLote
        {
            get => _idLote;
            set
            {
                // This is a lifted nullable comparison: assigning null over null returns early,
                // while going from null to 5 or from 5 to null differs and notifies.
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
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // returns early and the stored Kind is kept.
                if (_dataEHora == value)
                    return;
                _dataEHora = value;
                OnPropertyChanged(nameof(DataEHora));
            }
        }

        [Column]
        public string TipoDeOrigem
        {
            get => _tipoDeOrigem;
            set
            {
                // Ordinal comparison is case-sensitive and treats null and an empty string as
                // different, so changing "abc" to "ABC", or null to "", is stored and notified.
                if (string.Equals(_tipoDeOrigem, value, StringComparison.Ordinal))
                    return;
                _tipoDeOrigem = value;
                OnPropertyChanged(nameof(TipoDeOrigem));
            }
        }

        [Column]
        public string Finalidade
        {
            get => _finalidade;
            set
            {
                if (string.Equals(_finalidade, value, StringComparison.Ordinal))
                    return;
                _finalidade = value;
                OnPropertyChanged(nameof(Finalidade));
            }
        }

        [Column]
        public int? IdLocalOrigem
        {
            get => _idLocalOrigem;
            set
            {
                if (_idLocalOrigem == value)
                    return;
                _idLocalOrigem = value;
                OnPropertyChanged(nameof(IdLocalOrigem));
            }
        }

        [Column]
        public int? IdLocalDestino
        {
            get => _idLocalDestino;
            set
            {
                if (_idLocalDestino == value)
                    return;
                _idLocalDestino = value;
                OnPropertyChanged(nameof(IdLocalDestino));
            }
        }

        [Column]
        public int? IdProdutor
        {
            get => _idProdutor;
            set
            {
                if (_idProdutor == value)
                    return;
                _idProdutor = value;
                OnPropertyChanged(nameof(IdProdutor));
            }
        }

        [Column]
        public int? IdTransportadora
        {
            get => _idTransportadora;
            set
            {
                if (_idTransportadora == value)
                    return;
                _idTransportadora = value;
                OnPropertyChanged(nameof(IdTransportadora));
            }
        }

        /// <summary>
        /// Unlike the nullable ids, this date can never be null; an unset value reads as
        /// default(DateTime).
        /// </summary>
        [Column]
        public DateTime DataDaSaida
        {
            get => _dataDaSaida;
            set
            {
                if (_dataDaSaida == value)
                    return;
                _dataDaSaida = value;
                OnPropertyChanged(nameof(DataDaSaida));
            }
        }

        [Column]
        public DateTime DataDaEntrada
        {
            get => _dataDaEntrada;
            set
            {
                if (_dataDaEntrada == value)
                    return;
                _dataDaEntrada = value;
                OnPropertyChanged(nameof(DataDaEntrada));
            }
        }

        [Column]
        public string NumeroNotaFiscalOrigem
        {
            get => _numeroNotaFiscalOrigem;
            set
            {
                if (string.Equals(_numeroNotaFiscalOrigem, value, StringComparison.Ordinal))
                    return;
                _numeroNotaFiscalOrigem = value;
                OnPropertyChanged(nameof(NumeroNotaFiscalOrigem));
            }
        }

        [Column]
        public string NumeroNotaFiscalDestino
        {
            get => _numeroNotaFiscalDestino;
            set
            {
                if (string.Equals(_numeroNotaFiscalDestino, value, StringComparison.Ordinal))
                    return;
                _numeroNotaFiscalDestino = value;
                OnPropertyChanged(nameof(NumeroNotaFiscalDestino));
            }
        }

        [Column]
        public string NumeroDoConhecimento
        {
            get => _numeroDoConhecimento;
            set
            {
                if (string.Equals(_numeroDoConhecimento, value, StringComparison.Ordinal))
                    return;
                _numeroDoConhecimento = value;
                OnPropertyChanged(nameof(NumeroDoConhecimento));
            }
        }

        /// <summary>
        /// Origin and destination each keep a net weight and a final net weight side by side;
        /// nothing in this class derives one from another, so all four are set from outside.
        /// </summary>
        [Column]
        public decimal PesoLiquidoOrigem
        {
            get => _pesoLiquidoOrigem;
            set
            {
                // Decimal equality compares numeric value only, so assigning 10.00m over 10.0m
                // returns early and the stored value keeps the scale of 10.0m.
                if (_pesoLiquidoOrigem == value)
                    return;
                _pesoLiquidoOrigem = value;
                OnPropertyChanged(nameof(PesoLiquidoOrigem));
            }
        }

        [Column]
        public decimal PesoLiquidoFinalOrigem
        {
            get => _pesoLiquidoFinalOrigem;
            set
            {
                if (_pesoLiquidoFinalOrigem == value)
                    return;
                _pesoLiquidoFinalOrigem = value;
                OnPropertyChanged(nameof(PesoLiquidoFinalOrigem));
            }
        }

        [Column]
        public decimal PesoLiquidoDestino
        {
            get => _pesoLiquidoDestino;
            set
            {
                if (_pesoLiquidoDestino == value)
                    return;
                _pesoLiquidoDestino = value;
                OnPropertyChanged(nameof(PesoLiquidoDestino));
            }
        }

        [Column]
        public decimal PesoLiquidoFinalDestino
        {
            get => _pesoLiquidoFinalDestino;
            set
            {
                if (_pesoLiquidoFinalDestino == value)
                    return;
                _pesoLiquidoFinalDestino = value;
                OnPropertyChanged(nameof(PesoLiquidoFinalDestino));
            }
        }

        [Column]
        public decimal PrecoDePauta
        {
            get => _precoDePauta;
            set
            {
                if (_precoDePauta == value)
                    return;
                _precoDePauta = value;
                OnPropertyChanged(nameof(PrecoDePauta));
            }
        }

        /// <summary>
        /// The freight value is stored as given; this class computes nothing from the weights or
        /// the price.
        /// </summary>
        [Column]
        public decimal ValorLiquidoFrete
        {
            get => _valorLiquidoFrete;
            set
            {
                if (_valorLiquidoFrete == value)
                    return;
                _valorLiquidoFrete = value;
                OnPropertyChanged(nameof(ValorLiquidoFrete));
            }
        }

        /// <summary>
        /// This id and the one below are nullable, so a ticket can be saved with neither reference
        /// set.
        /// </summary>
        [Column]
        public int? IdAutorizacaoDePagamentoDoFrete
        {
            get => _idAutorizacaoDePagamentoDoFrete;
            set
            {
                if (_idAutorizacaoDePagamentoDoFrete == value)
                    return;
                _idAutorizacaoDePagamentoDoFrete = value;
                OnPropertyChanged(nameof(IdAutorizacaoDePagamentoDoFrete));
            }
        }

        [Column]
        public int? IdDeterminacaoDeUmidade
        {
            get => _idDeterminacaoDeUmidade;
            set
            {
                if (_idDeterminacaoDeUmidade == value)
                    return;
                _idDeterminacaoDeUmidade = value;
                OnPropertyChanged(nameof(IdDeterminacaoDeUmidade));
            }
        }

        /// <summary>
        /// Without a Column attribute, this property and every one below it are skipped by the
        /// mapping, so loading a row from the database leaves them at their defaults until they are
        /// assigned.
        /// </summary>
        public string NomeDoItemDeEstoque
        {
            get => _nomeDoItemDeEstoque;
            set
            {
                if (string.Equals(_nomeDoItemDeEstoque, value, StringComparison.Ordinal))
                    return;
                _nomeDoItemDeEstoque = value;
                OnPropertyChanged(nameof(NomeDoItemDeEstoque));
            }
        }

        public string CaptionDoLocalDeOrigem
        {
            get => _captionDoLocalDeOrigem;
            set
            {
                if (string.Equals(_captionDoLocalDeOrigem, value, StringComparison.Ordinal))
                    return;
                _captionDoLocalDeOrigem = value;
                OnPropertyChanged(nameof(CaptionDoLocalDeOrigem));
            }
        }

        public string NomeDoLocalDeDestino
        {
            get => _nomeDoLocalDeDestino;
            set
            {
                if (string.Equals(_nomeDoLocalDeDestino, value, StringComparison.Ordinal))
                    return;
                _nomeDoLocalDeDestino = value;
                OnPropertyChanged(nameof(NomeDoLocalDeDestino));
            }
        }

        public string NomeDoCliente
        {
            get => _nomeDoCliente;
            set
            {
                if (string.Equals(_nomeDoCliente, value, StringComparison.Ordinal))
                    return;
                _nomeDoCliente = value;
                OnPropertyChanged(nameof(NomeDoCliente));
            }
        }

        public string NomeDaTransportadora
        {
            get => _nomeDaTransportadora;
            set
            {
                if (string.Equals(_nomeDaTransportadora, value, StringComparison.Ordinal))
                    return;
                _nomeDaTransportadora = value;
                OnPropertyChanged(nameof(NomeDaTransportadora));
            }
        }

        public LoteDeEstoqueBO Lote
        {
            get => _lote;
            set
            {
                // object.Equals returns true when both sides are null or are the same instance,
                // and otherwise defers to the lot type's own Equals, so any override there decides
                // whether a replacement counts as a change.
                if (Equals(_lote, value))
                    return;
                _lote = value;
                OnPropertyChanged(nameof(Lote));
            }
        }

        public BindingList<DescontoEmRomaneio> DescontosNaOrigem
        {
            get => _descontosNaOrigem;
            set
            {
                // BindingList does not override Equals, so this is a reference check: a new list
                // holding the same discounts still notifies, while adding to the current list does
                // not.
                if (Equals(_descontosNaOrigem, value))
                    return;
                _descontosNaOrigem = value;
                OnPropertyChanged(nameof(DescontosNaOrigem));
            }
        }

        public BindingList<DescontoEmRomaneio> DescontosNoDestino
        {
            get => _descontosNoDestino;
            set
            {
                if (Equals(_descontosNoDestino, value))
                    return;
                _descontosNoDestino = value;
                OnPropertyChanged(nameof(DescontosNoDestino));
            }
        }

        public List<LancamentoContabilDTO.Partida> DebitosDoFrete
        {
            get => _debitosDoFrete;
            set
            {
                // This is the same reference check as the discount lists, but List<T> raises no
                // ListChanged, so adding debits to the current list is not reported anywhere.
                if (Equals(_debitosDoFrete, value))
                    return;
                _debitosDoFrete = value;
                OnPropertyChanged(nameof(DebitosDoFrete));
            }
        }
    }
}
