/*
 * Covers service billing. The first test writes three service invoices and one service receipt for
 * a client, puts one invoice on a bill and cancels another, then checks which documents the reader
 * still lists and for how much. The second writes a contract, a monthly-billed contract item and a
 * service sheet with two entries, then has the billable repository build the sheet's billable and
 * change its status. Both tests finalize the working unit in finally.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataAccess.Repository;
using Domain.entity;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Service billing: what is left to bill, and the billing queue fed by a service sheet.
    /// </summary>
    [Collection("MariaDB")]
    public class ServicosTests
    {
        [Fact]
        public void ServicosAFaturarLeaveOutDocumentsAlreadyOnAnInvoiceAndCancelledInvoices()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var empresa = new EmpresaEntity { Nome = "EMPRESA SERVICOS", Natureza = "JURIDICA", Ativa = true };
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE A FATURAR", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();

                var emissao = new DateTime(2025, 3, 10);
                // Each invoice has a total of 100 and a net value of 90; the reader lists the net
                // value.
                Func<int, NotaFiscalDeServicosEntity> nota = numero => new NotaFiscalDeServicosEntity
                {
                    IdEmpresa = empresa.Id, IdCliente = cliente.Id, Serie = "1", NumeroDaNota = numero, DataDeEmissao = emissao,
                    ValorTotalDosServicos = 100m, ValorTotalLiquido = 90m, IdAnoAgricola = 1
                };
                var aFaturar = nota(1);
                var faturada = nota(2);
                var cancelada = nota(3);
                // The invoice with a cancellation date is expected to be left out of the listing.
                cancelada.DataDoCancelamento = emissao;
                // The receipt's discount of 5 is taken from its single item of 50, which gives the
                // 45 listed.
                var recibo = new ReciboDeServicosEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, DataDeEmissao = emissao, DataDeVencimento = emissao.AddDays(10), ValorDoDesconto = 5m };
                db.GetTable<NotaFiscalDeServicosEntity>().InsertAllOnSubmit(new[] { aFaturar, faturada, cancelada });
                db.GetTable<ReciboDeServicosEntity>().InsertOnSubmit(recibo);
                var fatura = new FaturaEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, DataDeEmissao = emissao, TipoDeFatura = "Servicos" };
                db.GetTable<FaturaEntity>().InsertOnSubmit(fatura);
                // This submit gives ids to the receipt, the bill and the invoices, which the item
                // rows below point at.
                db.SubmitChanges();
                db.GetTable<ItemDeReciboDeServicosEntity>().InsertOnSubmit(new ItemDeReciboDeServicosEntity { IdRecibo = recibo.Id, IdContaCredito = 1, IdUnidadeDeNegocio = 1, Descricao = "CONSULTORIA", Valor = 50m });
                // The bill item refers to invoice 2 by origin type and id, which takes that
                // invoice off the list of documents still to bill.
                db.GetTable<ItemDeFaturaEntity>().InsertOnSubmit(new ItemDeFaturaEntity { IdFatura = fatura.Id, TipoDeOrigem = "NOTA FISCAL DE SERVIÇOS", IdOrigem = faturada.Id, Especificacao = "NF 2" });
                db.SubmitChanges();

                var servicos = new ServicoAFaturarReader().Lista(cliente.Id);

                // Only invoice 1 at 90 and the receipt at 45 remain, and the receipt's document
                // number is its id. ToString("0") keeps the values whole, and the sort fixes the
                // order.
                Assert.Equal(new[] { "NOTA FISCAL DE SERVIÇOS:1:90", "RECIBO DE SERVIÇOS:" + recibo.Id + ":45" },
                    servicos.Select(s => s.Origem + ":" + s.NumeroDoDocumento + ":" + s.ValorAFaturar.ToString("0")).OrderBy(s => s).ToArray());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void ConventionalSheetIsQueuedAsOneBillableOfItsEntriesAndCanBeAuthorized()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var contrato = new ContratoDeServicosEntity { IdEmpresa = 1, IdUnidadeDeNegocio = 4, IdCliente = 9, NumeroContrato = "CT-FOLHA", DataContratacao = new DateTime(2025, 1, 1), DataInicio = new DateTime(2025, 1, 1), DataTermino = new DateTime(2025, 12, 31), Ativo = true };
                db.GetTable<ContratoDeServicosEntity>().InsertOnSubmit(contrato);
                db.SubmitChanges();
                var itemDeContrato = new ItemDeContratoDeServicosEntity { IdContrato = contrato.Id, IdServico = 3, DescricaoParaNF = "HORAS TECNICAS", FormaDeRemuneracao = "Apuração mensal", DiaDeVencimento = 15, IdSacado = 9, IdContaDeReceita = 7 };
                db.GetTable<ItemDeContratoDeServicosEntity>().InsertOnSubmit(itemDeContrato);
                db.SubmitChanges();

                // The two entries, 2 and 1 units at 50 each, give the 150 and the quantity of 3
                // expected on the billable.
                var folha = new FolhaDeServicos { IdEmpresa = 1, IdCliente = 9, IdItemDeContrato = itemDeContrato.Id, DataDeAbertura = new DateTime(2025, 4, 2), ValorUnitario = 50m };
                folha.Itens = new BindingList<ItemDeFolhaDeServicos>
                {
                    new ItemDeFolhaDeServicos { DataDeExecucao = new DateTime(2025, 4, 3), Quantidade = 2m, ValorUnitario = 50m, Valor = 100m },
                    new ItemDeFolhaDeServicos { DataDeExecucao = new DateTime(2025, 4, 4), Quantidade = 1m, ValorUnitario = 50m, Valor = 50m }
                };
                // The sheet is saved first so that its Id exists as the billable's IdOrigem.
                db.GetTable<FolhaDeServicos>().InsertOnSubmit(folha);
                db.SubmitChanges();

                var repositorio = new FaturavelRepository();
                repositorio.GeraFaturavel(folha);
                repositorio.AtualizaSituacaoDeFaturavel(folha, "Faturamento autorizado");

                var faturavel = db.GetTable<FaturavelEntity>().Single(f => f.Origem == "Folha de serviços" && f.IdOrigem == folha.Id);
                Assert.Equal(150m, faturavel.ValorTotal);
                Assert.Equal(3m, faturavel.Quantidade);
                // The sheet opens on 2 April and the item's due day is 15, which gives 15 May: the
                // due day in the month after the opening.
                Assert.Equal(new DateTime(2025, 5, 15), faturavel.DataDeVencimento);
                // The contract and the business unit come from the contract that owns the item.
                Assert.Equal(contrato.Id, faturavel.IdContrato);
                Assert.Equal(4, faturavel.IdUnidadeDeNegocio);
                Assert.Equal("Faturamento autorizado", faturavel.Situacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
