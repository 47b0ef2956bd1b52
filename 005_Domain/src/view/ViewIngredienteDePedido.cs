using System.Runtime.Serialization;

namespace Domain.view
{
    /// <summary> Row of the demand for feed ingredients of the orders in a period. Filled by its report reader. </summary>
    [DataContract]
    public class ViewIngredienteDePedido
    {
    }
}
