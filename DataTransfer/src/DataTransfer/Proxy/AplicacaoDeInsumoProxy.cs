/*
 * Holds one record as bindable data: each property setter stores its value and raises
 * PropertyChanged only when the new value differs from the stored one. Strings are compared
 * ordinally, nullable ids with Nullable.Equals, and dates and decimals by value. DescricaoDaOrigem
 * has no field of its own and is built on every read from Origem and IdOrigem, so the setters of
 * those two also announce it. No value is derived from another: quantities, prices and costs are
 * stored exactly as assigned.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.Proxy
{
    public class AplicacaoDeInsumoProxy : INotifyPropertyChanged
    {
        /// <summary>
        /// DebuggerBrowsable Never keeps each backing field out of debugger variable windows, so
        /// only the public properties show there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _areaDeAplicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _dose;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDaCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDaVariedade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDaFazenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoTalhao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoTalhao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _areaDaLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacaoDaLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _preco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _custoUnitario;

        public string Origem
        {
            get => _origem;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" counts as a
                // change. Two nulls count as equal, and null versus an empty string counts as a
                // change.
                if (string.Equals(_origem, value, StringComparison.Ordinal)) return;
                _origem = value;
                // The field is assigned before either event fires, so a listener reacting to
                // DescricaoDaOrigem already reads the new Origem. This is one of only two places
                // that announce DescricaoDaOrigem, since it has no setter of its own.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DescricaoDaOrigem)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Origem)));
            }
        }

        public int? IdOrigem
        {
            get => _idOrigem;
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus any number as
                // different, so clearing an already empty id raises nothing.
                if (Nullable.Equals(_idOrigem, value)) return;
                _idOrigem = value;
                // Without this event, anything bound to DescricaoDaOrigem would keep showing the
                // old text when only the id changes.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DescricaoDaOrigem)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdOrigem)));
            }
        }

        public int IdLavoura
        {
            get => _idLavoura;
            set
            {
                if (_idLavoura == value) return;
                _idLavoura = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdLavoura)));
            }
        }

        public int IdItemDeEstoque
        {
            get => _idItemDeEstoque;
            set
            {
                if (_idItemDeEstoque == value) return;
                _idItemDeEstoque = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdItemDeEstoque)));
            }
        }

        public DateTime Data
        {
            get => _data;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                // instant with a different Kind raises no event and keeps the old Kind.
                if (DateTime.Equals(_data, value)) return;
                _data = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Data)));
            }
        }

        public decimal AreaDeAplicacao
        {
            get => _areaDeAplicacao;
            set
            {
                // decimal.Equals compares numeric value, not scale. With 1.0 stored, assigning
                // 1.00 is treated as no change: no event fires, and the stored value keeps one
                // decimal place, which can show when it is formatted.
                if (decimal.Equals(_areaDeAplicacao, value)) return;
                _areaDeAplicacao = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AreaDeAplicacao)));
            }
        }

        public decimal Dose
        {
            get => _dose;
            set
            {
                if (decimal.Equals(_dose, value)) return;
                _dose = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Dose)));
            }
        }

        public decimal Quantidade
        {
            get => _quantidade;
            set
            {
                if (decimal.Equals(_quantidade, value)) return;
                _quantidade = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Quantidade)));
            }
        }

        public decimal Valor
        {
            get => _valor;
            set
            {
                if (decimal.Equals(_valor, value)) return;
                _valor = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Valor)));
            }
        }

        public string NomeDaCultura
        {
            get => _nomeDaCultura;
            set
            {
                if (string.Equals(_nomeDaCultura, value, StringComparison.Ordinal)) return;
                _nomeDaCultura = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaCultura)));
            }
        }

        public string NomeDaVariedade
        {
            get => _nomeDaVariedade;
            set
            {
                if (string.Equals(_nomeDaVariedade, value, StringComparison.Ordinal)) return;
                _nomeDaVariedade = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaVariedade)));
            }
        }

        public string NomeDaFazenda
        {
            get => _nomeDaFazenda;
            set
            {
                if (string.Equals(_nomeDaFazenda, value, StringComparison.Ordinal)) return;
                _nomeDaFazenda = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaFazenda)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method is protected so derived classes can announce their own properties, and with
        /// no subscribers the null-conditional call does nothing. Handlers run synchronously, so an
        /// exception thrown by one reaches the setter's caller after the field has already been
        /// updated.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        public string CodigoDoTalhao
        {
            get => _codigoDoTalhao;
            set
            {
                if (string.Equals(_codigoDoTalhao, value, StringComparison.Ordinal)) return;
                _codigoDoTalhao = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CodigoDoTalhao)));
            }
        }

        public string NomeDoTalhao
        {
            get => _nomeDoTalhao;
            set
            {
                if (string.Equals(_nomeDoTalhao, value, StringComparison.Ordinal)) return;
                _nomeDoTalhao = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoTalhao)));
            }
        }

        public decimal AreaDaLavoura
        {
            get => _areaDaLavoura;
            set
            {
                if (decimal.Equals(_areaDaLavoura, value)) return;
                _areaDaLavoura = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AreaDaLavoura)));
            }
        }

        public string SituacaoDaLavoura
        {
            get => _situacaoDaLavoura;
            set
            {
                if (string.Equals(_situacaoDaLavoura, value, StringComparison.Ordinal)) return;
                _situacaoDaLavoura = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(SituacaoDaLavoura)));
            }
        }

        public decimal Preco
        {
            get => _preco;
            set
            {
                if (decimal.Equals(_preco, value)) return;
                _preco = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Preco)));
            }
        }

        public decimal CustoUnitario
        {
            get => _custoUnitario;
            set
            {
                if (decimal.Equals(_custoUnitario, value)) return;
                _custoUnitario = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CustoUnitario)));
            }
        }

        public string DescricaoDaOrigem
        {
            get
            {
                // Returns an empty string rather than null when either part is missing. An empty
                // but non-null Origem with an id still passes this check and yields text with a
                // leading space.
                if (Origem == null || !IdOrigem.HasValue) return string.Empty;
                // "#,##0" adds group separators and no decimals, using the current culture because
                // no format provider is passed. For example, Origem "X" with IdOrigem 1234567
                // gives "X 1,234,567" under a culture that groups with commas and "X 1.234.567"
                // under one that groups with dots.
                return string.Format("{0} {1}", Origem, IdOrigem.Value.ToString("#,##0"));
            }
        }
    }
}
