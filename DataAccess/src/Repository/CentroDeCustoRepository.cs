/*
 * Reads, saves and deletes cost centres, projected from the table into CentroDeCustoBO. Consulta
 * by Id answers from the pool after either CriaPool overload; the lists and the look-up by origin
 * always query the table. Saves and deletes only queue changes on Db for the caller's
 * SubmitChanges. Both save paths copy the BO through adapta and attach its EntityChanged handler
 * to the row's PropertyChanged.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Cost centres. After CriaPool the centres (all, or the given ones) are read once and the
    /// look-ups by id answer from memory. A centre may belong to an origin record (a livestock
    /// location, for instance), by which it can be read and deleted.
    /// </summary>
    public class CentroDeCustoRepository : RepositoryBase, ICentroDeCustoRepository
    {
        /// <summary>
        /// Null until a CriaPool overload runs. It then holds either every centre or only the
        /// requested ones, and each CriaPool call replaces it rather than adding to it.
        /// </summary>
        private Dictionary<int, CentroDeCustoBO> pool;

        private IQueryable<CentroDeCustoBO> QueryCentros
        {
            get
            {
                // The BO's IdUnidade is filled from the IdUnidadeDeNegocio column, and adapta
                // writes it back to the same column.
                return from centro in Db.GetTable<CentroDeCustoEntity>()
                       select new CentroDeCustoBO
                       {
                           Id = centro.Id,
                           TimeStamp = centro.TimeStamp,
                           Nome = centro.Nome,
                           Tipo = centro.Tipo,
                           Ativo = centro.Ativo,
                           IdUnidade = centro.IdUnidadeDeNegocio,
                           IdUnidadeDeMedida = centro.IdUnidadeDeMedida,
                           Capacidade = centro.Capacidade,
                           QuantidadeProduzida = centro.QuantidadeProduzida,
                           Origem = centro.Origem,
                           IdOrigem = centro.IdOrigem,
                           IdEmpresa = centro.IdEmpresa,
                           IdItemDeEstoque = centro.IdItemDeEstoque,
                           Periodo = centro.Periodo
                       };
            }
        }

        public void CriaPool()
        {
            pool = QueryCentros.ToDictionary(c => c.Id);
        }

        public void CriaPool(IEnumerable<int> idsCentrosDeCustos)
        {
            // The ids are copied into a list so that Contains can be translated into an SQL IN
            // filter. An empty list gives an empty pool, after which every Consulta by Id returns
            // null.
            var ids = idsCentrosDeCustos.ToList();
            pool = QueryCentros.Where(c => ids.Contains(c.Id)).ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Null when there is no such centre (or, after CriaPool, when it is not in the pool).
        /// </summary>
        public CentroDeCustoBO Consulta(int idCentroDeCusto)
        {
            // With a pool, an Id outside it yields null even if the row exists, so a pool built
            // from a subset limits the look-ups to that subset.
            if (pool != null)
            {
                CentroDeCustoBO centro;
                return pool.TryGetValue(idCentroDeCusto, out centro) ? centro : null;
            }
            return QueryCentros.FirstOrDefault(c => c.Id == idCentroDeCusto);
        }

        /// <summary>
        /// The centre of the origin record; null when it has none.
        /// </summary>
        public CentroDeCustoBO Consulta(string origem, int idOrigem)
        {
            // The Id is selected as int? so that no match gives null instead of 0. If several
            // centres share the origin, no order is set, so whichever row the database returns
            // first is used. The second query reads that centre through the projection and ignores
            // the pool.
            var id = Db.GetTable<CentroDeCustoEntity>().Where(c => c.Origem == origem && c.IdOrigem == idOrigem).Select(c => (int?)c.Id).FirstOrDefault();
            return id.HasValue ? QueryCentros.FirstOrDefault(c => c.Id == id.Value) : null;
        }

        /// <summary>
        /// Every cost centre, by name.
        /// </summary>
        public List<CentroDeCustoBO> Lista()
        {
            return QueryCentros.OrderBy(c => c.Nome).ToList();
        }

        public List<CentroDeCustoBO> Lista(IEnumerable<int> idsCentrosDeCustos)
        {
            var ids = idsCentrosDeCustos.ToList();
            // Only the given centres, ordered by name. Ids with no centre are simply absent from
            // the list.
            return QueryCentros.Where(c => ids.Contains(c.Id)).OrderBy(c => c.Nome).ToList();
        }

        public void Salva(CentroDeCustoBO centroDeCusto)
        {
            var table = Db.GetTable<CentroDeCustoEntity>();

            // Id 0 queues a new centre. Any other Id must exist or the save throws.
            if (centroDeCusto.Id == 0)
            {
                var entity = new CentroDeCustoEntity(); adapta(centroDeCusto, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += centroDeCusto.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(c => c.Id == centroDeCusto.Id);
                if (entity == null) throw new Exception("Centro de custos não encontrado!");
                adapta(centroDeCusto, entity);
                entity.PropertyChanged += centroDeCusto.EntityChanged;
            }
        }

        public void Exclui(int idCentroDeCusto)
        {
            var table = Db.GetTable<CentroDeCustoEntity>();
            var entity = table.FirstOrDefault(c => c.Id == idCentroDeCusto);
            if (entity == null) throw new Exception("Centro de custos não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Deletes the centre of the origin record, if it has one.
        /// </summary>
        public void Exclui(string origem, int idOrigem)
        {
            // Every centre of the origin record is queued for deletion. When none is found,
            // nothing is queued and no error is raised.
            var table = Db.GetTable<CentroDeCustoEntity>();
            table.DeleteAllOnSubmit(table.Where(c => c.Origem == origem && c.IdOrigem == idOrigem).ToList());
        }

        /// <summary>
        /// Both save paths use this method, so inserts and updates write the same columns.
        /// </summary>
        private void adapta(CentroDeCustoBO bo, CentroDeCustoEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.Tipo = bo.Tipo;
            entity.Ativo = bo.Ativo;
            entity.IdUnidadeDeNegocio = bo.IdUnidade;
            entity.IdUnidadeDeMedida = bo.IdUnidadeDeMedida;
            entity.Capacidade = bo.Capacidade;
            entity.QuantidadeProduzida = bo.QuantidadeProduzida;
            entity.Origem = bo.Origem;
            entity.IdOrigem = bo.IdOrigem;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdItemDeEstoque = bo.IdItemDeEstoque;
            entity.Periodo = bo.Periodo;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
