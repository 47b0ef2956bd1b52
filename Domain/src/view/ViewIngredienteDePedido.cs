using System.Runtime.Serialization;

namespace Domain.view
{
    /// <summary> Row of the demand for feed ingredients of the orders in a period: one ingredient of one order item, in the quantity the feed's formula takes for the item's adjusted quantity. Filled by its report reader. </summary>
    [DataContract]
    public class ViewIngredienteDePedido
    {
        [DataMember] public int IdPedido { get; set; }
        [DataMember] public System.DateTime DataDeEmissao { get; set; }
        [DataMember] public string NomeDaGranja { get; set; }
        [DataMember] public int IdRacao { get; set; }
        [DataMember] public string NomeDaRacao { get; set; }
        [DataMember] public int IdIngrediente { get; set; }
        [DataMember] public string NomeDoIngrediente { get; set; }
        [DataMember] public decimal Quantidade { get; set; }
    }
}
