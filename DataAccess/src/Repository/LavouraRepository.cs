/*
 * Reads and writes fields (lavouras), with an optional pool in memory. Without a pool, each
 * Consulta queries the database. CriaPool loads every field into a dictionary keyed by Id, and
 * Consulta then answers from it until a Salva discards the pool. Saves only queue changes on the
 * shared context for the caller to submit.
 */
using DataAccess.Entity;
using Domain.PlanejamentoAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.entity;

namespace DataAccess.Repository
{
    /// <summary>
    /// Fields (a crop on a plot in one season). After CriaPool every field is read once and the look-ups by id answer from memory.
    /// </summary>
    public class LavouraRepository : RepositoryBase, ILavouraRepository
    {
        /// <summary>
        /// Null until CriaPool runs, and null again after a Salva; while set, it is a snapshot of
        /// the table at the moment it was read.
        /// </summary>
        private Dictionary<int, LavouraBO> pool;

        /// <summary>
        /// Maps each column of the Lavoura row onto the BO; adapta writes the same columns back,
        /// with TimeStamp going through Copia.
        /// </summary>
        private IQueryable<LavouraBO> Query
        {
            get
            {
                return from e in Db.GetTable<Lavoura>()
                       select new LavouraBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdAnoAgricola = e.IdAnoAgricola,
                           Safra = e.Safra,
                           IdFazenda = e.IdFazenda,
                           IdTalhao = e.IdTalhao,
                           IdCentroDeCusto = e.IdCentroDeCusto,
                           Area = e.Area,
                           OrdemDePlantio = e.OrdemDePlantio,
                           TipoDeCultura = e.TipoDeCultura,
                           IdCultura = e.IdCultura,
                           IdVariedade = e.IdVariedade,
                           Populacao = e.Populacao,
                           Pms = e.Pms,
                           Germinacao = e.Germinacao,
                           CoeficienteDeAjuste = e.CoeficienteDeAjuste,
                           QuantidadeUnitariaDeSementes = e.QuantidadeUnitariaDeSementes,
                           QuantidadeTotalDeSementes = e.QuantidadeTotalDeSementes,
                           Produtividade = e.Produtividade,
                           IdEmpresa = e.IdEmpresa,
                           Situacao = e.Situacao,
                           PercentagemColhida = e.PercentagemColhida,
                           DataDePlantioInicial = e.DataDePlantioInicial,
                           DataDePlantioFinal = e.DataDePlantioFinal,
                           DataMedia = e.DataMedia
                       };
            }
        }

        public void CriaPool()
        {
            // Loads the whole table at once; the snapshot does not see rows changed afterwards by
            // other means.
            pool = Query.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Null when there is no such lavoura.
        /// </summary>
        public LavouraBO Consulta(int id)
        {
            if (pool != null)
            {
                LavouraBO encontrado;
                // With a pool set, an id missing from it yields null without querying the
                // database.
                return pool.TryGetValue(id, out encontrado) ? encontrado : null;
            }
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void Salva(LavouraBO bo)
        {
            var table = Db.GetTable<Lavoura>();

            if (bo.Id == 0)
            {
                // A new field's row is filled before it is queued, and the BO listens to the row's
                // changes so it can learn the Id generated on insert.
                var entity = new Lavoura(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                // An unknown Id throws and leaves the pool as it was, since the pool is cleared
                // only after a successful update or insert.
                if (entity == null) throw new Exception("Registro de lavoura não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
            // Dropping the pool stops Consulta from returning values from before the save;
            // CriaPool must be called again to read from memory.
            pool = null;
        }

        public List<LavouraBO> ListaLavouras(IEnumerable<int> idsLavouras)
        {
            // This ignores the pool and always queries; ids absent from the table are missing from
            // the result, and a repeated id returns one BO.
            var ids = idsLavouras.ToList();
            return Query.Where(e => ids.Contains(e.Id)).ToList();
        }

        public void Salva(IEnumerable<LavouraBO> lavouras)
        {
            // Each field goes through the single Salva, so the pool is dropped once any field is
            // saved; an empty list leaves the pool in place.
            foreach (var lavoura in lavouras) Salva(lavoura);
        }

        private void adapta(LavouraBO bo, Lavoura entity)
        {
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.Safra = bo.Safra;
            entity.IdFazenda = bo.IdFazenda;
            entity.IdTalhao = bo.IdTalhao;
            entity.IdCentroDeCusto = bo.IdCentroDeCusto;
            entity.Area = bo.Area;
            entity.OrdemDePlantio = bo.OrdemDePlantio;
            entity.TipoDeCultura = bo.TipoDeCultura;
            entity.IdCultura = bo.IdCultura;
            entity.IdVariedade = bo.IdVariedade;
            entity.Populacao = bo.Populacao;
            entity.Pms = bo.Pms;
            entity.Germinacao = bo.Germinacao;
            entity.CoeficienteDeAjuste = bo.CoeficienteDeAjuste;
            entity.QuantidadeUnitariaDeSementes = bo.QuantidadeUnitariaDeSementes;
            entity.QuantidadeTotalDeSementes = bo.QuantidadeTotalDeSementes;
            entity.Produtividade = bo.Produtividade;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.Situacao = bo.Situacao;
            entity.PercentagemColhida = bo.PercentagemColhida;
            entity.DataDePlantioInicial = bo.DataDePlantioInicial;
            entity.DataDePlantioFinal = bo.DataDePlantioFinal;
            entity.DataMedia = bo.DataMedia;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
