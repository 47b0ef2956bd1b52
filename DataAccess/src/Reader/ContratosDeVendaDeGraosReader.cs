/*
 * Runs one database query that joins each contract of the crop year to its year, company, client
 * and stock item, and to its broker by a left join. It also computes four sums per contract over
 * the outgoing invoice items linked to that contract. Delivered volume counts items whose invoice
 * has a delivery confirmation date or waives confirmation, and in-transit volume counts the rest.
 * The invoiced volume is then filled in memory from those two. The result is ordered by contract
 * date and then by number.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the grain sale contracts of a crop year with the names of their company, client,
    /// broker and item, and the volumes the sales invoices of each contract carried.
    /// </summary>
    public class ContratosDeVendaDeGraosReader : BasicReader
    {
        /// <summary>
        /// Returns a DTO that wraps the list. A crop year with no contracts yields an empty list
        /// inside the DTO rather than null.
        /// </summary>
        public ContratosDeVendaDeGraosDTO ListaContratosDoAno(int idAnoAgricola)
        {
            // The year, company, client and item joins are inner joins, so a contract whose row is
            // missing in any of those tables is left out. The broker join is a left join, so
            // contracts without a broker are still listed.
            var contratos = (from contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>()
                             join ano in Db.GetTable<AnoAgricolaEntity>() on contrato.IdAnoAgricola equals ano.Id
                             join empresa in Db.GetTable<EmpresaEntity>() on contrato.IdEmpresa equals empresa.Id
                             join cliente in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCliente equals cliente.Id
                             join item in Db.GetTable<ItemDeEstoqueEntity>() on contrato.IdItemDeEstoque equals item.Id
                             join corretor in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCorretor equals corretor.Id into corretores
                             from corretor in corretores.DefaultIfEmpty()
                             where contrato.IdAnoAgricola == idAnoAgricola
                             orderby contrato.DataDoContrato, contrato.Numero
                             select new ContratosDeVendaDeGraosDTO.Contrato
                             {
                                 // Each sum selects decimal? so that an empty set sums to null,
                                 // which ?? turns into 0. The volume sums are then truncated by
                                 // the int cast, so 1250.75 delivered becomes 1250. The two volume
                                 // filters are exact opposites, which puts every linked item in
                                 // exactly one of them. The two value sums take all linked items,
                                 // whether or not delivery was confirmed.
                                 Id = contrato.Id,
                                 TimeStamp = contrato.TimeStamp,
                                 IdAnoAgricola = contrato.IdAnoAgricola,
                                 DataDoContrato = contrato.DataDoContrato,
                                 Tipo = contrato.Tipo,
                                 Criterio = contrato.Criterio,
                                 ResponsabilidadeDoFrete = contrato.ResponsabilidadeDoFrete,
                                 Numero = contrato.Numero,
                                 IdEmpresa = contrato.IdEmpresa,
                                 IdCliente = contrato.IdCliente,
                                 IdCorretor = contrato.IdCorretor,
                                 IdItemDeEstoque = contrato.IdItemDeEstoque,
                                 LocalDeEntrega = contrato.LocalDeEntrega,
                                 VolumeNegociado = contrato.VolumeNegociado,
                                 PrecoDeVenda = contrato.PrecoDeVenda,
                                 Custos = contrato.Custos,
                                 Observacoes = contrato.Observacoes,
                                 NumeroDoContratoDoCliente = contrato.NumeroDoContratoDoCliente,
                                 Situacao = contrato.Situacao,
                                 IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio,
                                 DispensaFatura = contrato.DispensaFatura,
                                 NomeDoAnoAgricola = ano.AnoFormatado,
                                 NomeDaEmpresa = empresa.Nome,
                                 NomeDoCliente = cliente.Nome,
                                 NomeDoCorretor = corretor.Nome,
                                 NomeDoItemDeEstoque = item.Nome,
                                 VolumeEntregue = (int)((from i in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                                                         join nota in Db.GetTable<NotaFiscalDeSaidaEntity>() on i.IdNota equals nota.Id
                                                         where i.IdContratoDeVendaDeGraos == contrato.Id
                                                               && (nota.DataDaConfirmacaoDeEntrega != null || nota.DispensaConfirmacao)
                                                         select (decimal?)i.Quantidade).Sum() ?? 0),
                                 VolumeEmTransito = (int)((from i in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                                                           join nota in Db.GetTable<NotaFiscalDeSaidaEntity>() on i.IdNota equals nota.Id
                                                           where i.IdContratoDeVendaDeGraos == contrato.Id
                                                                 && nota.DataDaConfirmacaoDeEntrega == null && !nota.DispensaConfirmacao
                                                           select (decimal?)i.Quantidade).Sum() ?? 0),
                                 ValorBrutoFaturado = (from i in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                                                       where i.IdContratoDeVendaDeGraos == contrato.Id
                                                       select (decimal?)i.ValorTotal).Sum() ?? 0,
                                 ValorLiquidoFaturado = (from i in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                                                         where i.IdContratoDeVendaDeGraos == contrato.Id
                                                         select (decimal?)i.ValorLiquido).Sum() ?? 0
                             }).ToList();
            // Invoiced volume is the sum of the two already truncated volumes, worked out after
            // the query: 100 delivered plus 40 in transit gives 140.
            foreach (var contrato in contratos)
                contrato.VolumeFaturado = contrato.VolumeEntregue + contrato.VolumeEmTransito;
            // Only the contract list is filled in the returned DTO.
            return new ContratosDeVendaDeGraosDTO { Contratos = contratos };
        }
    }
}
