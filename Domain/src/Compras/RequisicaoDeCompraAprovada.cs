namespace Domain.Compras
{
    /// <summary>
    /// Payload of the event raised when a purchase requisition is approved, with the approver's comments.
    /// </summary>
    public class RequisicaoDeCompraAprovada
    {
        public int IdRequisicao { get; set; }
        public int IdAprovador { get; set; }
        public string NomeDoAprovador { get; set; }
        public string Comentarios { get; set; }
    }
}
