/*
 * Holds a permission tree for each feature, together with a version record and a dictionary of
 * profiles keyed by int. The three top-level setters skip same-reference assignments and otherwise
 * call OnPropertyChanged. Each Permissao node owns a child list of Permissao. Atualiza derives
 * each parent's IsPermitido from its children, and PermissoesDeUltimoNivel flattens the tree below
 * a node.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace DataTransfer.DTO
{
    public class PermissoesPorFuncionalidadeDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VersaoClass __versao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Permissao> __permissoes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<Int32, Perfil> __perfis;

        public VersaoClass Versao
        {
            get { return this.__versao; }
            set
            {
                if (this.__versao == value) return;
                this.__versao = value;
                OnPropertyChanged(PropertyNames.Versao);
            }
        }

        public List<Permissao> Permissoes
        {
            get { return this.__permissoes; }
            set
            {
                if (this.__permissoes == value) return;
                this.__permissoes = value;
                OnPropertyChanged(PropertyNames.Permissoes);
            }
        }

        public Dictionary<Int32, Perfil> Perfis
        {
            get { return this.__perfis; }
            set
            {
                if (this.__perfis == value) return;
                this.__perfis = value;
                OnPropertyChanged(PropertyNames.Perfis);
            }
        }

        public class Permissao
        {
            public Int32 IdElemento { get; set; }

            public Int32 IdPerfil { get; set; }

            public String NomeDoElemento { get; set; }

            public Boolean? IsPermitido { get; set; }

            public List<Permissao> Permissoes { get; set; }

            /// <summary>
            /// Works bottom-up. Children are updated first, then a parent becomes true when every
            /// child is true, false when every child is false, and null otherwise, so a mix or any
            /// null child gives null. For example, children true, true, false give null. A leaf
            /// with an empty list keeps its own value, and every node needs a non-null Permissoes
            /// list or Count throws.
            /// </summary>
            public void Atualiza()
            {
                if (this.Permissoes.Count == 0) return;
                foreach (Permissao item in this.Permissoes)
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

            /// <summary>
            /// Collection starts at the children of each direct child, so the direct children
            /// themselves are never added. Below that, nodes with IdPerfil greater than zero are
            /// taken whether or not they have children, and a parent's qualifying children come
            /// before their own descendants.
            /// </summary>
            public List<Permissao> PermissoesDeUltimoNivel()
            {
                List<Permissao> result = new List<Permissao>();
                foreach (Permissao item in this.Permissoes)
                {
                    result.AddRange(this.permissoesDeUltimoNivel(item));
                }
                return result;
            }

            private List<Permissao> permissoesDeUltimoNivel(Permissao permissaoMae)
            {
                List<Permissao> result = new List<Permissao>();
                result.AddRange(permissaoMae.Permissoes.Where(p => p.IdPerfil > 0));
                foreach (Permissao item in permissaoMae.Permissoes)
                {
                    result.AddRange(this.permissoesDeUltimoNivel(item));
                }
                return result;
            }
        }

        public class Perfil
        {
            public Int32 Id { get; set; }

            public String Nome { get; set; }
        }

        public class VersaoClass
        {
            public Int32 Id { get; set; }

            public DateTime DataEHora { get; set; }

            public String NomeDoUsuario { get; set; }
        }

    }
}
