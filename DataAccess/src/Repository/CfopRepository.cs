/*
 * Reads fiscal operation codes through one projection of the CFOP table into CfopBO. It fetches
 * one code by Id or lists the codes flagged as usable on service invoices, and has no write
 * methods.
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
    /// Fiscal operation codes (CFOP).
    /// </summary>
    public class CfopRepository : RepositoryBase, ICfopRepository
    {
        private IQueryable<CfopBO> Query
        {
            get
            {
                // Kept as an IQueryable so the filters and ordering applied by the methods below
                // run in SQL.
                return from e in Db.GetTable<CfopEntity>()
                       select new CfopBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           ForaDoEstado = e.ForaDoEstado,
                           UtilizavelEmNFSe = e.UtilizavelEmNFSe,
                           UtilizavelEmCTe = e.UtilizavelEmCTe,
                           CreditoIcms = e.CreditoIcms,
                           CreditoIcmsST = e.CreditoIcmsST,
                           CreditoIpi = e.CreditoIpi,
                           Natureza = e.Natureza
                       };
            }
        }

        /// <summary>
        /// Null when there is no such CFOP.
        /// </summary>
        public CfopBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// The CFOPs that may be used on service invoices, by code.
        /// </summary>
        public List<CfopBO> ListaCfopsUtilizaveisEmNFSe()
        {
            // Only the UtilizavelEmNFSe flag is tested; the other usage and credit flags play no
            // part. The list is ordered by Id.
            return Query.Where(e => e.UtilizavelEmNFSe).OrderBy(e => e.Id).ToList();
        }
    }
}
