/*
 * Loads one crop year's grain loads for a crop in a single joined query, ordered by departure
 * date. The query adds place, lot, producer and crop names, casts the weights to int and computes
 * the final weight difference. The list is wrapped in a RomaneiosDTO and passed through its
 * Normaliza step before being returned.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the grain loads (romaneios) of a crop year and crop with their places, lot and
    /// producer, normalized for sending.
    /// </summary>
    public class RomaneiosReader : BasicReader
    {
        /// <remarks>
        /// The Romaneio mapping of Domain.entity has no harvest (Safra) column, so the harvest
        /// cannot narrow the list; every load of the crop year and crop is listed.
        /// </remarks>
        public RomaneiosDTO Lista(int idAnoAgricola, string safra, int idCultura)
        {
            // Item is the only inner join, because the crop filter goes through the item. The
            // other joins are left joins, so their names may be null. Loads with the same
            // departure date come out in id order.
            var itens = (from romaneio in Db.GetTable<Romaneio>()
                         join item in Db.GetTable<ItemDeEstoqueEntity>() on romaneio.IdItemDeEstoque equals item.Id
                         join origem in Db.GetTable<LocalDeArmazenagemEntity>() on romaneio.IdLocalOrigem equals origem.Id into origens
                         from origem in origens.DefaultIfEmpty()
                         join destino in Db.GetTable<LocalDeArmazenagemEntity>() on romaneio.IdLocalDestino equals destino.Id into destinos
                         from destino in destinos.DefaultIfEmpty()
                         join lote in Db.GetTable<LoteDeEstoqueEntity>() on romaneio.IdLote equals lote.Id into lotes
                         from lote in lotes.DefaultIfEmpty()
                         join produtor in Db.GetTable<ClienteFornecedorEntity>() on romaneio.IdProdutor equals produtor.Id into produtores
                         from produtor in produtores.DefaultIfEmpty()
                         join cultura in Db.GetTable<CulturaEntity>() on item.IdCultura equals cultura.Id into culturas
                         from cultura in culturas.DefaultIfEmpty()
                         where romaneio.IdAnoAgricola == idAnoAgricola && item.IdCultura == idCultura
                         orderby romaneio.DataDaSaida, romaneio.Id
                         select new RomaneiosDTO.Item
                         {
                             // DiferencaPesosLiquidosFinais is computed from the uncast final
                             // weights, not from the two int fields, so it need not equal their
                             // difference.
                             Id = romaneio.Id,
                             NumeroNotaFiscalOrigem = romaneio.NumeroNotaFiscalOrigem,
                             NumeroNotaFiscalDestino = romaneio.NumeroNotaFiscalDestino,
                             DataDaSaida = romaneio.DataDaSaida,
                             DataDaEntrada = romaneio.DataDaEntrada,
                             PesoLiquidoOrigem = (int)romaneio.PesoLiquidoOrigem,
                             PesoLiquidoDestino = (int)romaneio.PesoLiquidoDestino,
                             PesoLiquidoFinalOrigem = (int)romaneio.PesoLiquidoFinalOrigem,
                             PesoLiquidoFinalDestino = (int)romaneio.PesoLiquidoFinalDestino,
                             DiferencaPesosLiquidosFinais = romaneio.PesoLiquidoFinalDestino - romaneio.PesoLiquidoFinalOrigem,
                             IdDeterminacaoDeUmidade = romaneio.IdDeterminacaoDeUmidade,
                             IdAutorizacaoDePagamentoDoFrete = romaneio.IdAutorizacaoDePagamentoDoFrete,
                             IdCultura = item.IdCultura,
                             IdProdutor = romaneio.IdProdutor,
                             IdLocalDeOrigem = romaneio.IdLocalOrigem,
                             Finalidade = romaneio.Finalidade,
                             TipoDeOrigem = romaneio.TipoDeOrigem,
                             NomeDoLocalDeOrigem = origem.Nome,
                             NomeDoLocalDeDestino = destino.Nome,
                             NumeroDoLote = lote.Numero,
                             NomeDoProdutor = produtor.Nome,
                             NomeDaCultura = cultura.Nome
                         }).ToList();

            // Itens is set first because Normaliza works on the DTO that holds them.
            var dto = new RomaneiosDTO { Itens = itens };
            dto.Normaliza();
            // The normalised DTO is what callers receive.
            return dto;
        }
    }
}
