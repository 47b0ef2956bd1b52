namespace Constants.Constants
{
    /// <summary>
    /// Possíveis origens de ordens de compras
    /// </summary>
    public class OrigensDeOrdensDeCompras
    {
        /// <summary>
        /// Text that marks a purchase order as originating from a service order.
        /// </summary>
        public const string OrdemDeServicoDORNEVO = "Ordem de Serviço DORNEVO";
    }
}
