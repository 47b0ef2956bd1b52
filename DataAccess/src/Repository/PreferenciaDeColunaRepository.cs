/*
 * Reads one user's column settings for a screen, which record whether each column is visible, as
 * BOs in Id order.
 */
using Domain.Administracao;
using Domain.entity;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PreferenciaDeColunaRepository : RepositoryBase, IPreferenciaDeColunaRepository
    {
        /// <summary>
        /// The user's column settings for one screen.
        /// </summary>
        public List<PreferenciaDeColunaBO> Lista(int idUsuario, string nomeDaTela)
        {
            // User and screen must both match exactly; an unknown pair yields an empty list, not
            // null.
            return Db.GetTable<PreferenciaDeColuna>()
                .Where(p => p.IdUsuario == idUsuario && p.NomeDaTela == nomeDaTela)
                .OrderBy(p => p.Id)
                .Select(p => new PreferenciaDeColunaBO
                {
                    Id = p.Id,
                    TimeStamp = p.TimeStamp,
                    IdUsuario = p.IdUsuario,
                    NomeDaTela = p.NomeDaTela,
                    NomeDaColuna = p.NomeDaColuna,
                    IsVisivel = p.IsVisivel
                })
                .ToList();
        }
    }
}
