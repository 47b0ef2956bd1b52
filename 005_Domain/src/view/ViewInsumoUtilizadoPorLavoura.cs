using System.Runtime.Serialization;

namespace Domain.view
{
    /// <summary> Row of the report of inputs used per field (talhão) in an agricultural year and harvest. Filled by its report reader. </summary>
    [DataContract]
    public class ViewInsumoUtilizadoPorLavoura
    {
    }
}
