/*
 * Holds a user id and a list of LocalDeArmazenagem rows. Each row has an access flag, a nullable
 * permission id, its own id and a name, and both classes derive from DTOBase.
 */
using Constants;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class PermissoesDeAcessoALocaisDeArmazenagemDTO : DTOBase
    {
        public int IdUsuario { get; set; }
        public List<LocalDeArmazenagem> LocaisDeArmazenagem { get; set; }
        public class LocalDeArmazenagem : DTOBase
        {
            public bool IsAcessoPermitido { get; set; }
            /// <summary>
            /// Null allows a row with no permission id, independent of the IsAcessoPermitido flag.
            /// </summary>
            public int? IdPermissao { get; set; }
            public int IdLocalDeArmazenagem { get; set; }
            public string Nome { get; set; }
        }
    }
}
