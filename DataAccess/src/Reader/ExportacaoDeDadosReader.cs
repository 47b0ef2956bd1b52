/*
 * Loads one data export and its lines in two queries: the header first and then, only if it
 * exists, its items ordered by Sequencia.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public class ExportacaoDeDadosReader : BasicReader
    {
        /// <summary>
        /// The export with its lines in sequence; null when there is none.
        /// </summary>
        public ExportacaoDeDadosDTO ConsultaExportacao(int idExportacao)
        {
            // The left join keeps the export when its user row is missing, with NomeDoUsuario
            // empty; FirstOrDefault returns null when no export has this Id.
            var exportacao = (from e in Db.GetTable<ExportacaoDeDadosEntity>()
                              join usuario in Db.GetTable<UsuarioEntity>() on e.IdUsuario equals usuario.Id into usuarios
                              from usuario in usuarios.DefaultIfEmpty()
                              where e.Id == idExportacao
                              select new ExportacaoDeDadosDTO
                              {
                                  Id = e.Id,
                                  Tipo = e.Tipo,
                                  DataEHora = e.DataEHora,
                                  IdUsuario = e.IdUsuario,
                                  NomeDoUsuario = usuario.Nome,
                                  IdUnidadeDeNegocio = e.IdUnidadeDeNegocio,
                                  DataInicial = e.DataInicial,
                                  DataFinal = e.DataFinal,
                                  Sumario = e.Sumario
                              }).FirstOrDefault();
            // Returning here skips the items query, so a missing export never costs a second round
            // trip.
            if (exportacao == null) return null;

            // Items are fetched separately and sorted by Sequencia, so Dados can be put back
            // together in order; an export with no items gets an empty list.
            exportacao.Itens = Db.GetTable<ItemDeExportacaoDeDadosEntity>().Where(i => i.IdExportacao == idExportacao).OrderBy(i => i.Sequencia)
                                 .Select(i => new ExportacaoDeDadosDTO.Item { Id = i.Id, IdExportacao = i.IdExportacao, Sequencia = i.Sequencia, Dados = i.Dados }).ToList();
            return exportacao;
        }
    }
}
