namespace Domain.Compras
{
    /// <summary>
    /// Payload of the event raised when a purchase requisition is sent back to its author for action.
    /// </summary>
    public class RequisicaoDeCompraRetornadaParaProvidencias
    {
        public int IdRequisicao { get; set; }
        public int IdAvaliador { get; set; }
        public string NomeDoAvaliador { get; set; }
        public string Comentarios { get; set; }
    }
}
