namespace Domain.Compras
{
    /// <summary>
    /// Payload of the event raised when a purchase order is approved; the events job reports it or asks the next approver.
    /// </summary>
    public class OrdemDeCompraAprovada
    {
        public int IdOrdem { get; set; }
        public int IdAprovador { get; set; }
        public string NomeDoAprovador { get; set; }
    }
}
