/*
 * Holds totals for one order and stock item as a bindable object. Each setter stores the value and
 * calls the inherited NotifyOfPropertyChange with a name from PropertyNames, but only when the
 * value differs. The gross, discount and net totals are set independently; nothing here derives
 * the net value from the other two.
 */
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class FaturamentoPorOrdemDeCompraDTO : DTOBase
    {
        /// <summary>
        /// Hidden from the debugger so watches show only the public properties, which are the only
        /// place these fields are written.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorTotalBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorTotalDosDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorTotalLiquido;

        public int IdOrdem
        {
            get { return _IdOrdem; }
            set
            {
                // Assigning the same id again changes nothing and raises no notification.
                if (_IdOrdem != value)
                {
                    _IdOrdem = value;
                    this.NotifyOfPropertyChange(PropertyNames.IdOrdem);
                }
            }
        }
        public int IdItemDeEstoque
        {
            get { return _IdItemDeEstoque; }
            set
            {
                if (_IdItemDeEstoque != value)
                {
                    _IdItemDeEstoque = value;
                    this.NotifyOfPropertyChange(PropertyNames.IdItemDeEstoque);
                }
            }
        }
        public decimal ValorTotalBruto
        {
            get { return _ValorTotalBruto; }
            set
            {
                // decimal.Equals compares numerically, so 1.0 and 1.00 count as equal: the field
                // keeps its old scale and no notification is raised.
                if (decimal.Equals(_ValorTotalBruto, value) == false)
                {
                    _ValorTotalBruto = value;
                    this.NotifyOfPropertyChange(PropertyNames.ValorTotalBruto);
                }
            }
        }
        public decimal ValorTotalDosDescontos
        {
            get { return _ValorTotalDosDescontos; }
            set
            {
                if (decimal.Equals(_ValorTotalDosDescontos, value) == false)
                {
                    _ValorTotalDosDescontos = value;
                    this.NotifyOfPropertyChange(PropertyNames.ValorTotalDosDescontos);
                }
            }
        }
        public decimal ValorTotalLiquido
        {
            get { return _ValorTotalLiquido; }
            set
            {
                if (decimal.Equals(_ValorTotalLiquido, value) == false)
                {
                    _ValorTotalLiquido = value;
                    this.NotifyOfPropertyChange(PropertyNames.ValorTotalLiquido);
                }
            }
        }
    }
}
