namespace Constants.VO
{
    /// <summary>
    /// ICMS tax situation codes (CST) of goods, kept as two-character strings.
    /// </summary>
    public class CstIcmsVO
    {
        public static CstIcmsVO SubstituicaoTributaria10 = new CstIcmsVO("10", "10 - Tributada e com cobrança do ICMS por substituição tributária");

        public string Codigo { get; }
        public string Nome { get; }

        public CstIcmsVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
