/*
 * Lists the processing runs in a period as BeneficiamentosDTO items, one per run. Each item joins
 * the raw material item, its unit of measure, the storage place and the lot to get display names.
 * The whole list is read in a single query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the processing runs of a period, one line per run with its raw material.
    /// </summary>
    public class BeneficiamentosReader : BasicReader
    {
        /// <summary>
        /// The runs dated up to the end of the period's last day (from its first day when the
        /// period asks for it), newest first.
        /// </summary>
        public BeneficiamentosDTO ListaBeneficiamentos(BasicPeriodoDTO periodo)
        {
            // When this is false there is no lower bound, and every run before the limit is
            // listed.
            var considerarInicio = periodo.ConsiderarDataInicial;
            // .Date drops the time of day, so a start at 10:00 still includes runs from earlier
            // that day.
            var inicio = periodo.DataInicial.Date;
            // The limit is exclusive, set to midnight after the last day. A period ending on day D
            // at 15:00 gives D+1 at 00:00, so every run dated on D, at any hour, is included.
            var limite = periodo.DataFinal.Date.AddDays(1);

            // The raw material item is an inner join, so a run whose item row is missing is left
            // out. The unit, place and lot are left joins, and each gives a null name when
            // missing. Runs on the same date are ordered by the higher Id first.
            var itens = from beneficiamento in Db.GetTable<BeneficiamentoEntity>()
                        join item in Db.GetTable<ItemDeEstoqueEntity>() on beneficiamento.IdMateriaPrima equals item.Id
                        join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                        from unidade in unidades.DefaultIfEmpty()
                        join local in Db.GetTable<LocalDeArmazenagemEntity>() on beneficiamento.IdLocalDeArmazenagemDaMateriaPrima equals local.Id into locais
                        from local in locais.DefaultIfEmpty()
                        join lote in Db.GetTable<LoteDeEstoqueEntity>() on beneficiamento.IdLoteDeMateriaPrima equals lote.Id into lotes
                        from lote in lotes.DefaultIfEmpty()
                        where (!considerarInicio || beneficiamento.Data >= inicio) && beneficiamento.Data < limite
                        orderby beneficiamento.Data descending, beneficiamento.Id descending
                        select new BeneficiamentosDTO.Item
                        {
                            Id = beneficiamento.Id,
                            Data = beneficiamento.Data,
                            IdLocalDeArmazenagem = beneficiamento.IdLocalDeArmazenagemDaMateriaPrima,
                            IdItemDeEstoque = beneficiamento.IdMateriaPrima,
                            NomeDoItemDeEstoque = item.Nome,
                            AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                            NomeDoLocalDeArmazenagem = local.Nome,
                            NumeroDoLote = lote.Numero,
                            Quantidade = beneficiamento.QuantidadeDeMateriaPrima
                        };

            // ToList runs the query, so the DTO holds a materialised list.
            return new BeneficiamentosDTO { Itens = itens.ToList() };
        }
    }
}
