namespace Domain.Integracao
{
    /// <summary>
    /// Result of authentication with the service.
    /// </summary>
    public class TokenDeAutenticacaoBO
    {
        /// <summary>
        /// Token de acesso
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Nome do arquivo de banco de dados
        /// </summary>
        public string NomeDoBancoDeDados { get; set; }
    }
}
