/*
 * Builds the price list for a season's agricultural budget with one method. It first resolves the
 * budget version for the year and season. It then runs one query over the active stock items of
 * the account's groups, which brings each item's unit and its summed input price. Last, it wraps
 * those items with the version id and the account name.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The prices for the agricultural budget of a year and season: the active stock items whose
    /// group posts to the accounting account, each with its price for the year and season (0
    /// when it has none).
    /// </summary>
    public class PrecosParaOrcamentoReader : BasicReader
    {
        public PrecosParaOrcamentoDTO ConsultaPrecos(int idContaContabil, int idAnoAgricola, string safra)
        {
            // When safra is not a number, TryParse leaves numeroDaSafra at 0, so both the version
            // lookup and the price subquery then compare against season 0.
            int.TryParse(safra, out var numeroDaSafra);
            // The cast to int? makes FirstOrDefault give null instead of 0 when no version
            // matches, and the DTO turns that null into 0. If several versions match, there is no
            // ordering, so any one of them may come back.
            var idVersao = Db.GetTable<VersaoDeOrcamentoAgricolaEntity>()
                .Where(v => v.IdAnoAgricola == idAnoAgricola && v.Safra == numeroDaSafra)
                .Select(v => (int?)v.Id).FirstOrDefault();

            // Items join their group with an inner join, so items with no matching group drop out.
            // The unit is a left join, so items with no unit still appear, with Unidade null.
            var itens = from item in Db.GetTable<ItemDeEstoqueEntity>()
                        join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id
                        join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                        from unidade in unidades.DefaultIfEmpty()
                        where grupo.IdContaContabil == idContaContabil && item.Ativo
                        orderby grupo.Nome, item.Nome
                        select new PrecosParaOrcamentoDTO.ItemDTO
                        {
                            // Preco is a correlated subquery that adds every price row of the item
                            // for the year and season, so rows of 10 and 5 give 15. The nullable
                            // cast makes an empty set sum to null, which then becomes 0m.
                            IdGrupo = grupo.Id,
                            IdItem = item.Id,
                            Descricao = item.Nome,
                            Unidade = unidade.Abreviatura,
                            Preco = Db.GetTable<PrecoDeInsumoEntity>()
                                .Where(p => p.IdItemDeEstoque == item.Id && p.IdAnoAgricola == idAnoAgricola && p.Safra == numeroDaSafra)
                                .Sum(p => (decimal?)p.PrecoUnitario) ?? 0m
                        };

            // NomeDaContaContabil is null when no account has that id; Itens is an empty list when
            // no item qualifies.
            return new PrecosParaOrcamentoDTO
            {
                IdVersaoDeOrcamento = idVersao ?? 0,
                IdContaContabil = idContaContabil,
                NomeDaContaContabil = Db.GetTable<ContaContabilEntity>().Where(c => c.Id == idContaContabil).Select(c => c.Nome).FirstOrDefault(),
                Itens = itens.ToList()
            };
        }
    }
}
