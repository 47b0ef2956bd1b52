/*
 * Loads farms (granjas) together with their authorized users, and on single lookup also their
 * associated cost centers. Saving replaces both association sets wholesale: existing rows are
 * deleted, the incoming ones are re-inserted with the farm's id, and the farm is then reloaded.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.DAO;
using Domain.entity;

namespace BusinessObjects.manager
{
    public class GranjaManager
    {
        public List<Granja> Lista(bool ativas, bool inativas)
        {
            var granjas = GranjaDAO.SelectAll(ativas, inativas);

            // One user query per farm; Lista does not fill CentrosDeCustosAssociados, only
            // Consulta does.
            foreach (var granja in granjas)
                granja.UsuariosAutorizados = UsuarioEmGranjaDAO.GetUsuariosByGranja(granja.Id);

            return granjas;
        }

        public Granja Consulta(int idGranja)
        {
            var granja = GranjaDAO.Get(idGranja);
            granja.UsuariosAutorizados = UsuarioEmGranjaDAO.GetUsuariosByGranja(granja.Id);

            granja.CentrosDeCustosAssociados = new CentroDeCustoEmGranjaDAO().Lista(granja.Id);
            return granja;

        }

        public Granja Salva(Granja granja)
        {
            GranjaDAO.Save(granja);

            var usuariosTodos = UsuarioEmGranjaDAO.GetUsuariosByGranja(granja.Id);
            // All current user links are removed first, so any user not in
            // granja.UsuariosAutorizados loses access.
            UsuarioEmGranjaDAO.Delete(usuariosTodos.ToList());

            foreach (var usuario in granja.UsuariosAutorizados)
            {
                // Id reset to 0 so each link is saved as a new row, bound to granja.Id as it
                // stands after GranjaDAO.Save.
                usuario.Id = 0;
                usuario.IdGranja = granja.Id;
            }
            UsuarioEmGranjaDAO.Save(granja.UsuariosAutorizados.ToList());

            // Same delete-then-insert replacement as the users above.
            var centroCustoAnterior = new CentroDeCustoEmGranjaDAO().Lista(granja.Id);
            CentroDeCustoEmGranjaDAO.Delete(centroCustoAnterior.ToList());

            foreach (var centroDeCustoEmGranja in granja.CentrosDeCustosAssociados)
            {
                centroDeCustoEmGranja.Id = 0;
                centroDeCustoEmGranja.IdGranja = granja.Id;
            }

            CentroDeCustoEmGranjaDAO.Save(granja.CentrosDeCustosAssociados.ToList());

            // Reload so the caller gets the stored ids of the new association rows.
            return Consulta(granja.Id);

        }

        public void Exclui(Granja granja)
        {
            GranjaDAO.Delete(granja);
        }
    }
}
