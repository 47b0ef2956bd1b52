using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the production runs of a period with their product.
    /// </summary>
    public class FabricacoesReader : BasicReader
    {
        /// <summary>
        /// The runs dated up to the end of the period's last day (from its first day when the
        /// period asks for it), newest first, without their raw materials.
        /// </summary>
        public List<FabricacaoDTO> ListaFabricacoes(BasicPeriodoDTO periodo)
        {
            var considerarInicio = periodo.ConsiderarDataInicial;
            var inicio = periodo.DataInicial.Date;
            var limite = periodo.DataFinal.Date.AddDays(1);

            var fabricacoes = Db.GetTable<FabricacaoEntity>().Where(f => (!considerarInicio || f.Data >= inicio) && f.Data < limite);
            return new FabricacaoReader().Lista(fabricacoes, false);
        }
    }
}
