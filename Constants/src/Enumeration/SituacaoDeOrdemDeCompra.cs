namespace Constants.Enumeration
{
    /// <summary>
    /// Purchase order states with fixed numbers. The gap before 4 is intentional, so don't renumber
    /// them. DescriptionEnum supplies the display text.
    /// </summary>
    public enum SituacaoDeOrdemDeCompra
    {
        [DescriptionEnum("Aguardando aprovação")]
        AGUARDANDO_APROVACAO = 0,
        [DescriptionEnum("Aprovada")]
        APROVADA = 1,
        [DescriptionEnum("Cancelada")]
        CANCELADA = 4,
        // The same states under the names the purchase orders read them by.
        [DescriptionEnum("Aguardando aprovação")]
        AguardandoAprovacao = AGUARDANDO_APROVACAO,
        [DescriptionEnum("Aprovada")]
        Aprovada = APROVADA,
        [DescriptionEnum("Cancelada")]
        Cancelada = CANCELADA
    }
}
