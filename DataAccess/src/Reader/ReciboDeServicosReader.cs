/*
 * Builds service receipt DTOs with their items; the single-receipt lookup and the invoice-linked
 * lookup both reduce to a list of receipt ids and pass it to ListaRecibos. That method runs three
 * queries, each filtered by those ids: the receipt headers, their items grouped by receipt, and
 * the invoice items that name the receipts. A receipt's invoice is its own IdFatura when set,
 * otherwise one taken from those invoice items. The DTOs are then completed in memory and
 * returned.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    public class ReciboDeServicosReader : BasicReader
    {
        /// <summary>
        /// The receipt with its items, or null when there is none with this id.
        /// </summary>
        public ReciboDeServicosDTO ConsultaRecibo(int idRecibo)
        {
            // With a one-element id list ListaRecibos yields at most one receipt, and
            // FirstOrDefault turns no match into null.
            return ListaRecibos(new List<int> { idRecibo }).FirstOrDefault();
        }

        /// <summary>
        /// The receipts billed by the given invoices, with their items.
        /// </summary>
        public List<ReciboDeServicosDTO> ListaRecibosVinculadosAFaturas(List<int> idsFaturas)
        {
            // Ids of receipts that these invoices bill through an invoice item; read into a list
            // first so the next query can test it with Contains.
            var faturados = Db.GetTable<ItemDeFaturaEntity>()
                .Where(i => i.TipoDeOrigem == "RECIBO DE SERVIÇOS" && idsFaturas.Contains(i.IdFatura))
                .Select(i => i.IdOrigem).ToList();
            // A receipt counts when its own IdFatura is one of the invoices or an invoice item of
            // them names it; reading from the receipt table lists each receipt once even when both
            // links hold.
            var idsRecibos = Db.GetTable<ReciboDeServicosEntity>()
                .Where(r => (r.IdFatura != null && idsFaturas.Contains(r.IdFatura.Value)) || faturados.Contains(r.Id))
                .OrderBy(r => r.Id)
                .Select(r => r.Id)
                .ToList();
            return ListaRecibos(idsRecibos);
        }

        /// <summary>
        /// The receipts with the given ids, with their company, customer and items (the items in
        /// their order of entry). Ids with no receipt are left out.
        /// </summary>
        public List<ReciboDeServicosDTO> ListaRecibos(List<int> idsRecibos)
        {
            // Company and customer are inner joins, so a receipt lacking either row is dropped;
            // municipality and invoice are left joins, and the cast to DateTime? lets a missing
            // invoice give a null date. An empty id list matches nothing and yields an empty list.
            var recibos = (from recibo in Db.GetTable<ReciboDeServicosEntity>()
                           join empresa in Db.GetTable<EmpresaEntity>() on recibo.IdEmpresa equals empresa.Id
                           join cliente in Db.GetTable<ClienteFornecedorEntity>() on recibo.IdCliente equals cliente.Id
                           join municipio in Db.GetTable<MunicipioEntity>() on cliente.IdMunicipio equals municipio.Id into municipios
                           from municipio in municipios.DefaultIfEmpty()
                           join fatura in Db.GetTable<FaturaEntity>() on recibo.IdFatura equals fatura.Id into faturas
                           from fatura in faturas.DefaultIfEmpty()
                           where idsRecibos.Contains(recibo.Id)
                           select new ReciboDeServicosDTO
                           {
                               Id = recibo.Id,
                               TimeStamp = recibo.TimeStamp,
                               DataDeEmissao = recibo.DataDeEmissao,
                               DataDeVencimento = recibo.DataDeVencimento,
                               IdEmpresa = recibo.IdEmpresa,
                               NomeDaEmpresa = empresa.Nome,
                               IdCliente = recibo.IdCliente,
                               NomeDoCliente = cliente.Nome,
                               CpfDoCliente = cliente.Cpf,
                               CnpjDoCliente = cliente.Cnpj,
                               InscricaoEstadualDoCliente = cliente.InscricaoEstadual,
                               EnderecoDoClienteLogradouro = cliente.Logradouro,
                               EnderecoDoClienteNumero = cliente.Numero,
                               EnderecoDoClienteComplemento = cliente.Complemento,
                               EnderecoDoClienteCep = cliente.Cep,
                               EnderecoDoClienteBairro = cliente.Bairro,
                               EnderecoDoClienteNomeDoMunicipio = municipio.Nome,
                               ValorDoDesconto = recibo.ValorDoDesconto,
                               IdFatura = recibo.IdFatura,
                               DataDaFatura = (System.DateTime?)fatura.DataDeEmissao,
                               Observacoes = recibo.Observacoes
                           }).ToList();

            // Items whose credit account or business unit row is missing are left out by the inner
            // joins. Ordering by Id before ToLookup keeps that order inside each receipt's group,
            // and a receipt with no items gets an empty group rather than an error.
            var itens = (from item in Db.GetTable<ItemDeReciboDeServicosEntity>()
                         join conta in Db.GetTable<ContaContabilEntity>() on item.IdContaCredito equals conta.Id
                         join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on item.IdUnidadeDeNegocio equals unidade.Id
                         where idsRecibos.Contains(item.IdRecibo)
                         orderby item.Id
                         select new ReciboDeServicosDTO.Item
                         {
                             Id = item.Id,
                             TimeStamp = item.TimeStamp,
                             IdRecibo = item.IdRecibo,
                             IdContaCredito = item.IdContaCredito,
                             IdUnidadeDeNegocio = item.IdUnidadeDeNegocio,
                             NomeDaContaDeCredito = conta.Nome,
                             NomeDaUnidadeDeNegocio = unidade.Nome,
                             Descricao = item.Descricao,
                             Valor = item.Valor,
                             IdContrato = item.IdContrato
                         }).ToLookup(i => i.IdRecibo);

            // A receipt is billed by the invoice whose item names it when its own IdFatura is unset.
            var faturasDosItens = (from item in Db.GetTable<ItemDeFaturaEntity>()
                           join fatura in Db.GetTable<FaturaEntity>() on item.IdFatura equals fatura.Id
                           where item.TipoDeOrigem == "RECIBO DE SERVIÇOS" && idsRecibos.Contains(item.IdOrigem)
                           select new { item.IdOrigem, fatura.Id, fatura.DataDeEmissao }).ToList();
            // Only receipts without their own IdFatura take the link from the invoice items, so a
            // stored IdFatura is never overwritten.
            foreach (var recibo in recibos.Where(r => r.IdFatura == null))
            {
                // When several invoice items name the same receipt, the first one returned is
                // used; with none, IdFatura and DataDaFatura stay null.
                var fatura = faturasDosItens.FirstOrDefault(f => f.IdOrigem == recibo.Id);
                if (fatura == null) continue;
                recibo.IdFatura = fatura.Id;
                recibo.DataDaFatura = fatura.DataDeEmissao;
            }

            // Setting Itens totals the receipt (ValorTotal and ValorTotalLiquido) from the items.
            foreach (var recibo in recibos)
                recibo.Itens = new BindingList<ReciboDeServicosDTO.Item>(itens[recibo.Id].ToList());

            return recibos;
        }
    }
}
