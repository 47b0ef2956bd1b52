namespace Constants.Constants
{
    /// <summary>
    /// Constantes/valores possíveis do nivel de validacao da inscricao estadual do produtor nas Compras
    /// </summary>
    public class NiveisDeValidacaoInscricaoEstadualCompras
    {
        /// <summary>
        /// A inscrição nao vai ser validada
        /// </summary>
        public const int NaoValidar = 0;

        /// <summary>
        /// Avisa caso a inscrição esteja inválida
        /// </summary>
        public const int Avisar = 1;

        /// <summary>
        /// Exige que a inscrição seja válida
        /// </summary>
        public const int Exigir = 2;

    }
}
