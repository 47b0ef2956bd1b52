/*
 * Lists the files attached to one origin and id, newest filing first. The type name and user name
 * come from left joins, so a file whose type or user row is missing still appears, with that name
 * empty.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the documents filed for a record (its origin and id), newest first, without their
    /// contents.
    /// </summary>
    public class DocumentosVinculadosReader : BasicReader
    {
        public DocumentosVinculadosDTO ListaDocumentosVinculados(string origem, int idOrigem)
        {
            // The query runs only when ToList is called below.
            var itens = from arquivo in Db.GetTable<ArquivoEntity>()
                        join tipo in Db.GetTable<TipoDeDocumento>() on arquivo.IdTipoDeDocumento equals tipo.Id into tipos
                        from tipo in tipos.DefaultIfEmpty()
                        join usuario in Db.GetTable<UsuarioEntity>() on arquivo.IdUsuario equals usuario.Id into usuarios
                        from usuario in usuarios.DefaultIfEmpty()
                        where arquivo.Origem == origem && arquivo.IdOrigem == idOrigem
                        orderby arquivo.ArquivadoEm descending
                        select new DocumentosVinculadosDTO.Item
                        {
                            Id = arquivo.Id,
                            Nome = arquivo.Nome,
                            Extensao = arquivo.Extensao,
                            Tamanho = arquivo.Tamanho,
                            ArquivadoEm = arquivo.ArquivadoEm,
                            NomeTipoDeDocumento = tipo.Tipo,
                            NomeDoUsuario = usuario.Nome,
                            Comentarios = arquivo.Comentarios
                        };
            return new DocumentosVinculadosDTO { Itens = itens.ToList() };
        }
    }
}
