/*
 * Looks up one packing shipment by id and, when found, fills its Pallets list with that shipment's
 * pallets sorted by pallet id; an unknown id yields null.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;

namespace DataAccess.Reader
{
    public partial class ExpedicaoPackingReader : RepositoryBase
    {
        public ExpedicaoPackingDTO ConsultaExpedicao(int idExpedicao)
        {
            var queryExpedicao = QueryExpedicoes.Where(e => e.Id == idExpedicao);
            var expedicao = queryExpedicao.FirstOrDefault();
            if (expedicao == null) return null;
            // Pallets are queried only after the shipment is found, so a missing id returns null
            // after a single query.
            var queryPallets = QueryPallets.Where(p => p.IdExpedicao == idExpedicao).OrderBy(p => p.Id);
            expedicao.Pallets = queryPallets.ToList();
            if (expedicao.Pallets == null) expedicao.Pallets = new List<ExpedicaoPackingDTO.PalletDTO>();
            return expedicao;
        }
    }
}
