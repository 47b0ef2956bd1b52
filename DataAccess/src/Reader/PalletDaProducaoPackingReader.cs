using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Pallets of the packing production: those of an order, one by id, and the highest number
    /// used in a packing house.
    /// </summary>
    public class PalletDaProducaoPackingReader : BasicReader
    {
        private IQueryable<PalletDaProducaoPackingDTO> QueryPallets
        {
            get
            {
                return Db.GetTable<PalletDaProducaoPackingEntity>().Select(p => new PalletDaProducaoPackingDTO
                {
                    Id = p.Id,
                    IdOrdemDeProducao = p.IdOrdemDeProducao,
                    IdFichaTecnica = p.IdFichaTecnica,
                    Numero = p.Numero,
                    Caixas = p.Caixas
                });
            }
        }

        public List<PalletDaProducaoPackingDTO> ListaPalletsDaProducao(int idOrdem)
        {
            return QueryPallets.Where(p => p.IdOrdemDeProducao == idOrdem).OrderBy(p => p.Numero).ToList();
        }

        /// <summary>
        /// Null when there is no such pallet.
        /// </summary>
        public PalletDaProducaoPackingDTO ConsultaPalletDaProducao(int idPallet)
        {
            return QueryPallets.FirstOrDefault(p => p.Id == idPallet);
        }

        /// <summary>
        /// 0 when the packing house has no pallet yet.
        /// </summary>
        public int ConsultaMaiorNumeroDoPallet(int idPackingHouse)
        {
            return (from pallet in Db.GetTable<PalletDaProducaoPackingEntity>()
                    join ordem in Db.GetTable<OrdemDeProducaoPackingEntity>() on pallet.IdOrdemDeProducao equals ordem.Id
                    where ordem.IdPackingHouse == idPackingHouse
                    select (int?)pallet.Numero).Max() ?? 0;
        }
    }
}
