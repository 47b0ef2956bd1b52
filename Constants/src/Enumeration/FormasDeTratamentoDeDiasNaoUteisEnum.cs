/*
 * Implicit values are Antecipar 0, Postecipar 1 and Manter 2, so Antecipar is the default.
 */
namespace Constants.Enumeration
{
    public enum FormasDeTratamentoDeDiasNaoUteisEnum
    {
        Antecipar,
        Postecipar,
        Manter
    }
}
