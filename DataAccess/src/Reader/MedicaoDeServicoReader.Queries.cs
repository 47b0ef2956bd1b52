/*
 * Defines the base query for service measurements, joining each measurement to its purchase order
 * item, the order, the order's supplier and the item's unit. It also computes, per measurement,
 * the quantity already recorded by the other measurements of the same order item, and the
 * measurement's total value. The property is a deferred IQueryable that callers narrow before
 * running it.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class MedicaoDeServicoReader
    {
        /// <summary>
        /// Service measurements with their purchase order, supplier, contracted item and the
        /// quantity already measured by the other measurements of the same item.
        /// </summary>
        IQueryable<MedicaoDeServicoDTO> QueryMedicao
        {
            // A new query is built on every access, and nothing is cached between calls.
            get
            {
                // The same table is used both as the main source and in the correlated subquery
                // for the other measurements.
                var medicoes = Db.GetTable<MedicaoDeServicoEntity>();
                // Item and order are inner joins, so a measurement without them is excluded. The
                // supplier and the unit are left joins, so NomeDoFornecedor or
                // AbreviaturaDaUnidadeDeMedida may be null.
                return from medicao in medicoes
                       join item in Db.GetTable<ItemDeOrdemDeCompraEntity>() on medicao.IdItemDeOrdemDeCompra equals item.Id
                       join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                       join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id into fornecedores
                       from fornecedor in fornecedores.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       select new MedicaoDeServicoDTO
                       {
                           // Consider an item measured three times, with 10, 5 and 3. For the
                           // measurement of 5, QuantidadeDemaisMedicoes is 10 + 3 = 13. Casting to
                           // decimal? makes the sum null when there are no other measurements, and
                           // ?? turns that into 0. ValorTotal is this measurement's quantity times
                           // the unit price, so 5 at 2.50 gives 12.50.
                           Id = medicao.Id,
                           TimeStamp = medicao.TimeStamp,
                           IdOrdemDeCompra = ordem.Id,
                           IdItemDeOrdemDeCompra = medicao.IdItemDeOrdemDeCompra,
                           DataDeElaboracaoDaOrdemDeCompra = ordem.DataDeElaboracao,
                           DataDeRealizacao = medicao.DataDeRealizacao,
                           NumeroDoPedido = ordem.NumeroDoPedido,
                           NomeDoFornecedor = fornecedor.Nome,
                           DiscriminacaoDoServico = item.Discriminacao,
                           AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                           PrecoUnitario = item.PrecoUnitario,
                           QuantidadeContratada = item.Quantidade,
                           QuantidadeMedida = medicao.QuantidadeMedida,
                           QuantidadeDemaisMedicoes = medicoes.Where(outra => outra.IdItemDeOrdemDeCompra == medicao.IdItemDeOrdemDeCompra && outra.Id != medicao.Id).Sum(outra => (decimal?)outra.QuantidadeMedida) ?? 0,
                           ValorTotal = medicao.QuantidadeMedida * item.PrecoUnitario,
                           Aprovacao = medicao.Aprovacao,
                           Justificativa = medicao.Justificativa
                       };
            }
        }
    }
}
