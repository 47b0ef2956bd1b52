namespace Constants.enums
{
    /// <summary>
    /// The functionalities that a profile's permissions are granted for, by the id of their row.
    /// </summary>
    public enum Funcionalidades
    {
        CONSULTA_LANCAMENTOS_DE_MESES_FECHADOS
    }
}
