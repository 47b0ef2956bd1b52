/*
 * Lists the data imports of one type made in a given month, newest first, each with the name of
 * its user and business unit and the counts of its item and error rows. A single query joins
 * imports to users and business units with left joins, so an import whose user or unit row is
 * missing still appears, with a null name. The two counts run as correlated subqueries per import.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The imports of one type made in a month, with their numbers of lines and errors.
    /// </summary>
    public class ImportacoesDeDadosReader : BasicReader
    {
        /// <summary>
        /// Tipo must match exactly, and only the year and month of DataEHora are compared, so mes
        /// is expected in 1 to 12. A month without imports gives an empty list inside the DTO.
        /// </summary>
        public ImportacoesDeDadosDTO ListaImportacoes(string tipo, int ano, int mes)
        {
            return new ImportacoesDeDadosDTO
            {
                Importacoes = (from importacao in Db.GetTable<ImportacaoDeDadosEntity>()
                               join usuario in Db.GetTable<UsuarioEntity>() on importacao.IdUsuario equals usuario.Id into usuarios
                               from usuario in usuarios.DefaultIfEmpty()
                               join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on importacao.IdUnidadeDeNegocio equals unidade.Id into unidades
                               from unidade in unidades.DefaultIfEmpty()
                               where importacao.Tipo == tipo && importacao.DataEHora.Year == ano && importacao.DataEHora.Month == mes
                               orderby importacao.DataEHora descending
                               select new ImportacoesDeDadosDTO.Importacao
                               {
                                   // The counts are taken by import Id, so an import with no items
                                   // or no errors reports 0 and is not dropped.
                                   Id = importacao.Id,
                                   DataDaTransacao = importacao.DataDaTransacao,
                                   DataEHora = importacao.DataEHora,
                                   NomeDoUsuario = usuario.Nome,
                                   Tipo = importacao.Tipo,
                                   NomeDaUnidadeDeNegocio = unidade.Nome,
                                   NumeroDeItens = Db.GetTable<ItemDeImportacaoDeDadosEntity>().Count(i => i.IdImportacao == importacao.Id),
                                   NumeroDeErros = Db.GetTable<ErroDeImportacaoDeDadosEntity>().Count(e => e.IdImportacao == importacao.Id)
                               }).ToList()
            };
        }
    }
}
