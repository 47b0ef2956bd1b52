using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The interface elements each profile may use, always in the latest version of the profile
    /// permissions.
    /// </summary>
    public class PermissaoPorFuncionalidadeReader : BasicReader
    {
        public List<PermissaoPorFuncionalidadeDTO> ListaPermissoes(int idPerfil)
        {
            return QueryPermissoesEmVigor.Where(p => p.IdPerfil == idPerfil).OrderBy(p => p.IdElementoDeInterface).ToList();
        }

        /// <summary>
        /// The ids of the interface elements the profile may use, as the mobile app receives them at
        /// login.
        /// </summary>
        public List<int> ListaPermissoesMobile(int idPerfil)
        {
            return QueryPermissoesEmVigor.Where(p => p.IdPerfil == idPerfil).Select(p => p.IdElementoDeInterface).Distinct().ToList();
        }

        /// <summary>
        /// Null when the profile may not use the element.
        /// </summary>
        public PermissaoPorFuncionalidadeDTO ConsultaPermissao(int idPerfil, int idElementoDeInterface)
        {
            return QueryPermissoesEmVigor.FirstOrDefault(p => p.IdPerfil == idPerfil && p.IdElementoDeInterface == idElementoDeInterface);
        }

        IQueryable<PermissaoPorFuncionalidadeDTO> QueryPermissoesEmVigor
        {
            get
            {
                var versoes = Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>();
                return from permissao in Db.GetTable<PermissaoPorFuncionalidadeEntity>()
                       where permissao.IdVersao == versoes.Max(v => v.Id)
                       select new PermissaoPorFuncionalidadeDTO
                       {
                           Id = permissao.Id,
                           TimeStamp = permissao.TimeStamp,
                           IdPerfil = permissao.IdPerfil,
                           IdElementoDeInterface = permissao.IdElementoDeInterface,
                           IdVersao = permissao.IdVersao
                       };
            }
        }
    }
}
