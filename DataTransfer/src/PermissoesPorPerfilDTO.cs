/*
 * Holds permissions organised by profile: a version record, a list of profiles each with a tree of
 * PermissaoDTO nodes, and a dictionary of interface elements keyed by int. The properties are
 * plain auto-properties with no notifications. Atualiza derives IsPermitido upward from the
 * leaves, and PermissoesDeUltimoNivel collects the leaf nodes below a profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class PermissoesPorPerfilDTO
    {
        public VersaoDTO Versao { get; set; }

        public List<PerfilDTO> Perfis { get; set; }

        public Dictionary<Int32, ElementoDTO> Elementos { get; set; }

        public class PerfilDTO
        {
            public Int32 Id { get; set; }

            public String Nome { get; set; }

            public Boolean? IsPermitido { get; set; }

            public List<PermissaoDTO> Permissoes { get; set; }

            /// <summary>
            /// Unlike PermissaoDTO.Atualiza, there is no early return on an empty list. With no
            /// permissions, the count of true children is zero, which equals the list size, so the
            /// profile becomes true.
            /// </summary>
            public void Atualiza()
            {
                foreach (PermissaoDTO item in this.Permissoes)
                {
                    item.Atualiza();
                }

                if (this.Permissoes.Count(p => p.IsPermitido == true) == this.Permissoes.Count)
                    this.IsPermitido = true;
                else if (this.Permissoes.Count(p => p.IsPermitido == false) == this.Permissoes.Count)
                    this.IsPermitido = false;
                else
                    this.IsPermitido = null;
            }

            public List<PermissaoDTO> PermissoesDeUltimoNivel()
            {
                List<PermissaoDTO> result = new List<PermissaoDTO>();
                foreach (PermissaoDTO item in this.Permissoes)
                {
                    result.AddRange(this.permissoesDeUltimoNivel(item));
                }
                return result;
            }

            private List<PermissaoDTO> permissoesDeUltimoNivel(PermissaoDTO permissaoMae)
            {
                List<PermissaoDTO> result = new List<PermissaoDTO>();
                // A leaf here is a node whose own Permissoes list is empty, so every node must
                // have a non-null list. A profile's direct permissions are never added themselves,
                // only leaves from their children downward.
                result.AddRange(permissaoMae.Permissoes.Where(p => p.Permissoes.Any() == false));
                foreach (PermissaoDTO item in permissaoMae.Permissoes)
                {
                    result.AddRange(this.permissoesDeUltimoNivel(item));
                }
                return result;
            }

        }

        public class PermissaoDTO
        {
            public Int32 IdElementoDeInterface { get; set; }

            public Boolean? IsPermitido { get; set; }

            public List<PermissaoDTO> Permissoes { get; set; }

            /// <summary>
            /// A node with no children keeps the IsPermitido it was given. Otherwise it follows its
            /// children once they have updated: all true gives true, all false gives false, and
            /// anything else gives null.
            /// </summary>
            public void Atualiza()
            {
                if (this.Permissoes.Count == 0) return;
                foreach (PermissaoDTO item in this.Permissoes)
                {
                    item.Atualiza();
                }
                if (this.Permissoes.Count(p => p.IsPermitido == true) == this.Permissoes.Count)
                    this.IsPermitido = true;
                else if (this.Permissoes.Count(p => p.IsPermitido == false) == this.Permissoes.Count)
                    this.IsPermitido = false;
                else
                    this.IsPermitido = null;
            }
        }

        public class ElementoDTO
        {
            public Int32 Id { get; set; }

            public String Nome { get; set; }
        }

        public class VersaoDTO
        {
            public Int32 Id { get; set; }

            public DateTime DataEHora { get; set; }

            public String NomeDoUsuario { get; set; }
        }

    }

}
