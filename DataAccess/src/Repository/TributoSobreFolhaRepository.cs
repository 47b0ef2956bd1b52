/*
 * Loads payroll taxes with their items and the items' cost-centre splits, and queues inserts,
 * updates and deletes on the shared Db context without submitting them. Each read projects the tax
 * rows through QueryTributos and then passes them to carrega, which fills in items and splits with
 * two more queries, however many taxes were read. SalvaTributo matches the stored child rows to
 * the BO by Id. It also wires PropertyChanged handlers so that keys set at submit reach the rows
 * still pending. ExcluiTributos removes splits, items and taxes by tax Id.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Payroll taxes with their items (one per eSocial revenue) and each item's split over cost
    /// centres. Saving queues the writes for the caller's SubmitChanges: new Ids go from the tax
    /// to its items and from the items to their splits through the BOs' change events, and from
    /// them to the rows still waiting to be inserted.
    /// </summary>
    public class TributoSobreFolhaRepository : RepositoryBase, ITributoSobreFolhaRepository
    {
        /// <summary>
        /// Projects the tax rows alone; items and splits are added afterwards by carrega.
        /// </summary>
        private IQueryable<TributoSobreFolhaBO> QueryTributos
        {
            get
            {
                return from t in Db.GetTable<TributoSobreFolhaEntity>()
                       select new TributoSobreFolhaBO
                       {
                           Id = t.Id,
                           TimeStamp = t.TimeStamp,
                           IdEmpresa = t.IdEmpresa,
                           AnoDeCompetencia = t.AnoDeCompetencia,
                           MesDeCompetencia = t.MesDeCompetencia,
                           DataDeLancamento = t.DataDeLancamento,
                           DataDeVencimento = t.DataDeVencimento,
                           Valor = t.Valor
                       };
            }
        }

        /// <summary>
        /// Null when there is no such tax.
        /// </summary>
        public TributoSobreFolhaBO ConsultaTributo(int idTributoSobreFolha)
        {
            // The list holds at most one tax, so carrega reads only its children; an empty list
            // skips those queries and FirstOrDefault yields null.
            return carrega(QueryTributos.Where(t => t.Id == idTributoSobreFolha).ToList()).FirstOrDefault();
        }

        public void ExcluiTributos(IEnumerable<int> ids_lista)
        {
            // Distinct keeps duplicate ids out of the IN lists; an empty list matches no rows, so
            // nothing is queued.
            var ids = ids_lista.Distinct().ToList();
            var rateios = Db.GetTable<RateioDeTributoSobreFolhaEntity>();
            // Splits are queued first, then items, then taxes, so the child rows that refer to a
            // tax go with it; each query is read into a list before its deletion is queued.
            rateios.DeleteAllOnSubmit(rateios.Where(r => ids.Contains(r.IdTributoSobreFolha)).ToList());
            var itens = Db.GetTable<ItemDeTributoSobreFolhaEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => ids.Contains(i.IdTributoSobreFolha)).ToList());
            var tributos = Db.GetTable<TributoSobreFolhaEntity>();
            tributos.DeleteAllOnSubmit(tributos.Where(t => ids.Contains(t.Id)).ToList());
        }

        public List<TributoSobreFolhaBO> ListaTributos(IEnumerable<int> ids_lista)
        {
            var ids = ids_lista.Distinct().ToList();
            // Ids with no stored tax are simply absent, and the result follows Id order, not the
            // input order: [5, 3, 5, 9] with no tax 9 gives taxes 3 and 5.
            return carrega(QueryTributos.Where(t => ids.Contains(t.Id)).OrderBy(t => t.Id).ToList());
        }

        /// <summary>
        /// The company's taxes of that competence (year and month).
        /// </summary>
        public List<TributoSobreFolhaBO> ListaTributos(int idEmpresa, int anoDeCompetenciaAnterior, int mesDeCompetenciaAnterior)
        {
            // Filters on exactly the year and month passed in; nothing here shifts them to an
            // earlier competence.
            return carrega(QueryTributos.Where(t => t.IdEmpresa == idEmpresa && t.AnoDeCompetencia == anoDeCompetenciaAnterior && t.MesDeCompetencia == mesDeCompetenciaAnterior).OrderBy(t => t.Id).ToList());
        }

        /// <summary>
        /// Writes the tax and makes its stored items and splits exactly the BO's: new ones are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaTributo(TributoSobreFolhaBO tributo)
        {
            var table = Db.GetTable<TributoSobreFolhaEntity>();
            TributoSobreFolhaEntity entity;

            // Id 0 marks a new tax and queues a fresh row; any other Id must be stored, or the
            // method throws before touching any row.
            if (tributo.Id == 0)
            {
                entity = new TributoSobreFolhaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(t => t.Id == tributo.Id);
                if (entity == null) throw new Exception("Tributo não encontrado!");
            }
            entity.IdEmpresa = tributo.IdEmpresa;
            entity.AnoDeCompetencia = tributo.AnoDeCompetencia;
            entity.MesDeCompetencia = tributo.MesDeCompetencia;
            entity.DataDeLancamento = tributo.DataDeLancamento;
            entity.DataDeVencimento = tributo.DataDeVencimento;
            entity.Valor = tributo.Valor;
            Copia(tributo.TimeStamp, entity.TimeStamp);
            // Attached after the fields are copied, so the BO hears only later changes to the row,
            // such as the Id set when the insert is submitted.
            entity.PropertyChanged += tributo.EntityChanged;

            var tabelaDeItens = Db.GetTable<ItemDeTributoSobreFolhaEntity>();
            var tabelaDeRateios = Db.GetTable<RateioDeTributoSobreFolhaEntity>();
            // A new tax has nothing stored, so both dictionaries start empty; otherwise they hold
            // all the tax's stored items and splits by Id. Each entry the BO claims is removed,
            // and the leftovers are deleted at the end.
            var itensGravados = tributo.Id == 0 ? new Dictionary<int, ItemDeTributoSobreFolhaEntity>() : tabelaDeItens.Where(i => i.IdTributoSobreFolha == tributo.Id).ToDictionary(i => i.Id);
            var rateiosGravados = tributo.Id == 0 ? new Dictionary<int, RateioDeTributoSobreFolhaEntity>() : tabelaDeRateios.Where(r => r.IdTributoSobreFolha == tributo.Id).ToDictionary(r => r.Id);

            foreach (var item in tributo.Itens)
            {
                // For a new tax this is still 0; the handlers below carry the real Id once the tax
                // gets it.
                item.IdTributoSobreFolha = tributo.Id;
                ItemDeTributoSobreFolhaEntity linha;
                if (item.Id == 0)
                {
                    linha = new ItemDeTributoSobreFolhaEntity();
                    tabelaDeItens.InsertOnSubmit(linha);
                }
                else
                {
                    // A nonzero Id must be one of this tax's stored items; another tax's item, or
                    // an Id already claimed earlier in the loop, throws.
                    if (!itensGravados.TryGetValue(item.Id, out linha)) throw new Exception(string.Format("Item {0} do tributo não encontrado!", item.Id));
                    itensGravados.Remove(item.Id);
                }
                linha.IdTributoSobreFolha = item.IdTributoSobreFolha;
                linha.IdReceitaESocial = item.IdReceitaESocial;
                linha.Valor = item.Valor;
                Copia(item.TimeStamp, linha.TimeStamp);

                var registroDoItem = linha;
                var itemDoTributo = item;
                // When the item BO's IdTributoSobreFolha changes, for example from 0 to a new tax
                // Id of 57, the pending item row takes 57 too.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDoTributo.IdTributoSobreFolha)) registroDoItem.IdTributoSobreFolha = itemDoTributo.IdTributoSobreFolha; };
                linha.PropertyChanged += item.EntityChanged;

                foreach (var rateio in item.Rateios)
                {
                    // The split takes the item's current Ids, 0 for a new item or a new tax; the
                    // handlers below replace them later.
                    rateio.IdItemDeTributoSobreFolha = item.Id;
                    rateio.IdTributoSobreFolha = item.IdTributoSobreFolha;
                    RateioDeTributoSobreFolhaEntity registro;
                    if (rateio.Id == 0)
                    {
                        registro = new RateioDeTributoSobreFolhaEntity();
                        tabelaDeRateios.InsertOnSubmit(registro);
                    }
                    else
                    {
                        // rateiosGravados spans the splits of every item of the tax, so a split is
                        // found whichever item now holds it; an unknown or repeated Id throws.
                        if (!rateiosGravados.TryGetValue(rateio.Id, out registro)) throw new Exception(string.Format("Rateio {0} do tributo não encontrado!", rateio.Id));
                        rateiosGravados.Remove(rateio.Id);
                    }
                    registro.IdTributoSobreFolha = rateio.IdTributoSobreFolha;
                    registro.IdItemDeTributoSobreFolha = rateio.IdItemDeTributoSobreFolha;
                    registro.IdCentroDeCustos = rateio.IdCentroDeCustos;
                    registro.Valor = rateio.Valor;
                    Copia(rateio.TimeStamp, registro.TimeStamp);

                    var registroDoRateio = registro;
                    var rateioDoItem = rateio;
                    // Subscribed on the item, not the split: when the item learns the tax Id, both
                    // the split BO and its pending row take it.
                    item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDoTributo.IdTributoSobreFolha)) { rateioDoItem.IdTributoSobreFolha = itemDoTributo.IdTributoSobreFolha; registroDoRateio.IdTributoSobreFolha = itemDoTributo.IdTributoSobreFolha; } };
                    // When the split's item Id changes, for example once a new item row gets its
                    // Id, the pending split row takes the new value.
                    rateio.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(rateioDoItem.IdItemDeTributoSobreFolha)) registroDoRateio.IdItemDeTributoSobreFolha = rateioDoItem.IdItemDeTributoSobreFolha; };
                    registro.PropertyChanged += rateio.EntityChanged;
                }
            }

            // Rows the BO no longer holds are deleted, splits queued before items; Any() skips the
            // call when nothing is left.
            if (rateiosGravados.Any()) tabelaDeRateios.DeleteAllOnSubmit(rateiosGravados.Values);
            if (itensGravados.Any()) tabelaDeItens.DeleteAllOnSubmit(itensGravados.Values);
        }

        /// <summary>
        /// Reads the items and splits of all the taxes in two queries.
        /// </summary>
        private List<TributoSobreFolhaBO> carrega(List<TributoSobreFolhaBO> tributos)
        {
            // With no taxes there are no ids, so the child queries are skipped and the same empty
            // list comes back.
            if (!tributos.Any()) return tributos;

            var ids = tributos.Select(t => t.Id).ToList();
            // Both child queries filter by tax id and are read into memory before grouping: items
            // by tax, splits by item, each group in Id order.
            var itens = Db.GetTable<ItemDeTributoSobreFolhaEntity>().Where(i => ids.Contains(i.IdTributoSobreFolha)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdTributoSobreFolha);
            var rateios = Db.GetTable<RateioDeTributoSobreFolhaEntity>().Where(r => ids.Contains(r.IdTributoSobreFolha)).OrderBy(r => r.Id).ToList().ToLookup(r => r.IdItemDeTributoSobreFolha);

            // A tax or item with no children gets an empty sequence from the lookup, so
            // AdicionaItens and AdicionaRateios receive empty lists, not null.
            foreach (var tributo in tributos)
                tributo.AdicionaItens(itens[tributo.Id].Select(i =>
                {
                    var item = new TributoSobreFolhaBO.Item
                    {
                        Id = i.Id,
                        TimeStamp = i.TimeStamp,
                        IdTributoSobreFolha = i.IdTributoSobreFolha,
                        IdReceitaESocial = i.IdReceitaESocial,
                        Valor = i.Valor
                    };
                    item.AdicionaRateios(rateios[i.Id].Select(r => new TributoSobreFolhaBO.Rateio
                    {
                        Id = r.Id,
                        TimeStamp = r.TimeStamp,
                        IdTributoSobreFolha = r.IdTributoSobreFolha,
                        IdItemDeTributoSobreFolha = r.IdItemDeTributoSobreFolha,
                        IdCentroDeCustos = r.IdCentroDeCustos,
                        Valor = r.Valor
                    }).ToList());
                    return item;
                }).ToList());

            return tributos;
        }
    }
}
