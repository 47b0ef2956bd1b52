/*
 * Builds the report of purchased produce gradings. Consulta starts from supplier-invoice items
 * that have both a stock item and a grading, joined with their invoice and grading. It narrows
 * that set by the filter's entry period, stock items and suppliers, then runs it with the names of
 * the item, unit, supplier and grading table. Finally it loads the variables of the grading tables
 * that appear and returns both lists in one DTO after calling its Normaliza.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The grading of produce bought: the supplier-invoice items that carry a product
    /// classification, with the grading table's variables, filtered by entry date, stock item
    /// and supplier when the filter asks for it.
    /// </summary>
    public class ClassificacoesDeProdutosAdquiridosReader : BasicReader
    {
        public ClassificacoesDeProdutosAdquiridosDTO Consulta(FiltroDeClassificacoesDeProdutosAdquiridosDTO filtro)
        {
            // filtro must not be null, because its flags are read directly. The invoice and
            // grading joins are inner joins, so an item whose invoice or grading row is absent is
            // left out.
            var query = from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                        where item.IdClassificaoDeProduto != null && item.IdItem != null
                        join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on item.IdNota equals nota.Id
                        join classificacao in Db.GetTable<ClassificacaoDeProdutoEntity>() on item.IdClassificaoDeProduto equals classificacao.Id
                        select new { item, nota, classificacao };

            // The date filter applies only when its flag is set and a period is given. The day
            // after the final date is used as an exclusive bound, so the whole final day is
            // included.
            if (filtro.IsFiltrarDataDeEntrada && filtro.PeriodoDeEntrada != null)
            {
                var inicio = filtro.PeriodoDeEntrada.DataInicial.Date;
                var fim = filtro.PeriodoDeEntrada.DataFinal.Date.AddDays(1);
                query = query.Where(q => q.nota.DataDeEntrada >= inicio && q.nota.DataDeEntrada < fim);
            }
            if (filtro.IsFiltrarItensDeEstoque)
            {
                // With the flag set, a null id list counts as empty and no item passes; the
                // supplier filter below works the same way.
                var ids = (filtro.IdsItensDeEstoque ?? new List<int>()).ToList();
                query = query.Where(q => ids.Contains(q.item.IdItem.Value));
            }
            if (filtro.IsFiltrarFornecedores)
            {
                var ids = (filtro.IdsFornecedores ?? new List<int>()).ToList();
                query = query.Where(q => ids.Contains(q.nota.IdFornecedor));
            }

            // Item, unit, supplier and table are left joins, so their names are null when absent.
            // ToList runs the query, and the DTO mapping happens in memory afterwards.
            // IdItem.Value cannot fail, because the first query kept only items that have an
            // IdItem. A missing unit becomes 0, and number 123 with series 1 reads as NF 123/1.
            // The int casts drop fractions, so 1250.7 becomes 1250.
            var itens = (from q in query
                         join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on q.item.IdItem equals itemDeEstoque.Id into itensDeEstoque
                         from itemDeEstoque in itensDeEstoque.DefaultIfEmpty()
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on q.item.IdUnidade equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on q.nota.IdFornecedor equals fornecedor.Id into fornecedores
                         from fornecedor in fornecedores.DefaultIfEmpty()
                         join tabela in Db.GetTable<TabelaDeClassificacaoDeGraosEntity>() on q.classificacao.IdTabela equals tabela.Id into tabelas
                         from tabela in tabelas.DefaultIfEmpty()
                         orderby q.nota.DataDeEntrada, q.nota.Id, q.item.Id
                         select new
                         {
                             q.item.IdItem,
                             q.item.IdUnidade,
                             q.nota.IdFornecedor,
                             q.classificacao.IdTabela,
                             q.nota.NumeroNotaFiscal,
                             q.nota.SerieNotaFiscal,
                             q.nota.DataDeEntrada,
                             q.item.Quantidade,
                             q.item.QuantidadeLiquida,
                             IdClassificacao = q.classificacao.Id,
                             NomeDoItemDeEstoque = itemDeEstoque.Nome,
                             unidade.Abreviatura,
                             NomeDoFornecedor = fornecedor.Nome,
                             NomeDaTabela = tabela.Nome
                         }).ToList()
                        .Select(i => new ClassificacoesDeProdutosAdquiridosDTO.Item
                        {
                            IdItemDeEstoque = i.IdItem.Value,
                            IdUnidadeDeMedida = i.IdUnidade ?? 0,
                            IdFornecedor = i.IdFornecedor,
                            IdTabela = i.IdTabela,
                            NumeroDoDocumento = string.Format("NF {0}/{1}", i.NumeroNotaFiscal, i.SerieNotaFiscal),
                            DataDeEntrada = i.DataDeEntrada,
                            QuantidadeBruta = (int)i.Quantidade,
                            QuantidadeLiquida = (int)i.QuantidadeLiquida,
                            IdClassificacao = i.IdClassificacao,
                            NomeDoItemDeEstoque = i.NomeDoItemDeEstoque,
                            AbreviaturaDaUnidadeDeMedida = i.Abreviatura,
                            NomeDoFornecedor = i.NomeDoFornecedor,
                            NomeDaTabela = i.NomeDaTabela
                        }).ToList();

            // The variables of the grading tables involved, once each by position.
            var idsTabelas = itens.Select(i => i.IdTabela).Distinct().ToList();
            // Distinct pairs of position and name are taken across the tables, grouped by position
            // and sorted by it. When tables use different names at the same position, the name
            // kept is the first one returned for that group. With no graded items there are no
            // tables, and so no variables.
            var variaveis = Db.GetTable<VariavelDeClassificacaoDeGraosEntity>()
                .Where(v => idsTabelas.Contains(v.IdTabela))
                .Select(v => new { v.Sequencia, v.Nome })
                .Distinct()
                .ToList()
                .GroupBy(v => v.Sequencia)
                .OrderBy(g => g.Key)
                .Select(g => new ClassificacoesDeProdutosAdquiridosDTO.Variavel { Sequencia = g.Key, Nome = g.First().Nome })
                .ToList();

            var dto = new ClassificacoesDeProdutosAdquiridosDTO { Itens = itens, Variaveis = variaveis };
            dto.Normaliza();
            return dto;
        }
    }
}
