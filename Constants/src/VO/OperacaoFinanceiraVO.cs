namespace Constants.VO
{
    /// <summary>
    /// The financial operations a money movement is recorded under, by the Id of their row.
    /// </summary>
    public class OperacaoFinanceiraVO
    {
        public static OperacaoFinanceiraVO Pagamento = new OperacaoFinanceiraVO(1, "Pagamento");
        public static OperacaoFinanceiraVO Recebimento = new OperacaoFinanceiraVO(2, "Recebimento");
        public static OperacaoFinanceiraVO AdiantamentoDeCliente = new OperacaoFinanceiraVO(3, "Adiantamento de cliente");

        public int Id { get; }
        public string Nome { get; }

        public OperacaoFinanceiraVO(int id, string nome)
        {
            Id = id;
            Nome = nome;
        }
    }
}
