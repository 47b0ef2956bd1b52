/*
 * Builds one reusable query of crops, each left-joined three times to the chart of accounts for
 * its formation, CMV and revenue accounts. A crop whose account id is empty or matches no account
 * still appears, with that account's classification and name left null. The single lookup, the
 * full list and the per-year list all filter or sort this same query. The database runs it only
 * when they call FirstOrDefault or ToList.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the crops with the classification and name of their formation, CMV and revenue
    /// accounts.
    /// </summary>
    public class CulturaReader : BasicReader
    {
        /// <summary>
        /// Each read of this property builds a new, not yet executed query, and the same account
        /// table feeds all three joins.
        /// </summary>
        private IQueryable<CulturaDTO> QueryCulturas
        {
            get
            {
                var contas = Db.GetTable<ContaContabilEntity>();
                return from cultura in Db.GetTable<CulturaEntity>()
                       join formacao in contas on cultura.IdContaCulturasEmFormacao equals formacao.Id into formacoes
                       from formacao in formacoes.DefaultIfEmpty()
                       join cmv in contas on cultura.IdContaCmv equals cmv.Id into cmvs
                       from cmv in cmvs.DefaultIfEmpty()
                       join receita in contas on cultura.IdContaDeReceita equals receita.Id into receitas
                       from receita in receitas.DefaultIfEmpty()
                       select new CulturaDTO
                       {
                           // IdContaCulturasEmFormacao and IdContaDeCulturasEmFormacao both
                           // receive the crop's formation account id.
                           Id = cultura.Id,
                           Nome = cultura.Nome,
                           Comercial = cultura.Comercial,
                           Cobertura = cultura.Cobertura,
                           Ativo = cultura.Ativo,
                           IdUnidadeDeMedida = cultura.IdUnidadeDeMedida,
                           FatorDeConversaoBushelSaca = cultura.FatorDeConversaoBushelSaca,
                           PesoEspecifico = cultura.PesoEspecifico,
                           IdContaCulturasEmFormacao = cultura.IdContaCulturasEmFormacao,
                           IdContaDeCulturasEmFormacao = cultura.IdContaCulturasEmFormacao,
                           IdContaCmv = cultura.IdContaCmv,
                           IdContaDeReceita = cultura.IdContaDeReceita,
                           ClassificacaoDaContaDeCulturasEmFormacao = formacao.Classificacao,
                           NomeDaContaDeCulturasEmFormacao = formacao.Nome,
                           ClassificacaoDaContaDeCmv = cmv.Classificacao,
                           NomeDaContaDeCmv = cmv.Nome,
                           ClassificacaoDaContaDeReceita = receita.Classificacao,
                           NomeDaContaDeReceita = receita.Nome
                       };
            }
        }

        public CulturaDTO ConsultaCultura(int idCultura)
        {
            // Returns null when no crop has this id.
            return QueryCulturas.FirstOrDefault(c => c.Id == idCultura);
        }

        public List<CulturaDTO> ListaCulturas()
        {
            // Every crop, active or not, is returned and sorted by name.
            return QueryCulturas.OrderBy(c => c.Nome).ToList();
        }

        /// <summary>
        /// The crops planted in at least one field of the agricultural year.
        /// </summary>
        public List<CulturaDTO> ListaCulturasDoAnoAgricola(int idAnoAgricola)
        {
            // idsCulturas is kept as a query, not a list, so Contains becomes a subquery in the
            // database. A crop planted in several fields of the year still appears once, because
            // the filter runs over crops.
            var idsCulturas = Db.GetTable<Lavoura>().Where(l => l.IdAnoAgricola == idAnoAgricola).Select(l => l.IdCultura);
            return QueryCulturas.Where(c => idsCulturas.Contains(c.Id)).OrderBy(c => c.Nome).ToList();
        }
    }
}
