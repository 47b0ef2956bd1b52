/*
 * Models one granted permission as a triple of profile, interface element and permission version,
 * and builds lists of them from two DTO shapes. Both Cria overloads walk the DTO's groups and keep
 * only last-level entries whose IsPermitido is true. They emit one object per kept entry, stamped
 * with the version's Id and Repositorio. An empty DTO gives an empty list.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json;

namespace Domain.Administracao
{
    /// <summary>
    /// With OptIn serialization Newtonsoft.Json writes only members marked JsonProperty, which here
    /// are the three ids. The backing fields and unmarked members are skipped.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class PermissaoPorFuncionalidadeBO : BasicBO
    {
        #region Campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idPerfil;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idElementoDeInterface;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idVersao;

        #endregion Campos

        #region Propriedades

        [JsonProperty]
        public Int32 IdPerfil
        {
            get { return idPerfil; }
            set { if (idPerfil == value) return; idPerfil = value; Notifique("IdPerfil"); }
        }

        [JsonProperty]
        public Int32 IdElementoDeInterface
        {
            get { return idElementoDeInterface; }
            set { if (idElementoDeInterface == value) return; idElementoDeInterface = value; Notifique("IdElementoDeInterface"); }
        }

        [JsonProperty]
        public Int32 IdVersao
        {
            get { return idVersao; }
            set { if (idVersao == value) return; idVersao = value; Notifique("IdVersao"); }
        }

        #endregion Propriedades
    }

    public class PermissaoPorFuncionalidadeBuilder
    {
        #region Métodos públicos

        public List<PermissaoPorFuncionalidadeBO> Cria(VersaoDePermissaoPorFuncionalidadeBO versao, PermissoesPorPerfilDTO permissoesDTO)
        {
            List<PermissaoPorFuncionalidadeBO> permissoes = new List<PermissaoPorFuncionalidadeBO>();

            foreach (var perfilDTO in permissoesDTO.Perfis)
            {
                // GetValueOrDefault makes a null IsPermitido count as not permitted, so only
                // entries that are explicitly true produce an object. The profile id comes from
                // the enclosing perfilDTO, not from the permission itself.
                var permissoesDeUltimoNivel = perfilDTO.PermissoesDeUltimoNivel().Where(p => p.IsPermitido.GetValueOrDefault());

                foreach (var permissaoDTO in permissoesDeUltimoNivel)
                {
                    var permissao = new PermissaoPorFuncionalidadeBO()
                    {
                        IdElementoDeInterface = permissaoDTO.IdElementoDeInterface,
                        IdPerfil = perfilDTO.Id,
                        IdVersao = versao.Id,
                        Repositorio = versao.Repositorio
                    };

                    permissoes.Add(permissao);
                }
            }

            return permissoes;
        }

        /// <summary>
        /// This overload flattens the same way, but the groups are features and each permission
        /// carries its own IdPerfil and IdElemento, so one feature can yield objects for several
        /// profiles. For example, entries (perfil 2, true) and (perfil 3, null) give one object,
        /// for profile 2. No duplicate check is made, so an element permitted twice for a profile
        /// appears twice.
        /// </summary>
        public List<PermissaoPorFuncionalidadeBO> Cria(VersaoDePermissaoPorFuncionalidadeBO versao, PermissoesPorFuncionalidadeDTO permissoesDTO)
        {
            List<PermissaoPorFuncionalidadeBO> permissoes = new List<PermissaoPorFuncionalidadeBO>();

            foreach (var funcionalidade in permissoesDTO.Permissoes)
            {
                var permissoesDeUltimoNivel = funcionalidade.PermissoesDeUltimoNivel().Where(p => p.IsPermitido.GetValueOrDefault());

                foreach (var permissaoDTO in permissoesDeUltimoNivel)
                {
                    var permissao = new PermissaoPorFuncionalidadeBO()
                    {
                        IdElementoDeInterface = permissaoDTO.IdElemento,
                        IdPerfil = permissaoDTO.IdPerfil,
                        IdVersao = versao.Id,
                        Repositorio = versao.Repositorio
                    };

                    permissoes.Add(permissao);
                }
            }

            return permissoes;
        }

        #endregion Métodos públicos
    }
}
