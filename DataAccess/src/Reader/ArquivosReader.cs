/*
 * Reads shared documents through one base query that left-joins each file to its document type,
 * then narrows it by id, by folder, by filter lists or by an id list. The base query carries the
 * file contents, so every method built on it loads them. The authorised-attachments and properties
 * lookups build their own narrower queries instead, which leave the contents out. Those two fetch
 * their rows first and shape the DTOs in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using DataAccess.DBView;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Shared documents, with their contents.
    /// </summary>
    public class ArquivosReader : BasicReader
    {
        private IQueryable<ArquivoDTO> QueryArquivos
        {
            get
            {
                return from arquivo in Db.GetTable<ArquivoEntity>()
                       join tipo in Db.GetTable<TipoDeDocumento>() on arquivo.IdTipoDeDocumento equals tipo.Id into tipos
                       from tipo in tipos.DefaultIfEmpty()
                       select new ArquivoDTO
                       {
                           Id = arquivo.Id,
                           TimeStamp = arquivo.TimeStamp,
                           Nome = arquivo.Nome,
                           IdPasta = arquivo.IdPasta,
                           IdTipoDeDocumento = arquivo.IdTipoDeDocumento,
                           NomeTipoDeDocumento = tipo.Tipo,
                           Tamanho = arquivo.Tamanho,
                           IdUsuario = arquivo.IdUsuario,
                           ArquivadoEm = arquivo.ArquivadoEm,
                           Extensao = arquivo.Extensao,
                           Comentarios = arquivo.Comentarios,
                           Dados = arquivo.Dados,
                           Origem = arquivo.Origem,
                           IdOrigem = arquivo.IdOrigem
                       };
            }
        }

        /// <summary>
        /// Null when there is no such file.
        /// </summary>
        public ArquivoDTO ConsultaArquivo(int idArquivo)
        {
            return QueryArquivos.FirstOrDefault(a => a.Id == idArquivo);
        }

        /// <summary>
        /// The files of the folder, by name.
        /// </summary>
        public List<ArquivoDTO> ListaArquivos(int idPasta)
        {
            return QueryArquivos.Where(a => a.IdPasta == idPasta).OrderBy(a => a.Nome).ToList();
        }

        /// <summary>
        /// The files of the folder; with isAplicarFiltros, only those of the given extensions and
        /// document types. An empty or null list does not filter on its field, as the page's filter
        /// boxes show it (all checked).
        /// </summary>
        public List<ArquivoDTO> ListaArquivos(int idPasta, bool isAplicarFiltros, IEnumerable<string> extensoes, IEnumerable<int> idsTipos)
        {
            var query = QueryArquivos.Where(a => a.IdPasta == idPasta);
            // Null lists become empty ones so the checks below treat null and empty alike. For
            // example, extensions ["pdf"] with no type ids keeps the folder's pdf files of every
            // type. With isAplicarFiltros false, both lists are ignored and the whole folder is
            // returned.
            var listaDeExtensoes = (extensoes ?? Enumerable.Empty<string>()).ToList();
            var listaDeTipos = (idsTipos ?? Enumerable.Empty<int>()).ToList();
            if (isAplicarFiltros && listaDeExtensoes.Any())
                query = query.Where(a => listaDeExtensoes.Contains(a.Extensao));
            if (isAplicarFiltros && listaDeTipos.Any())
                query = query.Where(a => listaDeTipos.Contains(a.IdTipoDeDocumento));
            return query.OrderBy(a => a.Nome).ToList();
        }

        /// <summary>
        /// The attachments of fleet service orders kept in folders the user has permission on,
        /// without their contents, each with its type's name and its order's number.
        /// </summary>
        public List<ArquivoDTO> ListaArquivosAutorizados(int idUsuario)
        {
            // A subquery of the user's folders; it is not run on its own but folded into the files
            // query. The cast to int? lets it be matched against the file's folder id in Contains.
            var pastasPermitidas = Db.GetTable<PermissaoDePastaEntity>().Where(p => p.IdUsuario == idUsuario).Select(p => (int?)p.IdPasta);
            var arquivos = from arquivo in Db.GetTable<ArquivoEntity>()
                           join ordem in Db.GetTable<OrdemDeServicoFrotasDBView>() on arquivo.IdOrigem equals ordem.Id
                           join tipo in Db.GetTable<TipoDeDocumento>() on arquivo.IdTipoDeDocumento equals tipo.Id into tipos
                           from tipo in tipos.DefaultIfEmpty()
                           where arquivo.Origem == "Ordem de Serviço DORNEVO" && pastasPermitidas.Contains(arquivo.IdPasta)
                           select new { arquivo.Id, arquivo.TimeStamp, arquivo.Nome, arquivo.IdPasta, arquivo.IdTipoDeDocumento, NomeTipoDeDocumento = tipo.Tipo, arquivo.Tamanho, arquivo.IdUsuario, arquivo.ArquivadoEm, arquivo.Extensao, arquivo.Comentarios, arquivo.Origem, arquivo.IdOrigem, ordem.Numero };

            // Rows are fetched first and mapped in memory, so the order number is turned into text
            // outside the database. The list keeps the database's row order, since no ordering is
            // asked for.
            return arquivos.ToList().Select(a => new ArquivoDTO
            {
                Id = a.Id,
                TimeStamp = a.TimeStamp,
                Nome = a.Nome,
                IdPasta = a.IdPasta,
                IdTipoDeDocumento = a.IdTipoDeDocumento,
                NomeTipoDeDocumento = a.NomeTipoDeDocumento,
                Tamanho = a.Tamanho,
                IdUsuario = a.IdUsuario,
                ArquivadoEm = a.ArquivadoEm,
                Extensao = a.Extensao,
                Comentarios = a.Comentarios,
                Origem = a.Origem,
                IdOrigem = a.IdOrigem,
                NumeroDoDocumentoDeOrigem = a.Numero.ToString()
            }).ToList();
        }

        public List<ArquivoDTO> ListaArquivos(IEnumerable<int> idsArquivos)
        {
            // ToList makes a null argument throw before any query runs. Ids that match no file are
            // skipped, repeated ids still give one row per file, and an empty list gives an empty
            // result.
            var ids = idsArquivos.ToList();
            return QueryArquivos.Where(a => ids.Contains(a.Id)).OrderBy(a => a.Nome).ToList();
        }

        /// <summary>
        /// The file's name, folder, type and comments, without its contents; null when there is
        /// no such file.
        /// </summary>
        public PropriedadesDeDocumentoCompartilhadoDTO ConsultaPropriedades(int idArquivo)
        {
            var propriedades = from arquivo in Db.GetTable<ArquivoEntity>()
                               join tipo in Db.GetTable<TipoDeDocumento>() on arquivo.IdTipoDeDocumento equals tipo.Id into tipos
                               from tipo in tipos.DefaultIfEmpty()
                               where arquivo.Id == idArquivo
                               select new { arquivo.Id, arquivo.TimeStamp, arquivo.Nome, arquivo.IdPasta, arquivo.IdTipoDeDocumento, NomeTipoDeDocumento = tipo.Tipo, arquivo.Extensao, arquivo.Comentarios };

            // Returns null when the id matches no file, since FirstOrDefault then finds no row in
            // the fetched list.
            return propriedades.ToList().Select(a => new PropriedadesDeDocumentoCompartilhadoDTO
            {
                Id = a.Id,
                TimeStamp = a.TimeStamp,
                Nome = a.Nome,
                IdPasta = a.IdPasta,
                IdTipoDeDocumento = a.IdTipoDeDocumento,
                NomeTipoDeDocumento = a.NomeTipoDeDocumento,
                Extensao = a.Extensao,
                Comentarios = a.Comentarios
            }).FirstOrDefault();
        }
    }
}
