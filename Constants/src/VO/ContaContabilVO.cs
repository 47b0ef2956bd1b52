namespace Constants.VO
{
    /// <summary>
    /// An accounting account as listed beside reports: its id, short code, classification and name.
    /// </summary>
    public class ContaContabilVO
    {
        public int Id { get; set; }
        public int CodigoReduzido { get; set; }
        public string Classificacao { get; set; }
        public string Nome { get; set; }

        public ContaContabilVO() { }

        public ContaContabilVO(int id, int codigoReduzido, string classificacao, string nome)
        {
            Id = id;
            CodigoReduzido = codigoReduzido;
            Classificacao = classificacao;
            Nome = nome;
        }
    }
}
