/*
 * Reads notes through one projection that left-joins each note's author. It either lists the notes
 * of one record, identified by the pair IdVinculo and IdObjeto, or fetches a single note by Id.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the notes attached to a record, with the name of the user who wrote each one.
    /// </summary>
    public class AnotacaoReader : BasicReader
    {
        private IQueryable<AnotacaoDTO> QueryAnotacoes
        {
            get
            {
                // Left join: a note whose user row is missing still appears, with NomeDoUsuario
                // null.
                return from anotacao in Db.GetTable<AnotacaoEntity>()
                       join usuario in Db.GetTable<UsuarioEntity>() on anotacao.IdUsuario equals usuario.Id into usuarios
                       from usuario in usuarios.DefaultIfEmpty()
                       select new AnotacaoDTO
                       {
                           // The entity's TimeStamp is copied to the DTO property spelled
                           // Timestamp.
                           Id = anotacao.Id,
                           Timestamp = anotacao.TimeStamp,
                           IdMotivo = anotacao.IdMotivo,
                           IdVinculo = anotacao.IdVinculo,
                           IdObjeto = anotacao.IdObjeto,
                           DataDeCriacao = anotacao.DataDeCriacao,
                           IdUsuario = anotacao.IdUsuario,
                           Texto = anotacao.Texto,
                           DataDeAlteracao = anotacao.DataDeAlteracao,
                           NomeDoUsuario = usuario.Nome
                       };
            }
        }

        public List<AnotacaoDTO> ListaAnotacoes(int idVinculo, int idObjeto)
        {
            // Both ids must match. Ordering by creation date and then Id gives oldest first, with
            // a fixed order for notes created at the same instant.
            return QueryAnotacoes
                .Where(a => a.IdVinculo == idVinculo && a.IdObjeto == idObjeto)
                .OrderBy(a => a.DataDeCriacao).ThenBy(a => a.Id)
                .ToList();
        }

        public AnotacaoDTO ConsultaAnotacao(int idAnotacao)
        {
            // Returns null when no note has this Id.
            return QueryAnotacoes.FirstOrDefault(a => a.Id == idAnotacao);
        }
    }
}
