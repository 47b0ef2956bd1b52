using DataTransfer.DTO;

namespace Domain.ControleAgricola
{
    /// <summary>
    /// One cell of the variable-cost sheet of a budget version: how much of an input (per area
    /// unit) a field takes, on a ledger account.
    /// </summary>
    public class CustoVariavelDeLavouraBO : BasicBO
    {
        public int IdVersao { get; set; }
        public int IdContaContabil { get; set; }
        public int IdLavoura { get; set; }
        public int? IdItemDeEstoque { get; set; }
        public int? IdOperacao { get; set; }
        public decimal Coeficiente { get; set; }

        /// <summary> The row gives the field, the column the input (and operation). </summary>
        public void Atualiza(CustosVariaveisDTO.ItemDTO linha, CustosVariaveisDTO.ColunaDTO coluna, decimal coeficiente, int idContaContabil, int idVersao)
        {
            IdLavoura = linha.IdLavoura;
            IdItemDeEstoque = coluna.IdItemDeEstoque;
            IdOperacao = coluna.IdOperacao;
            Coeficiente = coeficiente;
            IdContaContabil = idContaContabil;
            IdVersao = idVersao;
        }
    }
}
