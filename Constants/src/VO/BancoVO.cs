namespace Constants.VO
{
    /// <summary>
    /// A bank that payment files (CNAB) are made for, with the layout versions of its file and batch
    /// headers.
    /// </summary>
    public class BancoVO
    {
        public string Codigo { get; }
        public int VersaoDoLayoutDoArquivoDePagamentos { get; }
        public int VersaoDoLayoutDoLoteDePagamentos { get; }
        public int Ordem { get; }

        public BancoVO(string codigo, int versaoDoLayoutDoArquivoDePagamentos, int versaoDoLayoutDoLoteDePagamentos, int ordem)
        {
            Codigo = codigo;
            VersaoDoLayoutDoArquivoDePagamentos = versaoDoLayoutDoArquivoDePagamentos;
            VersaoDoLayoutDoLoteDePagamentos = versaoDoLayoutDoLoteDePagamentos;
            Ordem = ordem;
        }
    }
}
