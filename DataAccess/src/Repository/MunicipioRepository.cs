/*
 * Reads and writes municipality rows through the shared Db context. Query projects each
 * MunicipioEntity into a MunicipioBO, and the lookup and list methods add their filter or ordering
 * onto it, so each runs as one database query. Saving and deleting only queue changes on Db, and
 * the rows are written when SubmitChanges is later called on that context. A BO with Id 0 is
 * inserted; any other Id must match a stored row, or an exception is thrown.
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
    /// Municipalities, with their IBGE and TOM codes.
    /// </summary>
    public class MunicipioRepository : RepositoryBase, IMunicipioRepository
    {
        private IQueryable<MunicipioBO> Query
        {
            get
            {
                // The query is deferred: nothing is read until a caller enumerates it with
                // FirstOrDefault or ToList.
                return from e in Db.GetTable<MunicipioEntity>()
                       select new MunicipioBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           CodigoIBGE = e.CodigoIBGE,
                           CodigoTom = e.CodigoTom,
                           IdEstado = e.IdEstado
                       };
            }
        }

        /// <summary>
        /// Null when there is no such município.
        /// </summary>
        public MunicipioBO ConsultaMunicipio(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// Runs the same query as ConsultaMunicipio.
        /// </summary>
        public MunicipioBO ConsultaMunicipioSemUsarCache(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public MunicipioBO ConsultaMunicipioPeloCodigoIbge(string codigoIBGE)
        {
            // If several rows share the code, the first row the database returns is used, since no
            // ordering is applied; no match gives null.
            return Query.FirstOrDefault(e => e.CodigoIBGE == codigoIBGE);
        }

        public List<MunicipioBO> ListaMunicipios()
        {
            return Query.OrderBy(e => e.Nome).ToList();
        }

        public void SalvaMunicipio(MunicipioBO bo)
        {
            var table = Db.GetTable<MunicipioEntity>();

            if (bo.Id == 0)
            {
                // The entity is subscribed only after adapta, so copying the BO's values doesn't
                // raise bo.EntityChanged; only later changes to the entity reach the BO.
                var entity = new MunicipioEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                // Throws before anything is queued, so an update of a row that is gone is reported
                // rather than turned into an insert.
                if (entity == null) throw new Exception("Registro de município não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void ExcluiMunicipio(int id)
        {
            var table = Db.GetTable<MunicipioEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de município não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        private void adapta(MunicipioBO bo, MunicipioEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.CodigoIBGE = bo.CodigoIBGE;
            entity.CodigoTom = bo.CodigoTom;
            entity.IdEstado = bo.IdEstado;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
