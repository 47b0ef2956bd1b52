namespace DataTransfer.DTO
{
    /// <summary>
    /// Marks the rules that say how purchases are posted to accounting.
    /// </summary>
    public interface IRegraDeContabilizacaoDeComprasJMKDTO
    {
    }
}
