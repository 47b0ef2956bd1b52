namespace Domain.Financeiro
{
    /// <summary> Banco do Brasil remittance: FEBRABAN standard, with the payment agreement in the headers. </summary>
    public class RemessaDePagamentosBBSerializer : RemessaDePagamentosSerializer
    {
        protected override bool IsPadraoFebraban => true;
    }
}
