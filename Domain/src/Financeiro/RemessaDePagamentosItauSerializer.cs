namespace Domain.Financeiro
{
    /// <summary> Itaú SISPAG remittance: the base layout. </summary>
    public class RemessaDePagamentosItauSerializer : RemessaDePagamentosSerializer { }
}
