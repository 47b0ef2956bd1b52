/*
 * Runs one query over the exports, filtering by type, by the year and month of DataEHora and by
 * business unit, newest first. A left join to users keeps exports whose user row is missing, with
 * no name.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The exports of one type made in a month for a business unit, with their numbers of lines.
    /// </summary>
    public class ExportacoesDeDadosReader : BasicReader
    {
        public ExportacoesDeDadosDTO ListaExportacoes(string tipo, int ano, int mes, int idUnidadeDeNegocio)
        {
            return new ExportacoesDeDadosDTO
            {
                Exportacoes = (from exportacao in Db.GetTable<ExportacaoDeDadosEntity>()
                               join usuario in Db.GetTable<UsuarioEntity>() on exportacao.IdUsuario equals usuario.Id into usuarios
                               from usuario in usuarios.DefaultIfEmpty()
                               where exportacao.Tipo == tipo && exportacao.DataEHora.Year == ano && exportacao.DataEHora.Month == mes && exportacao.IdUnidadeDeNegocio == idUnidadeDeNegocio
                               orderby exportacao.DataEHora descending
                               select new ExportacoesDeDadosDTO.Exportacao
                               {
                                   Id = exportacao.Id,
                                   DataEHora = exportacao.DataEHora,
                                   NomeDoUsuario = usuario.Nome,
                                   Tipo = exportacao.Tipo,
                                   NumeroDeItens = Db.GetTable<ItemDeExportacaoDeDadosEntity>().Count(i => i.IdExportacao == exportacao.Id)
                               }).ToList()
            };
        }
    }
}
