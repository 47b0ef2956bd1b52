
namespace Domain.interfaces
{
    /// <summary>
    /// Marks what can be saved as a stock movement (movements, stock implantations, advances);
    /// the saver tells them apart by their runtime type.
    /// </summary>
    public interface IMovimentoDeEstoque
    {
    }
}
