/*
 * Holds a set of dates, integer ids, names and one optional id in an object derived from DTOBase
 * that reports changes. Each public property reads its private backing field. On set, it first
 * compares the new value with the stored one and returns early if they are equal; otherwise it
 * stores the value and then calls the inherited NotifyPropertyChanged with the matching
 * PropertyNames entry. Because the value is stored before that call, a listener that reads the
 * property during notification sees the new value. No setter checks its input, so any date, id or
 * string, null included, is accepted.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    public class TributosDaFolhaDTO : DTOBase
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable view, so only the public
        /// properties appear there. Each field holds its type's default (DateTime.MinValue, 0 or
        /// null) until its setter runs with a different value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _dataDeLancamento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _dataDeReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _matriculaCEI;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCentroDeCusto;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoCentroDeCusto;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUnidadeDeNegocio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _dataDeVencimento;

        /// <summary>
        /// Data De Lancamento
        /// </summary>
        public DateTime DataDeLancamento
        {
            get { return this._dataDeLancamento; }
            set
            {
                // DateTime.Equals compares ticks only, so a value with the same ticks but a
                // different Kind counts as equal, is not stored and raises no notification.
                if (DateTime.Equals(this._dataDeLancamento, value) == true) return;
                this._dataDeLancamento = value;
                this.NotifyPropertyChanged(PropertyNames.DataDeLancamento);
            }
        }

        /// <summary>
        /// Data De Referencia
        /// </summary>
        public DateTime DataDeReferencia
        {
            get { return this._dataDeReferencia; }
            set
            {
                if (DateTime.Equals(this._dataDeReferencia, value) == true) return;
                this._dataDeReferencia = value;
                this.NotifyPropertyChanged(PropertyNames.DataDeReferencia);
            }
        }

        /// <summary>
        /// Id Ano Agricola
        /// </summary>
        public int IdAnoAgricola
        {
            get { return this._idAnoAgricola; }
            set
            {
                // Integer equality guard: setting 7 when the field already holds 7 returns here,
                // so NotifyPropertyChanged is not called and listeners see no event.
                if (this._idAnoAgricola == value) return;
                this._idAnoAgricola = value;
                this.NotifyPropertyChanged(PropertyNames.IdAnoAgricola);
            }
        }

        /// <summary>
        /// Nome Do Ano Agricola
        /// </summary>
        public string NomeDoAnoAgricola
        {
            get { return this._nomeDoAnoAgricola; }
            set
            {
                // Ordinal comparison is case-sensitive and treats two nulls as equal. Changing
                // "Abc" to "abc" notifies, but setting null on a field that is still null does
                // not.
                if (string.Equals(this._nomeDoAnoAgricola, value, StringComparison.Ordinal) == true) return;
                this._nomeDoAnoAgricola = value;
                this.NotifyPropertyChanged(PropertyNames.NomeDoAnoAgricola);
            }
        }

        /// <summary>
        /// Id da Empresa
        /// </summary>
        public int IdEmpresa
        {
            get { return this._idEmpresa; }
            set
            {
                if (this._idEmpresa == value) return;
                this._idEmpresa = value;
                this.NotifyPropertyChanged(PropertyNames.IdEmpresa);
            }
        }

        /// <summary>
        /// Matricula Cei
        /// </summary>
        public string MatriculaCEI
        {
            get { return this._matriculaCEI; }
            set
            {
                // Same ordinal rule as the other string properties, so values that differ only in
                // letter case count as a change.
                if (string.Equals(this._matriculaCEI, value, StringComparison.Ordinal) == true) return;
                this._matriculaCEI = value;
                this.NotifyPropertyChanged(PropertyNames.MatriculaCEI);
            }
        }

        /// <summary>
        /// Id do Centro De Custo
        /// </summary>
        public int IdCentroDeCusto
        {
            get { return this._idCentroDeCusto; }
            set
            {
                if (this._idCentroDeCusto == value) return;
                this._idCentroDeCusto = value;
                this.NotifyPropertyChanged(PropertyNames.IdCentroDeCusto);
            }
        }

        /// <summary>
        /// Nome Do Centro De Custo
        /// </summary>
        public string NomeDoCentroDeCusto
        {
            get { return this._nomeDoCentroDeCusto; }
            set
            {
                if (string.Equals(this._nomeDoCentroDeCusto, value, StringComparison.Ordinal) == true) return;
                this._nomeDoCentroDeCusto = value;
                this.NotifyPropertyChanged(PropertyNames.NomeDoCentroDeCusto);
            }
        }

        /// <summary>
        /// Id da Unidade De Negocio
        /// </summary>
        public int? IdUnidadeDeNegocio
        {
            get { return this._idUnidadeDeNegocio; }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against any value as
                // different. Clearing 3 to null notifies, while null to null returns early.
                if (Nullable.Equals(this._idUnidadeDeNegocio, value) == true) return;
                this._idUnidadeDeNegocio = value;
                this.NotifyPropertyChanged(PropertyNames.IdUnidadeDeNegocio);
            }
        }

        /// <summary>
        /// Data De Vencimento
        /// </summary>
        public DateTime DataDeVencimento
        {
            get { return this._dataDeVencimento; }
            set
            {
                // Same tick-based guard as the other dates, so assigning an identical value a
                // second time is silent.
                if (DateTime.Equals(this._dataDeVencimento, value) == true) return;
                this._dataDeVencimento = value;
                this.NotifyPropertyChanged(PropertyNames.DataDeVencimento);
            }
        }
    }
}
