/*
 * Lists the active veterinary-medicine stock items by name with the abbreviation of their unit of
 * measure. A left join keeps an item whose unit is missing, with a null abbreviation.
 */
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The active stock items of type veterinary medicine, which a weighing/vaccination can give.
    /// </summary>
    public class InsumoPesagemVacinacaoReader : BasicReader
    {
        public List<InsumoPesagemVacinacaoDTO> ListaInsumos()
        {
            // The type Id is read once and used as a plain value in the query.
            var idTipo = TipoDeEstoqueVO.MedicamentoVeterinario.Id;
            // Only active items of this one type are kept; items of other types never appear,
            // whatever their name.
            var insumos = from item in Db.GetTable<ItemDeEstoqueEntity>()
                          where item.Ativo && item.IdTipo == idTipo
                          join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                          from unidade in unidades.DefaultIfEmpty()
                          orderby item.Nome
                          select new InsumoPesagemVacinacaoDTO
                          {
                              IdItemDeEstoque = item.Id,
                              NomeDoItemDeEstoque = item.Nome,
                              AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura
                          };
            // The query runs here, and no matching item gives an empty list.
            return insumos.ToList();
        }
    }
}
