/*
 * Holds the amounts for one billable record on top of DTOBase: each setter stores the new value
 * and calls Changed with the matching PropertyNames entry only when the value differs, so
 * assigning the current value again raises nothing. The backing fields are hidden from the
 * debugger, which then shows just the properties.
 */
using System;

namespace DataTransfer.DTO
{
    public class ValoresDeFaturavelDTO : DTOBase
    {
        public int IdFaturavel
        {
            get { return this._idFaturavel; }
            set
            {
                if (this._idFaturavel != value)
                {
                    this._idFaturavel = value;
                    this.Changed(PropertyNames.IdFaturavel);
                }
            }
        }

        /// <summary>
        /// Object.Equals compares arrays by reference, so a new array with identical bytes still
        /// counts as a change and calls Changed; the caller's array reference is stored as given.
        /// </summary>
        public Byte[] TimeStamp
        {
            get { return this._timeStamp; }
            set
            {
                if (!Object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.Changed(PropertyNames.TimeStamp);
                }
            }
        }

        /// <summary>
        /// Decimal comparison is by value, so replacing 1.0m with 1.00m is not a change and Changed
        /// is not called.
        /// </summary>
        public Decimal ValorMateriais
        {
            get { return this._valorMateriais; }
            set
            {
                if (this._valorMateriais != value)
                {
                    this._valorMateriais = value;
                    this.Changed(PropertyNames.ValorMateriais);
                }
            }
        }

        public Decimal ValorServicos
        {
            get { return this._valorServicos; }
            set
            {
                if (this._valorServicos != value)
                {
                    this._valorServicos = value;
                    this.Changed(PropertyNames.ValorServicos);
                }
            }
        }

        /// <summary>
        /// Set on its own; nothing here computes it from ValorMateriais and ValorServicos.
        /// </summary>
        public Decimal ValorTotal
        {
            get { return this._valorTotal; }
            set
            {
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.Changed(PropertyNames.ValorTotal);
                }
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _idFaturavel;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Byte[] _timeStamp;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Decimal _valorMateriais;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Decimal _valorServicos;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Decimal _valorTotal;
    }
}
