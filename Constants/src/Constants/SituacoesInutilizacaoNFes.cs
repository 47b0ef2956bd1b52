namespace Constants.Constants
{
    /// <summary>
    /// Constantes/Valores de situacoes possíveis de inutilizacoes de NFes
    /// </summary>
    public class SituacoesInutilizacaoNFes
    {
        /// <summary>
        /// O pedido foi enviado ao SEFAZ, aguardando resposta
        /// </summary>
        public const string Enviada = "Enviada";
        /// <summary>
        /// O pedido foi enviado ao SEFAZ, e o mesmo homologou a inutilização
        /// </summary>
        public const string Homologada = "Homologada";

        /// <summary>
        /// O pedido foi enviado ao SEFAZ, porém rejeitado.
        /// </summary>
        public const string Rejeitada = "Rejeitada";
    }
}
