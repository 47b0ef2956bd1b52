namespace Constants.Constants
{
    /// <summary>
    /// Classes que podem ser definidas para um equivalente de fornecedor
    /// </summary>
    public class ClassesDeEquivalenciaFornecedor
    {
        /// <summary>
        /// Names of the classes an equivalence may target. They must match exactly, including case.
        /// </summary>
        public const string UnidadeDeMedida = "UnidadeDeMedida";
        public const string ItemDeEstoque = "ItemDeEstoque";
    }
}
