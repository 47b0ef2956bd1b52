/*
 * Pairs the cost centres from QueryCentrosDeCustos with one user's permission rows in a single
 * left-join query, then maps the rows to DTOs in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every cost centre, each marked with the user's access permission when there is one.
    /// </summary>
    public class PermissoesDeAcessoACentrosDeCustosReader : BasicReader
    {
        public PermissoesDeAcessoACentrosDeCustosDTO ListaPermissoes(int idUsuario)
        {
            // The user filter sits on the permission table before the join. Put in a where after
            // the join, it would drop the centres that have no permission. The cast to int? lets a
            // missing permission come back as null.
            var centros = from centro in QueryCentrosDeCustos
                          join permissao in Db.GetTable<PermissaoDeAcessoACentroDeCustosEntity>().Where(p => p.IdUsuario == idUsuario)
                              on centro.Id equals permissao.IdCentroDeCustos into permissoes
                          from permissao in permissoes.DefaultIfEmpty()
                          orderby centro.NomeDaUnidade, centro.Nome
                          select new { centro.Id, centro.Nome, centro.NomeDaUnidade, IdPermissao = (int?)permissao.Id };

            // IsAcessoPermitido only mirrors IdPermissao: a permission row with id 12 gives 12 and
            // true, and no row gives null and false.
            return new PermissoesDeAcessoACentrosDeCustosDTO
            {
                IdUsuario = idUsuario,
                CentrosDeCustos = centros.ToList().Select(c => new PermissoesDeAcessoACentrosDeCustosDTO.CentroDeCustos
                {
                    IdCentroDeCustos = c.Id,
                    NomeDoCentroDeCustos = c.Nome,
                    NomeDaUnidadeDeNegocio = c.NomeDaUnidade,
                    IdPermissao = c.IdPermissao,
                    IsAcessoPermitido = c.IdPermissao.HasValue
                }).ToList()
            };
        }
    }
}
