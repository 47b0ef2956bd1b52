namespace Constants.Constants
{
    /// <summary>
    /// Upper-case texts that mark the side of an entry. They are compared exactly.
    /// </summary>
    public class DebitoCredito
    {
        /// <summary>
        /// retorna DEBITO
        /// </summary>
        public const string Debito = "DEBITO";
        /// <summary>
        /// retorna CREDITO
        /// </summary>
        public const string Credito = "CREDITO";
    }
}
