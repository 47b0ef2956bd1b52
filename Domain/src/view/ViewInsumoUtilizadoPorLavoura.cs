using System.Runtime.Serialization;

namespace Domain.view
{
    /// <summary> Row of the report of inputs used per field: one input on one field, with the quantity and value applied and the quantity per area. Filled by its report reader. </summary>
    [DataContract]
    public class ViewInsumoUtilizadoPorLavoura
    {
        [DataMember] public int IdLavoura { get; set; }
        [DataMember] public string NomeDaFazenda { get; set; }
        [DataMember] public string CodigoDoTalhao { get; set; }
        [DataMember] public string NomeDoTalhao { get; set; }
        [DataMember] public string NomeDaCultura { get; set; }
        [DataMember] public decimal AreaDaLavoura { get; set; }
        [DataMember] public int IdItemDeEstoque { get; set; }
        [DataMember] public string NomeDoItemDeEstoque { get; set; }
        [DataMember] public string AbreviaturaDaUnidadeDeMedida { get; set; }
        [DataMember] public decimal Quantidade { get; set; }
        [DataMember] public decimal Valor { get; set; }
        [DataMember] public decimal QuantidadePorArea { get; set; }
    }
}
