/*
 * Checks a purchase invoice against the fleet service orders its items point to, and throws an
 * Exception carrying the collected messages when a limit is broken. Valida picks one of two checks
 * by entry type, and both get their orders from recuperaOrdensDeServicos. That method maps the
 * invoice's purchase-order item ids, through purchase orders with a fixed origin string, to
 * service order ids, and loads those orders with OrdemDeServicoFrotasReader. The stock item ids
 * for parts and for services come from system parameters and are cached per instance in nullable
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.interfaces;
using Domain.service;

using DataAccess.Entity;
using DataAccess.Context;
using DataAccess.Reader;

namespace BusinessObjects.service
{
    public class ValidacaoDeComprasFrotasService : BasicService
    {
        /// <summary>
        /// Taken from WorkingUnit when the instance is created, and read only by
        /// recuperaOrdensDeServicos to reach the purchase order tables.
        /// </summary>
        private readonly DataAccess.Context.AppDataContext db = WorkingUnit.GetDb();

        /// <summary>
        /// Stays null until the first read of IdItemDeEstoquePecas, so the parameter is looked up
        /// at most once per service instance.
        /// </summary>
        private int? idItemDeEstoquePecas;

        public int IdItemDeEstoquePecas
        {
            get
            {
                if (idItemDeEstoquePecas.HasValue)
                    return idItemDeEstoquePecas.Value;

                idItemDeEstoquePecas = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS");

                return idItemDeEstoquePecas.Value;
            }
        }

        private int? idItemDeEstoqueServicos;

        public int IdItemDeEstoqueServicos
        {
            get
            {
                if (idItemDeEstoqueServicos.HasValue)
                    return idItemDeEstoqueServicos.Value;

                idItemDeEstoqueServicos = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS");

                return idItemDeEstoqueServicos.Value;
            }
        }

        public ValidacaoDeComprasFrotasService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Entries of type DespesasNaoReembolsaveisGestaoDeFrotas get the loss check; every other
        /// entry type gets the purchase or expense check.
        /// </summary>
        public void Valida(NotaFiscalDeCompraBO notaFiscal)
        {
            if (notaFiscal.TipoDeEntrada == TipoDeEntradaVO.DespesasNaoReembolsaveisGestaoDeFrotas)
                validaNotaDePrejuizo(notaFiscal);
            else
                validaNotaDeCompraOuDespesa(notaFiscal);
        }

        private void validaNotaDeCompraOuDespesa(NotaFiscalDeCompraBO notaFiscal)
        {
            var erros = new StringBuilder();

            var ordensDeServicos = recuperaOrdensDeServicos(notaFiscal);

            // Parts totals are compared only when at least one invoice item uses the parts stock
            // item id; otherwise parts overruns are not checked.
            var existeItemDePeca = notaFiscal.Itens.Any(i => i.IdItem == this.IdItemDeEstoquePecas);

            if (existeItemDePeca)
            {
                var valorBruto = ordensDeServicos.Any(o => o.ItensDasNotas.Pecas.ValorBruto > o.ItensDaOrdem.Pecas.ValorBruto);

                var valorLiquido = ordensDeServicos.Any(o => o.ItensDasNotas.Pecas.ValorLiquido > o.ItensDaOrdem.Pecas.ValorLiquido);

                // Because of the else-if, each category adds at most one message. For example,
                // invoice gross 120 against order gross 100 reports only the gross message, even
                // if the net value is also over.
                if (valorBruto)
                    erros.AppendLine("Valor bruto das peças acima do limite da ordem!");

                else if (valorLiquido)
                    erros.AppendLine("Valor líquido das peças acima do limite da ordem!");
            }

            var existeItemDeServico = notaFiscal.Itens.Any(i => i.IdItem == this.IdItemDeEstoqueServicos);

            if (existeItemDeServico)
            {
                var valorBruto = ordensDeServicos.Any(o => o.ItensDasNotas.Servicos.ValorBruto > o.ItensDaOrdem.Servicos.ValorBruto);

                var valorLiquido = ordensDeServicos.Any(o => o.ItensDasNotas.Servicos.ValorLiquido > o.ItensDaOrdem.Servicos.ValorLiquido);

                if (valorBruto)
                    erros.AppendLine("Valor bruto dos serviços acima do limite da ordem!");

                else if (valorLiquido)
                    erros.AppendLine("Valor líquido dos serviços acima do limite da ordem!");
            }

            // Parts and services messages end up together in one exception, so the caller sees
            // both overruns at once.
            if (erros.Length > 0)
                throw new Exception(erros.ToString());
        }

        private void validaNotaDePrejuizo(NotaFiscalDeCompraBO notaFiscal)
        {
            var erros = new StringBuilder();

            var ordensDeServicos = recuperaOrdensDeServicos(notaFiscal);

            // In a loss invoice, gross values must match the order exactly for both parts and
            // services. Null counts as zero, so null on one side and 0 on the other passes.
            var valorBruto = ordensDeServicos.Any(o => o.ItensDasNotas.PrejuizoPecas.ValorBruto.GetValueOrDefault() != o.ItensDaOrdem.PrejuizoPecas.ValorBruto.GetValueOrDefault()) ||
                ordensDeServicos.Any(o => o.ItensDasNotas.PrejuizoServicos.ValorBruto.GetValueOrDefault() != o.ItensDaOrdem.PrejuizoServicos.ValorBruto.GetValueOrDefault());

            // Net values may be lower than the order's but not higher, again with null read as
            // zero.
            var valorLiquido = ordensDeServicos.Any(o => o.ItensDasNotas.PrejuizoPecas.ValorLiquido.GetValueOrDefault() > o.ItensDaOrdem.PrejuizoPecas.ValorLiquido.GetValueOrDefault()) ||
                ordensDeServicos.Any(o => o.ItensDasNotas.PrejuizoServicos.ValorLiquido.GetValueOrDefault() > o.ItensDaOrdem.PrejuizoServicos.ValorLiquido.GetValueOrDefault());

            // A gross mismatch takes priority, so at most one message is reported.
            if (valorBruto)
                erros.AppendLine("Valor bruto incorreto!");
            else if (valorLiquido)
                erros.AppendLine("Valor líquido acima do limite da ordem!");

            if (erros.Length > 0)
                throw new Exception(erros.ToString());
        }

        private List<OrdemDeServicoFrotasDTO> recuperaOrdensDeServicos(NotaFiscalDeCompraBO notaFiscal)
        {
            // Invoice items with no linked purchase order item are skipped, and repeated ids are
            // kept only once.
            var idsItensDeOrdensDeCompras = notaFiscal.Itens
                .Where(i => i.IdItemDeOrdemDeCompra.HasValue)
                .Select(i => i.IdItemDeOrdemDeCompra.Value)
                .Distinct()
                .ToList();

            var items = db.GetTable<ItemDeOrdemDeCompraEntity>();

            var ordens = db.GetTable<OrdemDeCompraEntity>();

            // The anonymous-key join keeps only purchase order items whose order has this literal
            // Origem. Orders from other origins, and orders without IdOrigem, drop out.
            var idsOrdensDeServicos = items
                .Join(ordens,
                    item => new
                    {
                        Origem = "Ordem de Serviço DORNEVO",
                        IdOrdem = item.IdOrdem
                    },
                    ordem => new
                    {
                        Origem = ordem.Origem,
                        IdOrdem = ordem.Id
                    },
                    (item, ordem) => new
                    {
                        item,
                        ordem
                    }
                )
                .Where(par => idsItensDeOrdensDeCompras.Contains(par.item.Id) && par.ordem.IdOrigem != null)
                .Select(par => par.ordem.IdOrigem.Value)
                .Distinct()
                .ToList();

            OrdemDeServicoFrotasReader ordemDeServicoFrotasReader = new OrdemDeServicoFrotasReader();
            // If no orders come back, every Any check in the callers is false and the invoice
            // passes validation.
            return ordemDeServicoFrotasReader.ListaOrdens(idsOrdensDeServicos);

        }

    }
}
