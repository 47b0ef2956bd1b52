/*
 * AVista is 0 and the default, and Quinzenal is 3; reordering the members renumbers them.
 */
namespace Constants.Enumeration
{
    public enum FrequenciasDeVencimentosEnum
    {
        AVista,
        Mensal,
        MensalDiasCorridos,
        Quinzenal
    }
}
