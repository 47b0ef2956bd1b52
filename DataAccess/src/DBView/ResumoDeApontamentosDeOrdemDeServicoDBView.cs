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
        /// <summary>
        /// One row per service order with time entries.
        /// </summary>
        public const string Definicao = @"
            SELECT a.IdOrdemDeServico, MIN(a.DataEHoraInicio) AS DataEHoraInicio, MAX(a.DataEHoraTermino) AS DataEHoraTermino
            FROM ApontamentoDeOrdemDeServico a
            GROUP BY a.IdOrdemDeServico";

        [Column] public int IdOrdemDeServico { get; set; }
        [Column] public System.Nullable<System.DateTime> DataEHoraInicio { get; set; }
        [Column] public System.Nullable<System.DateTime> DataEHoraTermino { get; set; }
    }
}
