/*
 * Loads one out-of-deadline posting authorization by its id. It copies the user, the reason, and
 * the reference and validity dates as two start/end periods into a DTO.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Holds no state of its own; each call runs one query.
    /// </summary>
    public class AutorizacaoDeLancamentoForaDoPrazReader : BasicReader
    {
        /// <summary>
        /// Null when there is no such authorization.
        /// </summary>
        public AutorizacaoDeLancamentoForaDoPrazoDTO ConsultaAutorizacao(int idAutorizacao)
        {
            // Only the authorization row is read; no user names are fetched here.
            var a = Db.GetTable<AutorizacaoDeLancamentoForaDoPrazoEntity>().FirstOrDefault(e => e.Id == idAutorizacao);
            if (a == null) return null;
            // Creation, cancellation and Uid fields are not copied, so the DTO does not show
            // whether the authorization was cancelled.
            return new AutorizacaoDeLancamentoForaDoPrazoDTO
            {
                IdUsuario = a.IdUsuario,
                Motivo = a.Motivo,
                PeriodoDeReferencia = new BasicPeriodoDTO { DataInicial = a.DataDeReferenciaInicial, DataFinal = a.DataDeReferenciaFinal },
                PeriodoDeVigencia = new BasicPeriodoDTO { DataInicial = a.DataDeVigenciaInicial, DataFinal = a.DataDeVigenciaFinal }
            };
        }
    }
}
