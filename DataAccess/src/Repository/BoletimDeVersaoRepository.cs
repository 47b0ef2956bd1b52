/*
 * Inserts one view row, stamped with the local time, for each bulletin id not already among the
 * seen bulletins, and submits at once.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class BoletimDeVersaoRepository : RepositoryBase
    {
        /// <summary>
        /// Records that the user saw the bulletins, leaving out those already recorded as seen.
        /// </summary>
        public void RegistraVisualizacaoDeBoletins(int idUsuario, IEnumerable<int> idsBoletins, IEnumerable<BoletimDeVersaoDTO> boletinsVisualizados)
        {
            var vistos = boletinsVisualizados.Select(b => b.Id).ToList();
            // Distinct keeps a bulletin repeated in idsBoletins from being inserted twice.
            Db.GetTable<VisualizacaoDeBoletimDeVersaoEntity>().InsertAllOnSubmit(idsBoletins.Distinct().Where(id => !vistos.Contains(id))
                .Select(id => new VisualizacaoDeBoletimDeVersaoEntity { IdBoletim = id, IdUsuario = idUsuario, DataEHora = DateTime.Now }));
            Db.SubmitChanges();
        }
    }
}
