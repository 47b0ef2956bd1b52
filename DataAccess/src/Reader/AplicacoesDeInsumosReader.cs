/*
 * Builds one flat list of input applications from two sources, then derives prices from it. First,
 * the sheet applications of the year and season are read with their descriptive names. Then
 * service order inputs are read, one row per input per order field. Their net quantity and value
 * are split by each field's share of the order area, and those rows are appended. A final pass
 * sets Preco and CustoUnitario on every item from both sources before the DTO is normalized.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The input applications on the fields of an agricultural year and season, with their field,
    /// crop, variety and stock group: those recorded on the application sheets, and the inputs
    /// drawn (less those returned) by the service orders not cancelled, shared among the order's
    /// fields by their area. The result is normalized, ready to be sent.
    /// </summary>
    public class AplicacoesDeInsumosReader : BasicReader
    {
        /// <summary>
        /// safra is compared by plain equality, with the field's Safra for sheets and with the
        /// order's Safra for service orders.
        /// </summary>
        public AplicacoesDeInsumosDTO ListaAplicacoes(int idAnoAgricola, string safra)
        {
            // The sheet and field joins are inner joins. An application without its sheet or
            // field, or whose field belongs to another year or season, is left out. The remaining
            // joins are left joins and leave names null when missing. Here the year and season are
            // checked on the field, not on the sheet.
            var itens = (from aplicacao in Db.GetTable<AplicacaoDeInsumoEntity>()
                         join ficha in Db.GetTable<FichaDeAplicacaoDeInsumosEntity>() on aplicacao.IdFicha equals ficha.Id
                         join lavoura in Db.GetTable<Lavoura>() on aplicacao.IdLavoura equals lavoura.Id
                         where lavoura.IdAnoAgricola == idAnoAgricola && lavoura.Safra == safra
                         join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                         from talhao in talhoes.DefaultIfEmpty()
                         join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                         from fazenda in fazendas.DefaultIfEmpty()
                         join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id into culturas
                         from cultura in culturas.DefaultIfEmpty()
                         join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                         from variedade in variedades.DefaultIfEmpty()
                         join item in Db.GetTable<ItemDeEstoqueEntity>() on aplicacao.IdItemDeEstoque equals item.Id into itensDeEstoque
                         from item in itensDeEstoque.DefaultIfEmpty()
                         join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id into grupos
                         from grupo in grupos.DefaultIfEmpty()
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         orderby ficha.DataDaAplicacao, aplicacao.Id
                         select new AplicacoesDeInsumosDTO.Item
                         {
                             // Sheet rows take quantity and value whole from the application, with
                             // no area split. The (int?) cast with ?? 0 turns a missing stock item
                             // into group 0. QuantidadeDeAgua is not set for these rows.
                             Origem = "Ficha de aplicação de insumos",
                             IdOrigem = ficha.Id,
                             IdLavoura = aplicacao.IdLavoura,
                             IdItemDeEstoque = aplicacao.IdItemDeEstoque,
                             Data = ficha.DataDaAplicacao,
                             AreaDeAplicacao = aplicacao.Area,
                             Dose = aplicacao.Dose,
                             Quantidade = aplicacao.QuantidadeTotal,
                             Valor = aplicacao.ValorTotal,
                             IdCultura = lavoura.IdCultura,
                             IdVariedade = lavoura.IdVariedade,
                             IdFazenda = lavoura.IdFazenda,
                             IdTalhao = lavoura.IdTalhao,
                             IdGrupoDeEstoque = (int?)item.IdGrupo ?? 0,
                             AreaDaLavoura = lavoura.Area,
                             NomeDoItemDeEstoque = item.Nome,
                             NomeDoGrupoDeEstoque = grupo.Nome,
                             NomeDaCultura = cultura.Nome,
                             NomeDaVariedade = variedade.Nome,
                             NomeDaFazenda = fazenda.Nome,
                             CodigoDoTalhao = talhao.Codigo,
                             NomeDoTalhao = talhao.Nome,
                             AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                             SituacaoDaLavoura = lavoura.Situacao ? "ATIVA" : "INATIVA"
                         }).ToList();

            // Yields one row per input per field of the order, so an order with 2 inputs on 3
            // fields gives 6 rows. Cancelled orders are excluded by the exact text "Cancelada".
            // Year and season are checked on the order here. AddRange appends these rows after
            // every sheet row, keeping this ordering.
            var ordens = (from insumo in Db.GetTable<InsumoDeOrdemDeServicoEntity>()
                          join ordem in Db.GetTable<OrdemDeServicoEntity>() on insumo.IdOrdemDeServico equals ordem.Id
                          join lavouraDaOrdem in Db.GetTable<LavouraDeOrdemDeServicoEntity>() on ordem.Id equals lavouraDaOrdem.IdOrdemDeServico
                          join lavoura in Db.GetTable<Lavoura>() on lavouraDaOrdem.IdLavoura equals lavoura.Id
                          where ordem.IdAnoAgricola == idAnoAgricola && ordem.Safra == safra && ordem.Situacao != "Cancelada"
                          join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                          from talhao in talhoes.DefaultIfEmpty()
                          join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                          from fazenda in fazendas.DefaultIfEmpty()
                          join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id into culturas
                          from cultura in culturas.DefaultIfEmpty()
                          join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                          from variedade in variedades.DefaultIfEmpty()
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on insumo.IdItemDeEstoque equals item.Id into itensDeEstoque
                          from item in itensDeEstoque.DefaultIfEmpty()
                          join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id into grupos
                          from grupo in grupos.DefaultIfEmpty()
                          join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                          from unidade in unidades.DefaultIfEmpty()
                          orderby ordem.DataExecucaoInicial, ordem.Id, insumo.Sequencia, lavouraDaOrdem.Sequencia
                          select new
                          {
                              // Quantidade and Valor are net of what was returned. They are still
                              // the input's totals for the whole order, not yet split among its
                              // fields.
                              ordem.Id,
                              ordem.DataExecucaoInicial,
                              ordem.AreaTotal,
                              ordem.QuantidadeDeAgua,
                              insumo.IdItemDeEstoque,
                              insumo.DosePorHectare,
                              Quantidade = insumo.QuantidadeRetirada - insumo.QuantidadeDevolvida,
                              Valor = insumo.ValorRetirado - insumo.ValorDevolvido,
                              lavouraDaOrdem.IdLavoura,
                              AreaDeAplicacao = lavouraDaOrdem.Area,
                              lavoura.IdCultura,
                              lavoura.IdVariedade,
                              lavoura.IdFazenda,
                              lavoura.IdTalhao,
                              AreaDaLavoura = lavoura.Area,
                              lavoura.Situacao,
                              IdGrupoDeEstoque = (int?)item.IdGrupo ?? 0,
                              NomeDoItemDeEstoque = item.Nome,
                              NomeDoGrupoDeEstoque = grupo.Nome,
                              NomeDaCultura = cultura.Nome,
                              NomeDaVariedade = variedade.Nome,
                              NomeDaFazenda = fazenda.Nome,
                              CodigoDoTalhao = talhao.Codigo,
                              NomeDoTalhao = talhao.Nome,
                              AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura
                          }).ToList();
            // Rows whose net quantity is zero, for example everything drawn and then returned, are
            // dropped before the split, even when their net value is not zero.
            itens.AddRange(ordens.Where(o => o.Quantidade != 0m).Select(o =>
            {
                // parte is this field's share of the order area, and a zero AreaTotal gives 0
                // instead of a division by zero. A field of 30 in an order of 120 gives 0.25, so a
                // net 200 units and 1000.00 become 50.0000 and 250.00.
                var parte = o.AreaTotal == 0m ? 0m : o.AreaDeAplicacao / o.AreaTotal;
                // Each field's share is rounded on its own, quantities to 4 places and values to
                // 2, so the shares may not add back exactly to the order total. The int cast drops
                // any fractional part of QuantidadeDeAgua.
                return new AplicacoesDeInsumosDTO.Item
                {
                    Origem = "Ordem de serviço",
                    IdOrigem = o.Id,
                    IdLavoura = o.IdLavoura,
                    IdItemDeEstoque = o.IdItemDeEstoque,
                    Data = o.DataExecucaoInicial,
                    AreaDeAplicacao = o.AreaDeAplicacao,
                    Dose = o.DosePorHectare,
                    Quantidade = decimal.Round(o.Quantidade * parte, 4),
                    Valor = decimal.Round(o.Valor * parte, 2),
                    IdCultura = o.IdCultura,
                    IdVariedade = o.IdVariedade,
                    IdFazenda = o.IdFazenda,
                    IdTalhao = o.IdTalhao,
                    IdGrupoDeEstoque = o.IdGrupoDeEstoque,
                    AreaDaLavoura = o.AreaDaLavoura,
                    QuantidadeDeAgua = (int)o.QuantidadeDeAgua,
                    NomeDoItemDeEstoque = o.NomeDoItemDeEstoque,
                    NomeDoGrupoDeEstoque = o.NomeDoGrupoDeEstoque,
                    NomeDaCultura = o.NomeDaCultura,
                    NomeDaVariedade = o.NomeDaVariedade,
                    NomeDaFazenda = o.NomeDaFazenda,
                    CodigoDoTalhao = o.CodigoDoTalhao,
                    NomeDoTalhao = o.NomeDoTalhao,
                    AbreviaturaDaUnidadeDeMedida = o.AbreviaturaDaUnidadeDeMedida,
                    SituacaoDaLavoura = o.Situacao ? "ATIVA" : "INATIVA"
                };
            }));

            foreach (var item in itens)
            {
                // Preco is value per unit of quantity, to 4 places: 250.00 over 50.0000 gives
                // 5.0000, and zero quantity gives 0. Sheet rows can still reach this with zero
                // quantity, since only order rows were filtered.
                item.Preco = item.Quantidade == 0m ? 0m : decimal.Round(item.Valor / item.Quantidade, 4);
                // CustoUnitario is value per unit of applied area, to 2 places: 250.00 over an
                // area of 30 gives 8.33, and zero area gives 0.
                item.CustoUnitario = item.AreaDeAplicacao == 0m ? 0m : decimal.Round(item.Valor / item.AreaDeAplicacao, 2);
            }

            var aplicacoes = new AplicacoesDeInsumosDTO { Itens = itens };
            // Normaliza runs only after Preco and CustoUnitario are set on every item.
            aplicacoes.Normaliza();
            return aplicacoes;
        }
    }
}
