/*
 * Holds a user id and a list of Granja rows. Each row has an access flag, a nullable permission
 * id, a granja id and a name, and both classes derive from DTOBase.
 */
using Constants;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class PermissoesDeAcessoAGranjasDTO : DTOBase
    {
        public int IdUsuario { get; set; }
        public List<Granja> Granjas { get; set; }
        public class Granja : DTOBase
        {
            public bool IsAcessoPermitido { get; set; }
            public int? IdPermissao { get; set; }
            public int IdGranja { get; set; }
            public string Nome { get; set; }
        }
    }
}
