/*
 * Lists active stock items by name with the quantity held at one storage location. The quantity is
 * a correlated subquery per item that adds the entries and subtracts the exits of the movements
 * for that item and place.
 */
using System.Linq;
using Constants.Constants;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the active stock items with their balance at one storage location: the entries less
    /// the exits moved there.
    /// </summary>
    public class InsumosDoEstoqueReader : BasicReader
    {
        /// <summary>
        /// Items whose balance is zero come only with IsConsiderarItensSemSaldo.
        /// </summary>
        public InsumosDoEstoqueDTO Consulta(FiltroDeInsumosDoEstoqueDTO filtro)
        {
            var idLocal = filtro.IdLocalDeArmazenagem;
            // The cast to decimal? makes the sum null for an item with no movements at the place,
            // and ?? 0m turns that into a zero balance. A negative balance is non-zero, so it is
            // always kept.
            var itens = from item in Db.GetTable<ItemDeEstoqueEntity>()
                        join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                        from unidade in unidades.DefaultIfEmpty()
                        where item.Ativo
                        let saldo = Db.GetTable<MovimentoDeEstoque>()
                            .Where(m => m.IdItem == item.Id && m.IdLocal == idLocal)
                            .Sum(m => (decimal?)(m.Natureza == NaturezaDeMovimentoDeEstoque.Entrada ? m.Quantidade : -m.Quantidade)) ?? 0m
                        where filtro.IsConsiderarItensSemSaldo || saldo != 0m
                        orderby item.Nome
                        select new InsumosDoEstoqueDTO.Item
                        {
                            IdItemDeEstoque = item.Id,
                            NomeDoItem = item.Nome,
                            AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                            QuantidadeEmEstoque = saldo
                        };
            // The location Id is returned alongside the items so the quantities stay tied to their
            // place.
            return new InsumosDoEstoqueDTO { IdLocalDeArmazenagem = idLocal, Itens = itens.ToList() };
        }
    }
}
