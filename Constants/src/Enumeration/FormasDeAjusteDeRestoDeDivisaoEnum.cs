/*
 * Two choices with implicit values 0 and 1; AjustarPrimeiraParcela is the default.
 */
namespace Constants.Enumeration
{
    public enum FormasDeAjusteDeRestoDeDivisaoEnum
    {
        AjustarPrimeiraParcela,
        AjustarUltimaParcela
    }
}
