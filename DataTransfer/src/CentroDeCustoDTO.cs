/*
 * Describes a cost centre with its unit, company, origin, type, stock item, unit of measure,
 * period, capacity and produced quantity, serialized under a data contract with single-letter
 * member names. Unlike the DTOs that derive from DTOBase, it raises PropertyChanged itself through
 * RaisePropertyChanged, and every setter returns early when the value is unchanged. Setters whose
 * values feed the read-only display properties also announce those derived names, so bindings to
 * CodigoENome, IsProdutivo and IsNaoProdutivo refresh. The class also acts as its own equality
 * comparer, keyed on Id alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Serialized data identifies the class and its members by these short codes, so changing a
    /// Name breaks compatibility with existing payloads while renaming the C# members does not.
    /// </summary>
    [DataContract(Name = "DC164", Namespace = "")]
    public class CentroDeCustoDTO : IEqualityComparer<CentroDeCustoDTO>, INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdUnidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeDaUnidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _Ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeDaEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _AbreviaturaDaUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Periodo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _Capacidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _QuantidadeProduzida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdLavoura;

        /// <summary>
        /// NonSerialized targets the event's backing delegate field, so formatters that honour it
        /// skip the subscriber list.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region Propriedades publicas

        /// <summary>
        /// With EmitDefaultValue = false, an Id of 0 is not written at all. A reader that finds no
        /// member A leaves Id at 0, the same as an explicit zero.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int Id
        {
            get { return _Id; }
            set
            {
                if (_Id == value)
                    return;

                // CodigoENome is built from Id, so its notification goes out here too, before Id's
                // own.
                _Id = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(CodigoENome)));
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }

        [DataMember(Name = "B", EmitDefaultValue = false)]
        public int? IdUnidade
        {
            get { return _IdUnidade; }
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus 0 as different, so
                // going from null to 0 raises the event.
                if (Nullable.Equals<int>(_IdUnidade, value))
                    return;

                _IdUnidade = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IdUnidade)));
            }
        }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string Nome
        {
            get { return _Nome; }
            set
            {
                // Ordinal comparison makes case-only edits count as changes, while null to null
                // returns early.
                if (String.Equals(_Nome, value, StringComparison.Ordinal))
                    return;

                _Nome = value;
                // Nome also feeds CodigoENome, so that name is announced first.
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(CodigoENome)));
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Nome)));
            }
        }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string NomeDaUnidade
        {
            get { return _NomeDaUnidade; }
            set
            {
                if (String.Equals(_NomeDaUnidade, value, StringComparison.Ordinal))
                    return;

                _NomeDaUnidade = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaUnidade)));
            }
        }

        /// <summary>
        /// False is omitted on output like any default, so an inactive centre is serialized without
        /// member E.
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public bool Ativo
        {
            get { return _Ativo; }
            set
            {
                if (_Ativo == value)
                    return;

                _Ativo = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Ativo)));
            }
        }

        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string Origem
        {
            get { return _Origem; }
            set
            {
                if (String.Equals(_Origem, value, StringComparison.Ordinal))
                    return;

                _Origem = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Origem)));
            }
        }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public int? IdOrigem
        {
            get { return _IdOrigem; }
            set
            {
                if (Nullable.Equals<int>(_IdOrigem, value))
                    return;

                _IdOrigem = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IdOrigem)));
            }
        }

        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string Tipo
        {
            get { return _Tipo; }
            set
            {
                if (String.Equals(_Tipo, value, StringComparison.Ordinal))
                    return;

                // IsProdutivo and IsNaoProdutivo both read Tipo, so both are announced before Tipo
                // itself.
                _Tipo = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IsProdutivo)));
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IsNaoProdutivo)));
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Tipo)));
            }
        }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public int? IdEmpresa
        {
            get { return _IdEmpresa; }
            set
            {
                if (Nullable.Equals<int>(_IdEmpresa, value))
                    return;

                _IdEmpresa = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IdEmpresa)));
            }
        }

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string NomeDaEmpresa
        {
            get { return _NomeDaEmpresa; }
            set
            {
                if (String.Equals(_NomeDaEmpresa, value, StringComparison.Ordinal))
                    return;

                _NomeDaEmpresa = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaEmpresa)));
            }
        }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public int? IdItemDeEstoque
        {
            get { return _IdItemDeEstoque; }
            set
            {
                if (Nullable.Equals<int>(_IdItemDeEstoque, value))
                    return;

                _IdItemDeEstoque = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IdItemDeEstoque)));
            }
        }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public int? IdUnidadeDeMedida
        {
            get { return _IdUnidadeDeMedida; }
            set
            {
                if (Nullable.Equals<int>(_IdUnidadeDeMedida, value))
                    return;

                _IdUnidadeDeMedida = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IdUnidadeDeMedida)));
            }
        }

        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string AbreviaturaDaUnidadeDeMedida
        {
            get { return _AbreviaturaDaUnidadeDeMedida; }
            set
            {
                if (String.Equals(_AbreviaturaDaUnidadeDeMedida, value, StringComparison.Ordinal))
                    return;

                _AbreviaturaDaUnidadeDeMedida = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(AbreviaturaDaUnidadeDeMedida)));
            }
        }

        [DataMember(Name = "N", EmitDefaultValue = false)]
        public string Periodo
        {
            get { return _Periodo; }
            set
            {
                if (String.Equals(_Periodo, value, StringComparison.Ordinal))
                    return;

                _Periodo = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Periodo)));
            }
        }

        [DataMember(Name = "O", EmitDefaultValue = false)]
        public decimal? Capacidade
        {
            get { return _Capacidade; }
            set
            {
                // Decimal equality ignores scale. With 1.0 stored, setting 1.00 returns early, so
                // the stored value keeps one decimal place and no event fires.
                if (Nullable.Equals<decimal>(_Capacidade, value))
                    return;

                _Capacidade = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Capacidade)));
            }
        }

        [DataMember(Name = "P", EmitDefaultValue = false)]
        public decimal? QuantidadeProduzida
        {
            get { return _QuantidadeProduzida; }
            set
            {
                // The same scale rule applies as for Capacidade: 5 and 5.000 compare equal here.
                if (Nullable.Equals<decimal>(_QuantidadeProduzida, value))
                    return;

                _QuantidadeProduzida = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(QuantidadeProduzida)));
            }
        }

        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public int? IdLavoura
        {
            get { return _IdLavoura; }
            set
            {
                if (Nullable.Equals<int>(_IdLavoura, value))
                    return;

                _IdLavoura = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IdLavoura)));
            }
        }

        #endregion

        #region Propriedades do tela

        /// <summary>
        /// Joins Id and Nome with a dash. For example, Id 12 and Nome "Norte" give "12 - Norte",
        /// and a null Nome yields "12 - ".
        /// </summary>
        public String CodigoENome { get { return string.Format("{0} - {1}", Id, Nome); } }
        /// <summary>
        /// This is an exact, case-sensitive match against the literal. A null Tipo or any other
        /// text makes both this and IsNaoProdutivo false.
        /// </summary>
        public bool IsProdutivo { get { return Tipo == "Produtivo"; } }
        public bool IsNaoProdutivo { get { return Tipo == "Não Produtivo"; } }

        #endregion

        /// <summary>
        /// Only Id is compared, so two instances with Id 5 and different names are equal; a null
        /// argument throws NullReferenceException.
        /// </summary>
        public bool Equals(CentroDeCustoDTO centroDeCusto1, CentroDeCustoDTO centroDeCusto2)
        {
            return centroDeCusto1.Id == centroDeCusto2.Id;
        }

        /// <summary>
        /// The hash is Id itself, which matches Equals so hashed collections group by Id; a null
        /// argument throws.
        /// </summary>
        public int GetHashCode(CentroDeCustoDTO centroDeCusto)
        {
            return centroDeCusto.Id;
        }

        /// <summary>
        /// Copying the event into a local means that a handler removed by another thread between
        /// the null check and the call does not leave a null delegate to invoke.
        /// </summary>
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, eventArgs);
        }
    }
}
