/*
 * Reads version bulletins as DTOs with Id, version and date. One method returns them all; the
 * other returns only those that have a view record for a given user.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The version bulletins, newest first, and those a user has already seen.
    /// </summary>
    public class BoletimDeVersaoReader : BasicReader
    {
        public List<BoletimDeVersaoDTO> ListaBoletins()
        {
            // Bulletins with the same date are ordered by the higher Id first.
            return Db.GetTable<BoletimDeVersaoEntity>().OrderByDescending(b => b.Data).ThenByDescending(b => b.Id)
                     .Select(b => new BoletimDeVersaoDTO { Id = b.Id, Versao = b.Versao, Data = b.Data }).ToList();
        }

        public List<BoletimDeVersaoDTO> ListaBoletinsVisualizados(int idUsuario)
        {
            // The view check becomes an EXISTS subquery, so a bulletin appears once even when the
            // user has several view records. Ordering is by date only, so bulletins with the same
            // date have no fixed order here.
            return (from boletim in Db.GetTable<BoletimDeVersaoEntity>()
                    where Db.GetTable<VisualizacaoDeBoletimDeVersaoEntity>().Any(v => v.IdBoletim == boletim.Id && v.IdUsuario == idUsuario)
                    orderby boletim.Data descending
                    select new BoletimDeVersaoDTO { Id = boletim.Id, Versao = boletim.Versao, Data = boletim.Data }).ToList();
        }
    }
}
