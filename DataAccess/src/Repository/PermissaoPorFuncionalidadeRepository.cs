using DataAccess.Entity;
using Domain.Administracao;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// What each profile may use, one row per interface element, in versions: the latest version
    /// is the one in force.
    /// </summary>
    public class PermissaoPorFuncionalidadeRepository : RepositoryBase, IPermissaoPorFuncionalidadeRepository
    {
        /// <summary>
        /// The profile's row for the element in the latest version; null when the profile may not
        /// use it.
        /// </summary>
        public PermissaoPorFuncionalidadeBO ConsultaPermissao(int idPerfil, int idElementoDeInterface)
        {
            var idVersao = Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>().Select(v => (int?)v.Id).Max();
            if (!idVersao.HasValue) return null;

            return Db.GetTable<PermissaoPorFuncionalidadeEntity>()
                .Where(p => p.IdVersao == idVersao.Value && p.IdPerfil == idPerfil && p.IdElementoDeInterface == idElementoDeInterface)
                .Select(p => new PermissaoPorFuncionalidadeBO { Id = p.Id, TimeStamp = p.TimeStamp, IdPerfil = p.IdPerfil, IdElementoDeInterface = p.IdElementoDeInterface, IdVersao = p.IdVersao })
                .FirstOrDefault();
        }

        public void IncluiPermissoes(IEnumerable<PermissaoPorFuncionalidadeBO> permissoes)
        {
            foreach (var permissao in permissoes)
            {
                var entity = new PermissaoPorFuncionalidadeEntity { IdPerfil = permissao.IdPerfil, IdElementoDeInterface = permissao.IdElementoDeInterface, IdVersao = permissao.IdVersao };
                entity.PropertyChanged += permissao.EntityChanged;
                Db.GetTable<PermissaoPorFuncionalidadeEntity>().InsertOnSubmit(entity);
            }
        }

        public void ExcluiPermissoes(int idVersao)
        {
            var table = Db.GetTable<PermissaoPorFuncionalidadeEntity>();
            table.DeleteAllOnSubmit(table.Where(p => p.IdVersao == idVersao).ToList());
        }
    }
}
