namespace Domain.Financeiro
{
    /// <summary> Bradesco remittance: FEBRABAN standard; its bank slips go without the J-52 record. </summary>
    public class RemessaDePagamentosBradescoSerializer : RemessaDePagamentosSerializer
    {
        protected override bool IsPadraoFebraban => true;
        protected override bool IsComSegmentoJ52 => false;
    }
}
