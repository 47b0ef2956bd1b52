namespace Infra.Email
{
    /// <summary>
    /// A text file to attach to a message: its content, file name and MIME type.
    /// </summary>
    public class PrototipoDeAnexo
    {
        public string Conteudo { get; set; }
        public string Nome { get; set; }
        public string Tipo { get; set; }
    }
}
