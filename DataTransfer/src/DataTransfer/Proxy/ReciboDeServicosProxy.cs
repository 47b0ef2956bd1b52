/*
 * Plain data holder with change notification woven in; it has no DataContract attribute, so it is
 * not given short names like the other proxies.
 */
using PropertyChanged;

namespace DataTransfer.Proxy
{
    [AddINotifyPropertyChangedInterface]
    public class ReciboDeServicosProxy
    {
        #region Propriedades
        public int Id { get; set; }
        public System.DateTime DataDeEmissao { get; set; }
        public decimal ValorDoDesconto { get; set; }
        public string NomeDoCliente { get; set; }
        /// <summary>
        /// Nullable so a missing invoice is null rather than 0 or DateTime.MinValue.
        /// </summary>
        public int? IdFatura { get; set; }
        public System.DateTime? DataDaFatura { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorTotalLiquido { get; set; }
        #endregion
    }
}
