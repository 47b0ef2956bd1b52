namespace Constants.Constants
{
    public class OrigensDeEventosDeIxverencaoFrotas
    {
        /// <summary>
        /// Tags ixverention events that originate from a service order.
        /// </summary>
        public const string OrdemDeServicoDORNEVO = "OrdemDeServicoDORNEVO";
    }
}
