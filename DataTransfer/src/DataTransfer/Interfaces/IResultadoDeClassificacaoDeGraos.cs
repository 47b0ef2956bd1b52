namespace DataTransfer.Interfaces
{
    /// <summary>
    /// Marks the objects that hold the result of grading a grain load.
    /// </summary>
    public interface IResultadoDeClassificacaoDeGraos
    {
    }
}
