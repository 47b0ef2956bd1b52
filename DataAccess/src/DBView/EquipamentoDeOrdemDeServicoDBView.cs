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
        /// <summary>
        /// The machines of each service order, named by their fixed asset's description.
        /// </summary>
        public const string Definicao = @"
            SELECT m.IdOrdemDeServico, m.IdItemDeImobilizado AS IdEquipamento, i.Descricao
            FROM MaquinaDeOrdemDeServico m
            JOIN ItemDeImobilizado i ON i.Id = m.IdItemDeImobilizado";

        [Column] public int IdOrdemDeServico { get; set; }
        [Column] public int IdEquipamento { get; set; }
        [Column] public string Descricao { get; set; }
    }
}
