/*
 * Reads each grain sale contract with its crop year, stock item and client in one query. It then
 * nests the rows in memory: crop years latest first by AnoInicial, items and clients by name,
 * contracts by number. Inner joins drop a contract whose year, item or client row is missing. A
 * node exists only where at least one contract sits under it.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The grain sale contracts as a tree: crop year, item, client, contract.
    /// </summary>
    public class ArvoreDeContratosDeVendaDeGraosReader : BasicReader
    {
        /// <summary>
        /// When there are no contracts, AnosAgricolas is an empty list.
        /// </summary>
        public ArvoreDeContratosDeVendaDeGraosDTO ConsultaArvore()
        {
            // This is the only database round trip; everything after ToList works on these rows.
            var contratos = (from contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>()
                             join ano in Db.GetTable<AnoAgricolaEntity>() on contrato.IdAnoAgricola equals ano.Id
                             join item in Db.GetTable<ItemDeEstoqueEntity>() on contrato.IdItemDeEstoque equals item.Id
                             join cliente in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCliente equals cliente.Id
                             select new
                             {
                                 // AnoInicial is fetched only to order the years; NomeDoAno is
                                 // what the node shows.
                                 contrato.IdAnoAgricola,
                                 ano.AnoInicial,
                                 NomeDoAno = ano.AnoFormatado,
                                 contrato.IdItemDeEstoque,
                                 NomeDoItem = item.Nome,
                                 contrato.IdCliente,
                                 NomeDoCliente = cliente.Nome,
                                 contrato.Id,
                                 contrato.Numero,
                                 contrato.VolumeNegociado
                             }).ToList();

            // Every group key carries the id with the name, so two clients or items with the same
            // name remain distinct nodes. The year key also includes AnoInicial, taken from the
            // same year row, so it adds no extra split. VolumeNegociado is exposed as
            // QuantidadeNegociada on each contract leaf.
            return new ArvoreDeContratosDeVendaDeGraosDTO
            {
                AnosAgricolas = contratos
                    .GroupBy(c => new { c.IdAnoAgricola, c.NomeDoAno, c.AnoInicial })
                    .OrderByDescending(a => a.Key.AnoInicial)
                    .Select(a => new ArvoreDeContratosDeVendaDeGraosDTO.AnoAgricola
                    {
                        IdAnoAgricola = a.Key.IdAnoAgricola,
                        Nome = a.Key.NomeDoAno,
                        ItensDeEstoque = a.GroupBy(c => new { c.IdItemDeEstoque, c.NomeDoItem })
                            .OrderBy(i => i.Key.NomeDoItem)
                            .Select(i => new ArvoreDeContratosDeVendaDeGraosDTO.ItemDeEstoque
                            {
                                IdItemDeEstoque = i.Key.IdItemDeEstoque,
                                Nome = i.Key.NomeDoItem,
                                Clientes = i.GroupBy(c => new { c.IdCliente, c.NomeDoCliente })
                                    .OrderBy(c => c.Key.NomeDoCliente)
                                    .Select(c => new ArvoreDeContratosDeVendaDeGraosDTO.Cliente
                                    {
                                        IdCliente = c.Key.IdCliente,
                                        Nome = c.Key.NomeDoCliente,
                                        Contratos = c.OrderBy(k => k.Numero)
                                            .Select(k => new ArvoreDeContratosDeVendaDeGraosDTO.Contrato { IdContrato = k.Id, Numero = k.Numero, QuantidadeNegociada = k.VolumeNegociado })
                                            .ToList()
                                    }).ToList()
                            }).ToList()
                    }).ToList()
            };
        }
    }
}
