/*
 * Looks up one stock movement by id and accepts it only when its origin is the adjustment origin.
 * It copies that movement's fields into a DTO and then attaches the accounting entry that a second
 * reader finds for the movement. The entry lookup runs only after a movement is found, so an
 * unknown or non-adjustment id returns null.
 */
using System.Linq;
using Constants.Constants;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads manual stock adjustments.
    /// </summary>
    public class AjusteDeEstoqueReader : BasicReader
    {
        public AjusteDeEstoqueReader()
        {

        }

        /// <summary>
        /// A manual stock adjustment (a stock movement of origin "Ajuste") with the
        /// accounting entry posted for it; null when no adjustment has the Id.
        /// </summary>
        public AjusteDeEstoqueDTO Consulta(int idAjuste)
        {
            // FirstOrDefault yields null when no row matches both conditions, so a movement of
            // another origin with this Id counts as absent.
            var ajuste = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          where movimento.Id == idAjuste && movimento.Origem == OrigensDeMovimentosDeEstoque.Ajuste
                          select new AjusteDeEstoqueDTO
                          {
                              // When the movement has no reference date, its timestamp is reported
                              // instead.
                              Id = movimento.Id,
                              DataReferencia = movimento.DataReferencia ?? movimento.DataEHora,
                              Historico = movimento.Historico,
                              NumeroDocumento = movimento.NumeroDocumento,
                              Natureza = movimento.Natureza,
                              IdItem = movimento.IdItem,
                              IdLocal = movimento.IdLocal,
                              IdLote = movimento.IdLote,
                              IdUnidadeDeMedida = movimento.IdUnidadeDeMedida,
                              Quantidade = movimento.Quantidade,
                              Valor = movimento.Valor
                          }).FirstOrDefault();
            // The entry is looked up by the stock-movement origin and the adjustment's Id, and the
            // null check skips that query when nothing was found.
            if (ajuste != null)
                ajuste.LancamentoContabil = new LancamentoContabilReader().Consulta(OrigensDeLancamentosContabeis.MovimentoDeEstoque, ajuste.Id);
            return ajuste;
        }
    }
}
