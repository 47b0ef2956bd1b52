/*
 * Reads grain sale contracts for lists and for a detailed view. QueryProxies is the shared base:
 * it joins crop year, company and client, and computes the delivered and in-transit volumes from
 * the sales-invoice items linked to each contract. The list methods filter that query. Consulta
 * loads the full DTO with its own joins, takes the volumes from QueryProxies, and then loads
 * deliveries, instalments and linked purchases with separate queries.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the grain sale contracts with the names of their company, client, crop year and item,
    /// and the volumes already shipped: what the sales invoices of the contract carried, counted as
    /// delivered once the delivery was confirmed (or its confirmation waived), and in transit
    /// until then.
    /// </summary>
    public class ContratoDeVendaDeGraosReader : BasicReader
    {
        /// <summary>
        /// Situation value that marks a contract as closed; the list filters below compare against
        /// it to exclude closed contracts.
        /// </summary>
        private const string Encerrado = "Encerrado";

        /// <summary>
        /// Crop year, company and client are inner joins, so a contract without any one of them is
        /// absent from every list built on this query. Contracts are ordered by date and then
        /// number.
        /// </summary>
        private IQueryable<ContratoDeVendaDeGraosProxy> QueryProxies
        {
            // Each read returns a new, unexecuted query, so every method composes its own filters
            // on top of it.
            get
            {
                // The two volume subqueries use opposite conditions on the same invoice items. An
                // item counts as delivered when its invoice has a confirmation date or its
                // confirmation is waived, and as in transit otherwise, so each item falls into
                // exactly one of the two.
                return from contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>()
                       join ano in Db.GetTable<AnoAgricolaEntity>() on contrato.IdAnoAgricola equals ano.Id
                       join empresa in Db.GetTable<EmpresaEntity>() on contrato.IdEmpresa equals empresa.Id
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCliente equals cliente.Id
                       orderby contrato.DataDoContrato, contrato.Numero
                       select new ContratoDeVendaDeGraosProxy
                       {
                           // Each volume is a quantity sum cast to decimal? so that no items gives
                           // 0 through ??, and the sum is then converted to int.
                           IdContrato = contrato.Id,
                           Numero = contrato.Numero,
                           NumeroDoContratoDoCliente = contrato.NumeroDoContratoDoCliente,
                           IdAnoAgricola = contrato.IdAnoAgricola,
                           AnoFormatado = ano.AnoFormatado,
                           LocalDeEntrega = contrato.LocalDeEntrega,
                           VolumeNegociado = contrato.VolumeNegociado,
                           VolumeEntregue = (int)((from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                                                   join nota in Db.GetTable<NotaFiscalDeSaidaEntity>() on item.IdNota equals nota.Id
                                                   where item.IdContratoDeVendaDeGraos == contrato.Id
                                                         && (nota.DataDaConfirmacaoDeEntrega != null || nota.DispensaConfirmacao)
                                                   select (decimal?)item.Quantidade).Sum() ?? 0),
                           VolumeEmTransito = (int)((from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                                                     join nota in Db.GetTable<NotaFiscalDeSaidaEntity>() on item.IdNota equals nota.Id
                                                     where item.IdContratoDeVendaDeGraos == contrato.Id
                                                           && nota.DataDaConfirmacaoDeEntrega == null && !nota.DispensaConfirmacao
                                                     select (decimal?)item.Quantidade).Sum() ?? 0),
                           PrecoDeVenda = contrato.PrecoDeVenda,
                           IdEmpresa = contrato.IdEmpresa,
                           IdItemDeEstoque = contrato.IdItemDeEstoque,
                           IdCliente = contrato.IdCliente,
                           NomeDaEmpresa = empresa.Nome,
                           NomeDoCliente = cliente.Nome,
                           Situacao = contrato.Situacao
                       };
            }
        }

        /// <summary>
        /// Covers every contract of the client whose situation is not closed, across all companies,
        /// crop years and items.
        /// </summary>
        public List<ContratoDeVendaDeGraosProxy> ListaContratosNaoEncerradosDoCliente(int idCliente)
        {
            // The filter is added to the base query and runs in the database.
            return QueryProxies.Where(c => c.IdCliente == idCliente && c.Situacao != Encerrado).ToList();
        }

        /// <summary>
        /// All four keys must match; no situation filter is applied, so closed contracts are
        /// included.
        /// </summary>
        public List<ContratoDeVendaDeGraosProxy> ListaContratos(int idEmpresa, int idCliente, int idAnoAgricola, int idItemDeEstoque)
        {
            // The filter is added to the base query and runs in the database.
            return QueryProxies.Where(c => c.IdEmpresa == idEmpresa && c.IdCliente == idCliente && c.IdAnoAgricola == idAnoAgricola && c.IdItemDeEstoque == idItemDeEstoque).ToList();
        }

        /// <summary> Open contracts of the client, crop year and item that still have volume to deliver. </summary>
        public List<ContratoDeVendaDeGraosProxy> ListaContratosComEntregaAutorizada(int idItemDeEstoque, int idCliente, int idAnoAgricola)
        {
            // The key and situation filter runs in SQL, while the volume comparison runs in memory
            // after the first ToList. For example, negotiated 1000 with 600 delivered and 300 in
            // transit is kept (1000 > 900), but with 400 in transit it is excluded (1000 = 1000).
            return QueryProxies.Where(c => c.IdItemDeEstoque == idItemDeEstoque && c.IdCliente == idCliente && c.IdAnoAgricola == idAnoAgricola && c.Situacao != Encerrado)
                .ToList()
                .Where(c => c.VolumeNegociado > c.VolumeEntregue + c.VolumeEmTransito)
                .ToList();
        }

        /// <summary>
        /// Includes contracts in every situation.
        /// </summary>
        public List<ContratoDeVendaDeGraosProxy> ListaContratosDaEmpresaECliente(int idEmpresa, int idCliente)
        {
            // The filter is added to the base query and runs in the database.
            return QueryProxies.Where(c => c.IdEmpresa == idEmpresa && c.IdCliente == idCliente).ToList();
        }

        /// <summary>
        /// Feeds a list of delivery places that have already been used.
        /// </summary>
        public List<string> ListaLocaisDeEntrega()
        {
            // Null and empty places are skipped, duplicates are removed, and the result is sorted
            // in the database's string order.
            return Db.GetTable<ContratoDeVendaDeGraosEntity>()
                .Where(c => c.LocalDeEntrega != null && c.LocalDeEntrega != "")
                .Select(c => c.LocalDeEntrega)
                .Distinct()
                .OrderBy(l => l)
                .ToList();
        }

        /// <summary>
        /// Returns null when the contract is missing or lacks any required related row; otherwise
        /// it returns the DTO with every collection set.
        /// </summary>
        public ContratoDeVendaDeGraosDTO Consulta(int id)
        {
            // Crop year, company, client and stock item are inner joins, while broker and business
            // unit are left joins, so their names may be null.
            var dto = (from contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>()
                       join ano in Db.GetTable<AnoAgricolaEntity>() on contrato.IdAnoAgricola equals ano.Id
                       join empresa in Db.GetTable<EmpresaEntity>() on contrato.IdEmpresa equals empresa.Id
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCliente equals cliente.Id
                       join item in Db.GetTable<ItemDeEstoqueEntity>() on contrato.IdItemDeEstoque equals item.Id
                       join corretor in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCorretor equals corretor.Id into corretores
                       from corretor in corretores.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on contrato.IdUnidadeDeNegocio equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       where contrato.Id == id
                       select new ContratoDeVendaDeGraosDTO
                       {
                           // This projection leaves the volumes and collections unset; the
                           // statements after it fill them in.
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
                           IdItemDeEstoque = contrato.IdItemDeEstoque,
                           IdCorretor = contrato.IdCorretor,
                           LocalDeEntrega = contrato.LocalDeEntrega,
                           VolumeNegociado = contrato.VolumeNegociado,
                           PrecoDeVenda = contrato.PrecoDeVenda,
                           Custos = contrato.Custos,
                           Observacoes = contrato.Observacoes,
                           NumeroDoContratoDoCliente = contrato.NumeroDoContratoDoCliente,
                           Situacao = contrato.Situacao,
                           IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio,
                           DispensaFatura = contrato.DispensaFatura,
                           PossuiPrevisaoFinanceira = contrato.PossuiPrevisaoFinanceira,
                           NomeDoAnoAgricola = ano.AnoFormatado,
                           NomeDaEmpresa = empresa.Nome,
                           NomeDoCliente = cliente.Nome,
                           EmailNFe = cliente.EmailNFe,
                           CnpjDoCliente = cliente.Cnpj,
                           CpfDoCliente = cliente.Cpf,
                           NomeFantasiaDoCliente = cliente.NomeFantasia,
                           NomeDoCorretor = corretor.Nome,
                           NomeDoItemDeEstoque = item.Nome,
                           NomeDaUnidadeDeNegocio = unidade.Nome
                       }).FirstOrDefault();
            // This null also covers a contract that exists but lacks its crop year, company,
            // client or item row.
            if (dto == null)
                return null;

            // The query above already required matching crop year, company and client rows, which
            // are the only joins QueryProxies adds, so a contract that reached this point is also
            // found here.
            var proxy = QueryProxies.FirstOrDefault(c => c.IdContrato == id);
            // The volumes are taken from the proxy so that the detail view computes them exactly
            // as the lists do.
            dto.VolumeEntregue = proxy.VolumeEntregue;
            dto.VolumeEmTransito = proxy.VolumeEmTransito;
            // Billed volume is everything invoiced, confirmed or not; for example, 600 delivered
            // and 300 in transit gives 900.
            dto.VolumeFaturado = dto.VolumeEntregue + dto.VolumeEmTransito;

            // Delivery schedule periods are ordered by their start date.
            dto.Entregas = Db.GetTable<EntregaDeContratoDeVendaDeGraosEntity>().Where(e => e.IdContratoDeVenda == id).OrderBy(e => e.DataInicial)
                .Select(e => new ContratoDeVendaDeGraosDTO.Entrega { Id = e.Id, TimeStamp = e.TimeStamp, IdContratoDeVenda = e.IdContratoDeVenda, DataInicial = e.DataInicial, DataFinal = e.DataFinal, Quantidade = e.Quantidade })
                .ToList();
            // Instalments are ordered by date, and each carries a quantity and an estimated value.
            dto.Parcelas = Db.GetTable<ParcelaDeContratoDeVendaDeGraosEntity>().Where(p => p.IdContratoDeVenda == id).OrderBy(p => p.Data)
                .Select(p => new ContratoDeVendaDeGraosDTO.Parcela { Id = p.Id, TimeStamp = p.TimeStamp, IdContratoDeVenda = p.IdContratoDeVenda, Data = p.Data, Quantidade = p.Quantidade, ValorEstimado = p.ValorEstimado })
                .ToList();
            // Links the purchase-order items attached to this contract. The item, order and
            // supplier are all inner joins, so a link missing any of them is left out, and the
            // links are ordered by the order's preparation date.
            dto.ComprasVinculadas = (from vinculo in Db.GetTable<CompraVinculadaAContratoDeVendaEntity>()
                                     join item in Db.GetTable<ItemDeOrdemDeCompraEntity>() on vinculo.IdItemDeOrdem equals item.Id
                                     join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                                     join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id
                                     where vinculo.IdContrato == id
                                     orderby ordem.DataDeElaboracao
                                     select new ContratoDeVendaDeGraosDTO.CompraVinculada
                                     {
                                         // Valor is the linked quantity times the purchase item's
                                         // unit price; for example, 100 at 2.5 gives 250.
                                         Id = vinculo.Id,
                                         IdContrato = vinculo.IdContrato,
                                         IdItemDeOrdem = vinculo.IdItemDeOrdem,
                                         IdOrdem = ordem.Id,
                                         DataDeElaboracao = ordem.DataDeElaboracao,
                                         IdFornecedor = ordem.IdFornecedor,
                                         NomeDoFornecedor = fornecedor.Nome,
                                         Quantidade = vinculo.Quantidade,
                                         Valor = vinculo.Quantidade * item.PrecoUnitario
                                     }).ToList();
            // Attachments, receipts and completed deliveries always start as empty lists, so
            // callers receive non-null collections.
            dto.Anexos = new List<ContratoDeVendaDeGraosDTO.Anexo>();
            dto.Recebimentos = new List<ContratoDeVendaDeGraosDTO.Recebimento>();
            dto.EntregasRealizadas = new List<ContratoDeVendaDeGraosDTO.EntregaRealizada>();
            return dto;
        }
    }
}
