namespace Constants.VO
{
    /// <summary>
    /// Where the weights of a transported load were taken from when they were synchronized.
    /// </summary>
    public class TipoDeSincronizacaoDePesosVO
    {
        public static TipoDeSincronizacaoDePesosVO NFDeSaida = new TipoDeSincronizacaoDePesosVO(1, "Nota fiscal de saída");
        public static TipoDeSincronizacaoDePesosVO TicketDeOrigem = new TipoDeSincronizacaoDePesosVO(2, "Ticket de origem");
        public static TipoDeSincronizacaoDePesosVO TicketDeDestino = new TipoDeSincronizacaoDePesosVO(3, "Ticket de destino");

        public int Codigo { get; }
        public string Nome { get; }

        public TipoDeSincronizacaoDePesosVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
