using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ResumoDeApontamentosDeOrdemDeServicoDBView view: the first start and
    /// the last end of the time entries of a service order.
    /// </summary>
    [Table(Name = "ResumoDeApontamentosDeOrdemDeServicoDBView")]
    public class ResumoDeApontamentosDeOrdemDeServicoDBView
    {
        [Column] public int IdOrdemDeServico { get; set; }
        [Column] public System.Nullable<System.DateTime> DataEHoraInicio { get; set; }
        [Column] public System.Nullable<System.DateTime> DataEHoraTermino { get; set; }
    }
}
