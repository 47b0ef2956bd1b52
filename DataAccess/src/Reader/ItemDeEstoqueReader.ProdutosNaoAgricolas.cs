namespace DataAccess.Reader
{
    using Constants.VO;
    using DataTransfer.DTO;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ItemDeEstoqueReader
    {
        /// <summary>
        /// The active items of the Produto type, leaving out agricultural products, by name; no
        /// child collections are loaded.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaProdutosNaoAgricolas()
        {
            return QueryItens.Where(item => item.Ativo && item.IdTipo == TipoDeEstoqueVO.Produto.Id).OrderBy(item => item.Nome).ToList();
        }
    }
}
