/*
 * The code keeps only service orders linked to a purchase order and can narrow them by payment
 * state. It joins the names of farm, company, crop, operation and supplier, then reads the plot
 * codes of each order's fields in a second query. Each row is shaped into an item with its
 * measurement block, and the DTO is normalized.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the outsourced service orders: those done under a supplier's purchase order, with
    /// their measurement, unit price and total; "Pagas" keeps the orders already linked to a
    /// payment authorization, "A pagar" the others, any other value all.
    /// </summary>
    public class OrdensDeServicosTerceirizadasReader : BasicReader
    {
        public OrdensDeServicosTerceirizadasDTO Lista(string situacaoDePagamento)
        {
            // Only orders linked to a purchase order are outsourced, and the join further down
            // depends on that id.
            var ordens = Db.GetTable<OrdemDeServicoEntity>().Where(o => o.IdOrdemDeCompra != null);
            // The payment state is matched as exact text. Null or any other text adds no filter.
            if (situacaoDePagamento == "Pagas")
                ordens = ordens.Where(o => o.IdAutorizacaoDePagamento != null);
            else if (situacaoDePagamento == "A pagar")
                ordens = ordens.Where(o => o.IdAutorizacaoDePagamento == null);

            // The purchase order is an inner join, so an order whose purchase order row is missing
            // drops out. The other joins are left joins. The company is reached through the farm,
            // so an order without a farm also has no company.
            var itens = (from ordem in ordens
                         join ordemDeCompra in Db.GetTable<OrdemDeCompraEntity>() on ordem.IdOrdemDeCompra equals ordemDeCompra.Id
                         join fazenda in Db.GetTable<Fazenda>() on ordem.IdFazenda equals fazenda.Id into fazendas
                         from fazenda in fazendas.DefaultIfEmpty()
                         join empresa in Db.GetTable<EmpresaEntity>() on fazenda.IdEmpresa equals empresa.Id into empresas
                         from empresa in empresas.DefaultIfEmpty()
                         join cultura in Db.GetTable<CulturaEntity>() on ordem.IdCultura equals cultura.Id into culturas
                         from cultura in culturas.DefaultIfEmpty()
                         join operacao in Db.GetTable<OperacaoAgricolaEntity>() on ordem.IdOperacaoAgricola equals operacao.Id into operacoes
                         from operacao in operacoes.DefaultIfEmpty()
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordemDeCompra.IdFornecedor equals fornecedor.Id into fornecedores
                         from fornecedor in fornecedores.DefaultIfEmpty()
                         orderby ordem.Numero
                         select new
                         {
                             ordem.Id,
                             ordem.Numero,
                             ordem.Situacao,
                             DataRealizacao = ordem.DataLiquidacao ?? ordem.DataExecucaoFinal,
                             IdEmpresa = (int?)fazenda.IdEmpresa ?? 0,
                             NomeEmpresa = empresa.Nome,
                             ordem.IdCultura,
                             NomeCultura = cultura.Nome,
                             ordem.IdOperacaoAgricola,
                             NomeOperacao = operacao.Nome,
                             ordem.IdFazenda,
                             NomeDaFazenda = fazenda.Nome,
                             ordem.AreaTotal,
                             IdOrdemDeCompra = ordemDeCompra.Id,
                             ordemDeCompra.NumeroDoPedido,
                             ordemDeCompra.IdFornecedor,
                             NomeFornecedor = fornecedor.Nome,
                             ordem.Medicao,
                             ordem.PrecoUnitario,
                             ordem.ValorTotal,
                             ordem.DataLiquidacao,
                             ordem.IdAutorizacaoDePagamento
                         }).ToList();

            var ids = itens.Select(i => i.Id).Distinct().ToList();
            // Plot codes are reached from field to plot through inner joins, so a field without a
            // plot adds no code. They are sorted by the field's sequence on the order.
            var talhoes = (from lavouraDaOrdem in Db.GetTable<LavouraDeOrdemDeServicoEntity>()
                           where ids.Contains(lavouraDaOrdem.IdOrdemDeServico)
                           join lavoura in Db.GetTable<Lavoura>() on lavouraDaOrdem.IdLavoura equals lavoura.Id
                           join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                           orderby lavouraDaOrdem.Sequencia
                           select new { lavouraDaOrdem.IdOrdemDeServico, talhao.Codigo }).ToList().ToLookup(t => t.IdOrdemDeServico, t => t.Codigo);

            // The plot codes are joined with ", ", so codes A1 and B2 give "A1, B2", and an order
            // without plots gets an empty string. The unit is always "ha". Null measurement, price
            // or total becomes 0.
            var dto = new OrdensDeServicosTerceirizadasDTO
            {
                Itens = itens.Select(i => new OrdensDeServicosTerceirizadasDTO.ItemDTO
                {
                    IdOrdemDeServico = i.Id,
                    NumeroOrdemDeServico = i.Numero.ToString(),
                    SituacaoOrdemDeServico = i.Situacao,
                    DataRealizacao = i.DataRealizacao,
                    IdEmpresa = i.IdEmpresa,
                    NomeEmpresa = i.NomeEmpresa,
                    IdCultura = i.IdCultura,
                    NomeCultura = i.NomeCultura,
                    IdOperacao = i.IdOperacaoAgricola,
                    NomeOperacao = i.NomeOperacao,
                    Area = i.AreaTotal,
                    IdFazenda = i.IdFazenda,
                    NomeDaFazenda = i.NomeDaFazenda,
                    NomesDosTalhoes = string.Join(", ", talhoes[i.Id]),
                    Medicao = new OrdensDeServicosTerceirizadasDTO.MedicaoDTO
                    {
                        IdOrdemDeCompra = i.IdOrdemDeCompra,
                        NumeroContrato = i.NumeroDoPedido,
                        IdFornecedor = i.IdFornecedor,
                        NomeFornecedor = i.NomeFornecedor,
                        AbreviaturaDaUnidadeDeMedida = "ha",
                        Medicao = i.Medicao ?? 0m,
                        PrecoUnitario = i.PrecoUnitario ?? 0m,
                        ValorTotal = i.ValorTotal ?? 0m,
                        DataLiquidacao = i.DataLiquidacao,
                        IdAutorizacaoDePagamento = i.IdAutorizacaoDePagamento
                    }
                }).ToList()
            };
            // Normaliza runs on the filled DTO before it is returned.
            dto.Normaliza();
            return dto;
        }
    }
}
