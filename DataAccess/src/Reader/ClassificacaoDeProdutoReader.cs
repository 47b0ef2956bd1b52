/*
 * Fetches one product grading by id, with the names of its grading table and of that table's crop.
 * The projection query is internal, so code in the same assembly can build on it.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the product gradings (classifications of the product of a weighing) with the name of
    /// their grading table and crop.
    /// </summary>
    public class ClassificacaoDeProdutoReader : BasicReader
    {
        internal IQueryable<ClassificacaoDeProdutoDTO> QueryClassificacoes
        {
            get
            {
                // Both joins are left joins. A grading with no table gets null table and crop
                // names, and because the crop join keys on the table, a missing table also leaves
                // the crop null. Rows are ordered by date, then by id.
                return from classificacao in Db.GetTable<ClassificacaoDeProdutoEntity>()
                       join tabela in Db.GetTable<TabelaDeClassificacaoDeGraosEntity>() on classificacao.IdTabela equals tabela.Id into tabelas
                       from tabela in tabelas.DefaultIfEmpty()
                       join cultura in Db.GetTable<CulturaEntity>() on tabela.IdCultura equals cultura.Id into culturas
                       from cultura in culturas.DefaultIfEmpty()
                       orderby classificacao.Data, classificacao.Id
                       select new ClassificacaoDeProdutoDTO
                       {
                           Id = classificacao.Id,
                           IdPesagem = classificacao.IdPesagem,
                           IdTabela = classificacao.IdTabela,
                           Data = classificacao.Data,
                           Tipo = classificacao.Tipo,
                           IdFazenda = classificacao.IdFazenda,
                           NomeDaTabela = tabela.Nome,
                           NomeDaCultura = cultura.Nome
                       };
            }
        }

        public ClassificacaoDeProdutoDTO Consulta(int idClassificacao)
        {
            // Returns null when no grading has that id.
            return QueryClassificacoes.FirstOrDefault(c => c.Id == idClassificacao);
        }
    }
}
