using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the EquipamentoDeOrdemDeServicoDBView view: an equipment used by a
    /// service order, with its description.
    /// </summary>
    [Table(Name = "EquipamentoDeOrdemDeServicoDBView")]
    public class EquipamentoDeOrdemDeServicoDBView
    {
        [Column] public int IdOrdemDeServico { get; set; }
        [Column] public int IdEquipamento { get; set; }
        [Column] public string Descricao { get; set; }
    }
}
