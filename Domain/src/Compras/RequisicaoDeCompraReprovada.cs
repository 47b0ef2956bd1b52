namespace Domain.Compras
{
    /// <summary>
    /// Payload of the event raised when a purchase requisition is rejected, with the evaluator's comments.
    /// </summary>
    public class RequisicaoDeCompraReprovada
    {
        public int IdRequisicao { get; set; }
        public int IdAvaliador { get; set; }
        public string NomeDoAvaliador { get; set; }
        public string Comentarios { get; set; }
    }
}
