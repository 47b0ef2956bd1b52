/*
 * Reads the whole cash-flow chart of accounts in two queries, accounts first and then groups. Each
 * group's accounts are attached to it from a lookup keyed by IdGrupo.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class PlanoDeContasDaDemonstracaoDeFluxoDeCaixaReader : BasicReader
    {
        /// <summary>
        /// The cash flow statement's groups with their accounts, in the order of their ids.
        /// </summary>
        public PlanoDeContasDaDemonstracaoDeFluxoDeCaixaDTO Consulta()
        {
            // Id order is set before grouping, so each group's accounts keep it. Accounts whose
            // IdGrupo matches no group are not returned.
            var contas = Db.GetTable<ContaDaDemonstracaoDeFluxoDeCaixaEntity>().OrderBy(c => c.Id)
                .Select(c => new PlanoDeContasDaDemonstracaoDeFluxoDeCaixaDTO.Conta { Id = c.Id, IdGrupo = c.IdGrupo, Nome = c.Nome })
                .ToList().ToLookup(c => c.IdGrupo);
            var grupos = Db.GetTable<GrupoDaDemonstracaoDeFluxoDeCaixaEntity>().OrderBy(g => g.Id)
                .Select(g => new PlanoDeContasDaDemonstracaoDeFluxoDeCaixaDTO.Grupo { Id = g.Id, Nome = g.Nome }).ToList();
            // A group without accounts gets an empty list, since a lookup returns an empty
            // sequence for a missing key.
            foreach (var grupo in grupos) grupo.Contas = contas[grupo.Id].ToList();
            return new PlanoDeContasDaDemonstracaoDeFluxoDeCaixaDTO { Grupos = grupos };
        }
    }
}
