/*
 * Both public methods build a query over formulas and pass it to the private Consulta. Consulta
 * takes the first formula after joining its product and user, then loads that formula's
 * ingredients in a second query. The ingredients are costed in memory: quantity times the
 * ingredient item's estimated unit cost, with a missing cost counted as zero.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one feed formula with its ingredients; each ingredient is costed at its item's
    /// estimated unit cost.
    /// </summary>
    public class FormulaDeRacaoReader : BasicReader
    {
        /// <summary>
        /// Looks up one formula by id, whatever its activation state. Returns null when the id is
        /// not found.
        /// </summary>
        public FormulaDeRacaoDTO ConsultaFormula(int idFormula)
        {
            return Consulta(Db.GetTable<FormulaDeRacaoEntity>().Where(f => f.Id == idFormula));
        }

        /// <summary>
        /// The product's formula in force: activated and not inactivated, the highest version when
        /// more than one is; null when there is none.
        /// </summary>
        public FormulaDeRacaoDTO ConsultaFormulaVigente(int idProduto)
        {
            // The descending version order is what lets Consulta's FirstOrDefault pick the highest
            // version. Formulas not yet activated, or already inactivated, are excluded.
            return Consulta(Db.GetTable<FormulaDeRacaoEntity>()
                .Where(f => f.IdProduto == idProduto && f.DataDaAtivacao != null && f.DataDaInativacao == null)
                .OrderByDescending(f => f.Versao));
        }

        private FormulaDeRacaoDTO Consulta(IQueryable<FormulaDeRacaoEntity> formulas)
        {
            // The product join is an inner join, so a formula whose product is missing gives null.
            // A missing user only leaves NomeDoUsuario empty.
            var formula = (from f in formulas
                           join produto in Db.GetTable<ItemDeEstoqueEntity>() on f.IdProduto equals produto.Id
                           join usuario in Db.GetTable<UsuarioEntity>() on f.IdUsuario equals usuario.Id into usuarios
                           from usuario in usuarios.DefaultIfEmpty()
                           select new FormulaDeRacaoDTO
                           {
                               Id = f.Id,
                               TimeStamp = f.TimeStamp,
                               IdProduto = f.IdProduto,
                               Versao = f.Versao,
                               DataDaAtivacao = f.DataDaAtivacao,
                               DataDaInativacao = f.DataDaInativacao,
                               DataDaImplantacao = f.DataDaImplantacao,
                               PercentagemMilhoSeco = f.PercentagemMilhoSeco,
                               PercentagemMilhoUmido = f.PercentagemMilhoUmido,
                               NomeDoProduto = produto.Nome,
                               IdUsuario = f.IdUsuario,
                               NomeDoUsuario = usuario.Nome
                           }).FirstOrDefault();
            if (formula == null)
                return null;

            // Ingredients are sorted by product name. An item without an estimated unit cost is
            // read as 0.
            var itens = from item in Db.GetTable<ItemDeFormulaDeRacaoEntity>()
                        join produto in Db.GetTable<ItemDeEstoqueEntity>() on item.IdProduto equals produto.Id
                        where item.IdFormulaDeRacao == formula.Id
                        orderby produto.Nome
                        select new { item, produto.Nome, Custo = produto.CustoUnitarioEstimado ?? 0m };
            // ToList runs the query before the Select, so the cost product is computed in memory.
            // For example, quantity 2.5 at cost 4.00 gives 10.00, and an item with no cost gives
            // 0.
            formula.Itens = itens.ToList().Select(i => new FormulaDeRacaoDTO.Item
            {
                Id = i.item.Id,
                IdFormulaDeRacao = i.item.IdFormulaDeRacao,
                IdProduto = i.item.IdProduto,
                NomeDoProduto = i.Nome,
                Quantidade = i.item.Quantidade,
                Tolerancia = i.item.Tolerancia,
                CustoUnitario = i.Custo,
                CustoDoIngrediente = i.item.Quantidade * i.Custo
            }).ToList();
            return formula;
        }
    }
}
