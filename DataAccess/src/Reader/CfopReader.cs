/*
 * Reads CFOP codes through one shared projection. It can list all of them, a given set, or only
 * those usable in CT-e or in NFS-e, each list ordered by id, or fetch one by id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class CfopReader : BasicReader
    {
        public List<CfopDTO> Lista()
        {
            return QueryCfops.OrderBy(c => c.Id).ToList();
        }

        public List<CfopDTO> Lista(IEnumerable<int> idsCfops)
        {
            // idsCfops must not be null, because ToList is called on it. An empty set gives an
            // empty list, and duplicate ids still return each CFOP once.
            var ids = idsCfops.ToList();
            return QueryCfops.Where(c => ids.Contains(c.Id)).OrderBy(c => c.Id).ToList();
        }

        public List<CfopDTO> ListaCfopsUtilizaveisEmCTe()
        {
            return QueryCfops.Where(c => c.UtilizavelEmCTe).OrderBy(c => c.Id).ToList();
        }

        public List<CfopDTO> ListaCfopsUtilizaveisEmNFSe()
        {
            return QueryCfops.Where(c => c.UtilizavelEmNFSe).OrderBy(c => c.Id).ToList();
        }

        /// <summary>
        /// Null when there is no such CFOP.
        /// </summary>
        public CfopDTO Consulta(int idCfop)
        {
            return QueryCfops.FirstOrDefault(c => c.Id == idCfop);
        }

        /// <summary>
        /// Private and unordered; each caller adds its own filter and id ordering on top, and the
        /// result is translated into a single query.
        /// </summary>
        IQueryable<CfopDTO> QueryCfops
        {
            get
            {
                return from cfop in Db.GetTable<CfopEntity>()
                       select new CfopDTO
                       {
                           Id = cfop.Id,
                           TimeStamp = cfop.TimeStamp,
                           Nome = cfop.Nome,
                           ForaDoEstado = cfop.ForaDoEstado,
                           UtilizavelEmNFSe = cfop.UtilizavelEmNFSe,
                           UtilizavelEmCTe = cfop.UtilizavelEmCTe,
                           CreditoIcms = cfop.CreditoIcms,
                           CreditoIcmsST = cfop.CreditoIcmsST,
                           CreditoIpi = cfop.CreditoIpi,
                           Natureza = cfop.Natureza
                       };
            }
        }
    }
}
