/*
 * Builds the two unexecuted queries this reader works from: one for shipments with the names of
 * their origin packing house and destination warehouse, and one for the pallets loaded on
 * shipments. Both return IQueryable, so nothing reaches the database until a caller enumerates
 * them. Any filter or order a caller adds is sent to the database along with them.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class ExpedicaoPackingReader
    {
        /// <summary>
        /// Shipments with the names of the packing house they leave and the warehouse they go to.
        /// </summary>
        private IQueryable<ExpedicaoPackingDTO> QueryExpedicoes
        {
            get
            {
                // Both joins are left joins, so a shipment whose packing house or warehouse Id
                // matches no row is still returned, with that name left empty.
                return from expedicao in Db.GetTable<ExpedicaoPackingEntity>()
                       join packing in Db.GetTable<PackingHouseEntity>() on expedicao.IdPackingHouseDeOrigem equals packing.Id into packings
                       from packing in packings.DefaultIfEmpty()
                       join armazem in Db.GetTable<LocalDeArmazenagemEntity>() on expedicao.IdArmazemDeDestino equals armazem.Id into armazens
                       from armazem in armazens.DefaultIfEmpty()
                       select new ExpedicaoPackingDTO
                       {
                           Id = expedicao.Id,
                           TimeStamp = expedicao.TimeStamp,
                           DataDeEmissao = expedicao.DataDeEmissao,
                           IdOrdemDeProducao = expedicao.IdOrdemDeProducao,
                           IdPackingHouseDeOrigem = expedicao.IdPackingHouseDeOrigem,
                           NomeDaPackingHouseDeOrigem = packing.Nome,
                           IdArmazemDeDestino = expedicao.IdArmazemDeDestino,
                           NomeDoArmazemDeDestino = armazem.Nome,
                           IdMotorista = expedicao.IdMotorista,
                           PlacaDoVeiculo = expedicao.PlacaDoVeiculo
                       };
            }
        }

        private IQueryable<ExpedicaoPackingDTO.PalletDTO> QueryPallets
        {
            get
            {
                // Maps pallets one to one with no join or filter; IdExpedicao is what ties each
                // pallet to its shipment, and the source column NumeroDeCaixas is exposed as
                // Caixas.
                return from pallet in Db.GetTable<PalletDaExpedicaoPackingEntity>()
                       select new ExpedicaoPackingDTO.PalletDTO
                       {
                           Id = pallet.Id,
                           IdExpedicao = pallet.IdExpedicao,
                           NumeroDoPallet = pallet.NumeroDoPallet,
                           DescricaoDoProduto = pallet.DescricaoDoProduto,
                           Caixas = pallet.NumeroDeCaixas,
                           Volume = pallet.Volume
                       };
            }
        }
    }
}
