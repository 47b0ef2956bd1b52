/*
 * Loads one payroll tax in three queries: the tax, all its split rows and all its items. It then
 * builds the item and split tree in memory. Fetching the splits by tax Id and grouping them by
 * item avoids one query per item.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// One payroll tax with its items (one per eSocial revenue) and each item's split over cost
    /// centres.
    /// </summary>
    public class TributoSobreFolhaReader : BasicReader
    {
        /// <summary>
        /// Null when there is no such tax.
        /// </summary>
        public TributoSobreFolhaDTO ConsultaTributo(int idTributo)
        {
            var tributo = Db.GetTable<TributoSobreFolhaEntity>().FirstOrDefault(t => t.Id == idTributo);
            if (tributo == null) return null;

            // The lookup is keyed by item Id. It returns an empty sequence for an item with no
            // splits, so rateios[i.Id] never throws and yields an empty Rateios list. Within each
            // item, splits keep ascending Id order. A split whose item is not among the loaded
            // items is never read.
            var rateios = Db.GetTable<RateioDeTributoSobreFolhaEntity>().Where(r => r.IdTributoSobreFolha == idTributo).OrderBy(r => r.Id).ToList().ToLookup(r => r.IdItemDeTributoSobreFolha);
            // Items come in ascending Id order. The tax's Valor below is copied as stored, not
            // summed from the items.
            var itens = Db.GetTable<ItemDeTributoSobreFolhaEntity>().Where(i => i.IdTributoSobreFolha == idTributo).OrderBy(i => i.Id).ToList();

            return new TributoSobreFolhaDTO
            {
                Id = tributo.Id,
                TimeStamp = tributo.TimeStamp,
                IdEmpresa = tributo.IdEmpresa,
                AnoDeCompetencia = tributo.AnoDeCompetencia,
                MesDeCompetencia = tributo.MesDeCompetencia,
                DataDeLancamento = tributo.DataDeLancamento,
                DataDeVencimento = tributo.DataDeVencimento,
                Valor = tributo.Valor,
                Itens = itens.Select(i => new TributoSobreFolhaDTO.Item
                {
                    Id = i.Id,
                    IdReceitaESocial = i.IdReceitaESocial,
                    Valor = i.Valor,
                    Rateios = rateios[i.Id].Select(r => new TributoSobreFolhaDTO.Rateio
                    {
                        Id = r.Id,
                        IdCentroDeCustos = r.IdCentroDeCustos,
                        IdItemDeTributoSobreFolha = r.IdItemDeTributoSobreFolha,
                        Valor = r.Valor
                    }).ToList()
                }).ToList()
            };
        }
    }
}
