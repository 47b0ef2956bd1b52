using System.Runtime.Serialization;

namespace Domain.view
{
    /// <summary> Row of the report of discounts applied per grain load. Filled by its report reader. </summary>
    [DataContract]
    public class ViewDescontoPorCarga
    {
    }
}
