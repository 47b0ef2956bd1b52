using System.Linq;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the farms (granjas) that the session's user may use.
    /// </summary>
    public class GranjasReader : BasicReader
    {
        /// <summary>
        /// Active farms the session's user is granted, by name; empty without a session user.
        /// </summary>
        public GranjasDTO ListaGranjasAtivasPermitidas()
        {
            var usuario = new UsuarioRepository().ConsultaUsuarioDaSessao();
            var idUsuario = usuario == null ? 0 : usuario.Id;
            var granjas = from granja in Db.GetTable<Granja>()
                          where granja.Situacao == Granja.Ativa &&
                                Db.GetTable<UsuarioEmGranja>().Any(u => u.IdGranja == granja.Id && u.IdUsuario == idUsuario)
                          orderby granja.Nome
                          select new GranjasDTO.GranjaDTO
                          {
                              Id = granja.Id,
                              Nome = granja.Nome,
                              IsAtiva = true
                          };
            return new GranjasDTO { Granjas = granjas.ToList() };
        }
    }
}
