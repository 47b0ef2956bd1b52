/*
 * Carries, for one user, an access flag for each operation nature.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PermissoesDeAcessoANaturezasDeOperacoesDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Natureza
        {
            public bool IsAcessoPermitido { get; set; }
            public int IdNatureza { get; set; }
            /// <summary>
            /// Nullable, unlike IdNatureza, so an entry may carry no permission id while still
            /// having a nature id and a flag.
            /// </summary>
            public int? IdPermissao { get; set; }
        }

        public int IdUsuario { get; set; }
        public List<Natureza> Naturezas { get; set; } = new List<Natureza>();
    }
}
