/*
 * Reads and writes per-user preferences, stored as name/value pairs keyed by user and variable
 * name. Both save methods go through one helper, which updates the row for that user and name or
 * queues a new one, and then submit at once. The saves ignore the DTO's TimeStamp.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Each user's saved preferences, one value per variable name. Saving a variable that exists
    /// replaces its value; the saves write at once.
    /// </summary>
    public class PreferenciaDeUsuarioRepository : RepositoryBase
    {
        /// <summary>
        /// The projection carries no Id: a preference is identified by user and variable name
        /// alone.
        /// </summary>
        private IQueryable<PreferenciaDeUsuarioDTO> QueryPreferencias
        {
            get
            {
                return from preferencia in Db.GetTable<PreferenciaDeUsuarioEntity>()
                       select new PreferenciaDeUsuarioDTO
                       {
                           TimeStamp = preferencia.TimeStamp,
                           IdUsuario = preferencia.IdUsuario,
                           NomeDaVariavel = preferencia.NomeDaVariavel,
                           ValorDaVariavel = preferencia.ValorDaVariavel
                       };
            }
        }

        /// <summary>
        /// Null when the user never saved this variable.
        /// </summary>
        public PreferenciaDeUsuarioDTO ConsultaPreferencia(int idUsuario, string nomeDaVariavel)
        {
            return QueryPreferencias.FirstOrDefault(p => p.IdUsuario == idUsuario && p.NomeDaVariavel == nomeDaVariavel);
        }

        public List<PreferenciaDeUsuarioDTO> ListaPreferencias(int idUsuario)
        {
            // Sorted by variable name; a user with no preferences gets an empty list.
            return QueryPreferencias.Where(p => p.IdUsuario == idUsuario).OrderBy(p => p.NomeDaVariavel).ToList();
        }

        public void SalvaPreferencia(PreferenciaDeUsuarioDTO preferencia)
        {
            // Here the user comes from the DTO itself.
            grava(preferencia.IdUsuario, preferencia);
            Db.SubmitChanges();
        }

        /// <summary>
        /// Saves every preference under the given user, whatever IdUsuario they carry.
        /// </summary>
        public void SalvaPreferencias(IEnumerable<PreferenciaDeUsuarioDTO> preferencias, int idUsuario)
        {
            // Every preference is written by the single SubmitChanges that follows the loop.
            foreach (var preferencia in preferencias) grava(idUsuario, preferencia);
            Db.SubmitChanges();
        }

        private void grava(int idUsuario, PreferenciaDeUsuarioDTO preferencia)
        {
            var table = Db.GetTable<PreferenciaDeUsuarioEntity>();
            // Matched on user and name, so an existing value is overwritten whatever it was.
            var entity = table.FirstOrDefault(p => p.IdUsuario == idUsuario && p.NomeDaVariavel == preferencia.NomeDaVariavel);
            if (entity == null)
            {
                // User and name are set only when the row is created; on update, only the value
                // changes.
                entity = new PreferenciaDeUsuarioEntity { IdUsuario = idUsuario, NomeDaVariavel = preferencia.NomeDaVariavel };
                table.InsertOnSubmit(entity);
            }
            entity.ValorDaVariavel = preferencia.ValorDaVariavel;
        }
    }
}
