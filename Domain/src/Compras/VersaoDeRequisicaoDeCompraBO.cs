namespace Domain.Compras
{
    /// <summary> Numbered version of a purchase requisition, made on each save. </summary>
    public class VersaoDeRequisicaoDeCompraBO : BasicBO
    {
        public int IdRequisicao { get; set; }
        public int NumeroDaVersao { get; set; }
        public RequisicaoDeCompraBO Requisicao { get; set; }
    }
}
