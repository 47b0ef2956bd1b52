/*
 * Reads one import's header with its user's name. Only if the header exists, two further queries
 * load its item lines and its errors, each ordered by its own sequence.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public class ImportacaoDeDadosReader : BasicReader
    {
        /// <summary>
        /// The import with its lines and errors in sequence; null when there is none.
        /// </summary>
        public ImportacaoDeDadosDTO ConsultaImportacao(int idImportacao)
        {
            // The user is a left join, so an import whose user row is missing still loads, with a
            // null name.
            var importacao = (from i in Db.GetTable<ImportacaoDeDadosEntity>()
                              join usuario in Db.GetTable<UsuarioEntity>() on i.IdUsuario equals usuario.Id into usuarios
                              from usuario in usuarios.DefaultIfEmpty()
                              where i.Id == idImportacao
                              select new ImportacaoDeDadosDTO
                              {
                                  Id = i.Id,
                                  Tipo = i.Tipo,
                                  DataEHora = i.DataEHora,
                                  IdUsuario = i.IdUsuario,
                                  NomeDoUsuario = usuario.Nome,
                                  IdUnidadeDeNegocio = i.IdUnidadeDeNegocio,
                                  IdContaContabil = i.IdContaContabil,
                                  DataDaTransacao = i.DataDaTransacao,
                                  Sumario = i.Sumario
                              }).FirstOrDefault();
            // Returning null here skips the item and error queries.
            if (importacao == null) return null;

            importacao.Itens = Db.GetTable<ItemDeImportacaoDeDadosEntity>().Where(i => i.IdImportacao == idImportacao).OrderBy(i => i.Sequencia)
                                 .Select(i => new ImportacaoDeDadosDTO.Item { Id = i.Id, IdImportacao = i.IdImportacao, Sequencia = i.Sequencia, Dados = i.Dados }).ToList();
            // Errors are ordered by their own Sequencia, not by SequenciaDoItem, so the errors of
            // one item need not be adjacent.
            importacao.Erros = Db.GetTable<ErroDeImportacaoDeDadosEntity>().Where(e => e.IdImportacao == idImportacao).OrderBy(e => e.Sequencia)
                                 .Select(e => new ImportacaoDeDadosDTO.Erro { Id = e.Id, IdImportacao = e.IdImportacao, Sequencia = e.Sequencia, SequenciaDoItem = e.SequenciaDoItem, DescricaoDoErro = e.DescricaoDoErro }).ToList();
            return importacao;
        }
    }
}
