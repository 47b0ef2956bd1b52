/*
 * Holds filter options as three on/off flags, each paired with its criterion: a period, supplier
 * ids and type codes. Clona creates an empty instance and fills it through Copia, so both use the
 * same copy rules.
 */
namespace DataTransfer.DTO
{
    using System.Collections.Generic;
    using System.Linq;

    public class FiltroDeAnalisesDeMilhoDTO
    {
        public bool IsFiltrarPeriodo { get; set; }

        public bool IsFiltrarFornecedores { get; set; }

        public bool IsFiltrarTipos { get; set; }

        public BasicPeriodoDTO Periodo { get; set; }

        public List<int> IdsFornecedores { get; set; }

        public List<int> Tipos { get; set; }

        public static void Copia(FiltroDeAnalisesDeMilhoDTO origem, FiltroDeAnalisesDeMilhoDTO destino)
        {
            destino.IsFiltrarPeriodo = origem.IsFiltrarPeriodo;
            destino.IsFiltrarFornecedores = origem.IsFiltrarFornecedores;
            destino.IsFiltrarTipos = origem.IsFiltrarTipos;
            // ToList gives the destination its own list, so later edits on one side leave the
            // other alone; a null list stays null.
            destino.IdsFornecedores = origem.IdsFornecedores?.ToList();
            destino.Tipos = origem.Tipos?.ToList();
            // Periodo is not null-checked, so origem.Periodo must be set before copying.
            destino.Periodo = origem.Periodo.Clone();
        }

        public FiltroDeAnalisesDeMilhoDTO Clona()
        {
            var clone = new FiltroDeAnalisesDeMilhoDTO();
            FiltroDeAnalisesDeMilhoDTO.Copia(this, clone);
            return clone;
        }
    }
}
