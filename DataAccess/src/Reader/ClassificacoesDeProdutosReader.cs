/*
 * Builds product-grading lists by joining each grading to its grain classification table, so a
 * grading can be filtered by that table's crop. Two methods share one query for a crop's gradings
 * that have no weighing, and split it by whether the type is shipping. The third method adds
 * optional filters one after another to a wider join, and the database runs the whole query only
 * at ToList.
 */
using System.Linq;
using Constants.Constants;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists product gradings: by filter, or those of a crop not yet linked to a weighing
    /// (reception gradings apart from shipping ones).
    /// </summary>
    public class ClassificacoesDeProdutosReader : BasicReader
    {
        /// <summary>
        /// Keeps gradings whose table belongs to the crop and whose IdPesagem is null. The inner
        /// join drops any grading whose IdTabela matches no table row.
        /// </summary>
        private IQueryable<ClassificacaoDeProdutoDTO> Query(int idCultura)
        {
            return from classificacao in new ClassificacaoDeProdutoReader().QueryClassificacoes
                   join tabela in Db.GetTable<TabelaDeClassificacaoDeGraosEntity>() on classificacao.IdTabela equals tabela.Id
                   where tabela.IdCultura == idCultura && classificacao.IdPesagem == null
                   select classificacao;
        }

        public ClassificacoesDeProdutosDTO ListaClassificacoesSemVinculo(int idCultura)
        {
            // Every type other than Expedicao counts here, so a newly added grading type would
            // land in this list and not in the shipping one.
            return new ClassificacoesDeProdutosDTO { Classificacoes = Query(idCultura).Where(c => c.Tipo != TipoDeClassificacaoDeProduto.Expedicao).ToList() };
        }

        public ClassificacoesDeProdutosDTO ListaClassificacoesDeExpedicaoSemVinculo(int idCultura)
        {
            return new ClassificacoesDeProdutosDTO { Classificacoes = Query(idCultura).Where(c => c.Tipo == TipoDeClassificacaoDeProduto.Expedicao).ToList() };
        }

        public ClassificacoesDeProdutosDTO ListaClassificacoes(FiltroDeClassificacoesDeProdutosDTO filtro)
        {
            var query = from classificacao in new ClassificacaoDeProdutoReader().QueryClassificacoes
                        join tabela in Db.GetTable<TabelaDeClassificacaoDeGraosEntity>() on classificacao.IdTabela equals tabela.Id
                        select new { classificacao, tabela.IdCultura };
            // The date filter applies only when the flag is set and a period is given. A set flag
            // with a null period leaves dates unfiltered.
            if (filtro.IsFiltrarData && filtro.Periodo != null)
            {
                var inicio = filtro.Periodo.DataInicial.Date;
                // The end is midnight of the day after DataFinal, taken as exclusive, so every
                // time on the last day is kept and the next day's midnight is not.
                var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
                query = query.Where(c => c.classificacao.Data >= inicio && c.classificacao.Data < fim);
            }
            if (filtro.IsFiltrarCulturas)
            {
                // A set flag with a null id list becomes an empty list. Contains is then false for
                // every row, so the result is empty; the filter is not skipped. The same holds for
                // farms, tables and types below.
                var ids = filtro.IdsCulturas ?? new System.Collections.Generic.List<int>();
                query = query.Where(c => ids.Contains(c.IdCultura));
            }
            if (filtro.IsFiltrarFazendas)
            {
                var ids = filtro.IdsFazendas ?? new System.Collections.Generic.List<int>();
                // Gradings with no farm are dropped whenever this filter is on.
                query = query.Where(c => c.classificacao.IdFazenda != null && ids.Contains(c.classificacao.IdFazenda.Value));
            }
            if (filtro.IsFiltrarTabelas)
            {
                var ids = filtro.IdsTabelas ?? new System.Collections.Generic.List<int>();
                query = query.Where(c => ids.Contains(c.classificacao.IdTabela));
            }
            if (filtro.IsFiltrarTipos)
            {
                var tipos = filtro.Tipos ?? new System.Collections.Generic.List<string>();
                query = query.Where(c => tipos.Contains(c.classificacao.Tipo));
            }
            // The crop id rides along only for the crop condition and is dropped here.
            return new ClassificacoesDeProdutosDTO { Classificacoes = query.Select(c => c.classificacao).ToList() };
        }
    }
}
