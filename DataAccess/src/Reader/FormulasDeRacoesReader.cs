/*
 * Lists the feed formulas in one query, with product and user names, sorted by product name and
 * then by highest version first.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the feed formulas; a formula is active until it gets an inactivation date.
    /// </summary>
    public class FormulasDeRacoesReader : BasicReader
    {
        public FormulasDeRacoesDTO ListaFormulas(bool isIncluirAtivas, bool isIncluirInativas)
        {
            // The two flags combine with OR. Both true lists every formula, both false lists none,
            // and one true lists only that state. The product inner join drops formulas with no
            // matching product. A missing user leaves the user name empty.
            var formulas = from f in Db.GetTable<FormulaDeRacaoEntity>()
                           join produto in Db.GetTable<ItemDeEstoqueEntity>() on f.IdProduto equals produto.Id
                           join usuario in Db.GetTable<UsuarioEntity>() on f.IdUsuario equals usuario.Id into usuarios
                           from usuario in usuarios.DefaultIfEmpty()
                           where (isIncluirAtivas && f.DataDaInativacao == null) || (isIncluirInativas && f.DataDaInativacao != null)
                           orderby produto.Nome, f.Versao descending
                           select new FormulasDeRacoesDTO.FormulaDTO
                           {
                               Id = f.Id,
                               IdProduto = f.IdProduto,
                               Versao = f.Versao,
                               DataDaAtivacao = f.DataDaAtivacao,
                               DataDaInativacao = f.DataDaInativacao,
                               NomeDoProduto = produto.Nome,
                               NomeDoUsuario = usuario.Nome
                           };
            return new FormulasDeRacoesDTO { Formulas = formulas.ToList() };
        }
    }
}
