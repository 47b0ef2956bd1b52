using System.Runtime.Serialization;

namespace Domain.view
{
    /// <summary> Row of the grain movement report of an agricultural year and harvest. Filled by its report reader. </summary>
    [DataContract]
    public class ViewMovimentacaoDeGraos
    {
    }
}
