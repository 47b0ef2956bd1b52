namespace Constants.Constants
{
    public class TipoDeContratoDeVendaDeGraos
    {
        /// <summary>
        /// A contract's Tipo holds one of these strings.
        /// </summary>
        public const string PrecoFixo = "PRECO FIXO";
        public const string PrecoAFixar = "PRECO A FIXAR";
    }
}
