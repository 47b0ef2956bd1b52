/*
 * Serves lists of storage sites from one base query joined to company and business unit. Each list
 * narrows it by its own rule: none, the session user's access permissions, or being a farm's site.
 * Each list is sorted by name.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class LocalDeArmazenagemReader : BasicReader
    {
        public List<LocalDeArmazenagemDTO> ListaLocais()
        {
            return QueryLocais.OrderBy(l => l.Nome).ToList();
        }

        /// <summary>
        /// The storage sites the user of the session has access to; none outside a session.
        /// </summary>
        public List<LocalDeArmazenagemDTO> ListaLocaisPermitidos()
        {
            // Without a session user the result is empty. A user with no permission rows also gets
            // an empty list.
            var usuario = new UsuarioRepository().ConsultaUsuarioDaSessao();
            if (usuario == null) return new List<LocalDeArmazenagemDTO>();
            // Kept as a query that has not run, so it is combined into the sites query instead of
            // being loaded first.
            var permitidos = Db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>().Where(p => p.IdUsuario == usuario.Id).Select(p => p.IdLocalDeArmazenagem);
            return QueryLocais.Where(l => permitidos.Contains(l.Id)).OrderBy(l => l.Nome).ToList();
        }

        /// <summary>
        /// The storage sites that are some farm's site.
        /// </summary>
        public List<LocalDeArmazenagemDTO> ListaLocaisRelacionadosAGranjas()
        {
            // Farms with no site are filtered out before .Value is read. A site shared by several
            // farms appears once, because Contains only tests membership.
            var dasGranjas = Db.GetTable<Granja>().Where(g => g.IdLocalDeArmazenagem != null).Select(g => g.IdLocalDeArmazenagem.Value);
            return QueryLocais.Where(l => dasGranjas.Contains(l.Id)).OrderBy(l => l.Nome).ToList();
        }

        /// <summary>
        /// Storage sites with the names of their company and business unit.
        /// </summary>
        IQueryable<LocalDeArmazenagemDTO> QueryLocais
        {
            get
            {
                // Both joins are left joins, so a site without a company or unit is still listed,
                // with that name null.
                return from local in Db.GetTable<LocalDeArmazenagemEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on local.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on local.IdUnidadeDeNegocio equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       select new LocalDeArmazenagemDTO
                       {
                           Id = local.Id,
                           TimeStamp = local.TimeStamp,
                           IdEmpresa = local.IdEmpresa,
                           Nome = local.Nome,
                           IdUnidadeDeNegocio = local.IdUnidadeDeNegocio,
                           ArmazenaGraos = local.ArmazenaGraos,
                           ArmazenaInsumos = local.ArmazenaInsumos,
                           ArmazenaCombustivel = local.ArmazenaCombustivel,
                           ArmazenaRacoes = local.ArmazenaRacoes,
                           CalculaCustosDeArmazenagem = local.CalculaCustosDeArmazenagem,
                           InscricaoEstadual = local.InscricaoEstadual,
                           NomeDaEmpresa = empresa.Nome,
                           NomeDaUnidadeDeNegocio = unidade.Nome
                       };
            }
        }
    }
}
