/*
 * Integration tests that write small sets of related rows, run one DAO or reader query over them,
 * and compare the output with values worked out by hand from those rows. Each test opens a unit of
 * work without a session on BancoDeTestes.Nome and uses the context from WorkingUnit.GetDb(). It
 * calls FinalizeWork in finally, so that call runs even when an assertion fails. Rows go in stages
 * because later rows carry the generated Id of earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Entity;
using DataAccess.Reader;
using Domain.entity;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Queries that sum or count linked rows per line, or filter by lists of ids (run on
    /// MariaDB, which has no APPLY).
    /// </summary>
    [Collection("MariaDB")]
    public class ConsultasTests
    {
        [Fact]
        public void ContasAIntegrarLeaveOutWhollyLinkedPayablesAndCarryTheFreeBalance()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var vencimento = new DateTime(2061, 5, 10);
                Func<int, decimal, ContaAPagar> conta = (dias, valor) => new ContaAPagar { IdFornecedor = 20610, DataVencimento = vencimento.AddDays(dias), DataFluxoDeCaixa = vencimento, ValorPrincipal = valor };
                var livre = conta(2, 100m);
                var parcial = conta(1, 100m);
                var total = conta(0, 50m);
                db.GetTable<ContaAPagar>().InsertAllOnSubmit(new[] { livre, parcial, total });
                // The payables are submitted before the integrations are built, since the
                // integrations take parcial.Id, total.Id and livre.Id.
                db.SubmitChanges();
                Func<string, int, decimal, IntegracaoDeNotaFiscalDeFornecedor> integracao = (tipo, id, valor) => new IntegracaoDeNotaFiscalDeFornecedor { TipoDeIntegracao = tipo, IdObjeto = id, Valor = valor, Data = vencimento };
                // Worked case: parcial has 10 + 20 = 30 integrated of 100, leaving 70. total has
                // 50 of 50, leaving nothing. livre's 40 is of type OUTRO, so it is not subtracted
                // and livre keeps 100.
                db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>().InsertAllOnSubmit(new[]
                {
                    integracao("CONTA A PAGAR", parcial.Id, 10m), integracao("CONTA A PAGAR", parcial.Id, 20m),
                    integracao("CONTA A PAGAR", total.Id, 50m), integracao("OUTRO", livre.Id, 40m)
                });
                db.SubmitChanges();

                var contas = new ContaAPagarDAO().ListaContasAIntegrar(db, 20610);

                // Expects total to be absent and parcial (due one day after the base date) to come
                // before livre (due two days after), each as Id:balance with the balance formatted
                // to whole units.
                Assert.Equal(new[] { parcial.Id + ":70", livre.Id + ":100" }, contas.Select(c => c.Id + ":" + c.SaldoAIntegrar.ToString("0")).ToArray());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void ResumoDeFolhasCountsSheetsPerMonthAndSumsTheirItems()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var empresa = new EmpresaEntity { Nome = "EMPRESA RESUMO 2062", Natureza = "JURIDICA", Ativa = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.SubmitChanges();
                // Two sheets open in March 2062 and one in April. semItens gets no items, so it
                // should count as a sheet while adding nothing to the total.
                var comItens = new FolhaDeServicos { IdEmpresa = empresa.Id, DataDeAbertura = new DateTime(2062, 3, 2), ValorUnitario = 50m };
                var semItens = new FolhaDeServicos { IdEmpresa = empresa.Id, DataDeAbertura = new DateTime(2062, 3, 20), ValorUnitario = 50m };
                var outroMes = new FolhaDeServicos { IdEmpresa = empresa.Id, DataDeAbertura = new DateTime(2062, 4, 1), ValorUnitario = 50m };
                db.GetTable<FolhaDeServicos>().InsertAllOnSubmit(new[] { comItens, semItens, outroMes });
                db.SubmitChanges();
                // Every item is executed on 3 March, even the one on the April sheet. So the April
                // row totalling 30 shows that items fall under their sheet's opening month, not
                // their execution date.
                Func<int, decimal, ItemDeFolhaDeServicos> item = (idFolha, valor) => new ItemDeFolhaDeServicos { IdFolhaDeServicos = idFolha, DataDeExecucao = new DateTime(2062, 3, 3), Quantidade = 1m, ValorUnitario = valor, Valor = valor };
                db.GetTable<ItemDeFolhaDeServicos>().InsertAllOnSubmit(new[] { item(comItens.Id, 100m), item(comItens.Id, 50m), item(outroMes.Id, 30m) });
                db.SubmitChanges();

                var resumo = new FolhaDeServicosDAO().ListaResumo().Where(r => r.IdEmpresa == empresa.Id);

                // March has 2 sheets (comItens and semItens) totalling 100 + 50 = 150, and April
                // has 1 sheet totalling 30. The array also fixes the order, latest month first.
                Assert.Equal(new[] { "2062/4:1:30", "2062/3:2:150" }, resumo.Select(r => r.Ano + "/" + r.Mes + ":" + r.QuantidadeDeFolhas + ":" + r.ValorTotal.ToString("0")).ToArray());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        [Fact]
        public void RecibosVinculadosAFaturasAreThoseOfTheInvoiceOrOfItsItems()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var empresa = new EmpresaEntity { Nome = "EMPRESA RECIBOS 2063", Natureza = "JURIDICA", Ativa = true };
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE RECIBOS 2063", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                var emissao = new DateTime(2063, 2, 1);
                var fatura = new FaturaEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, DataDeEmissao = emissao, TipoDeFatura = "Servicos" };
                db.GetTable<FaturaEntity>().InsertOnSubmit(fatura);
                db.SubmitChanges();
                Func<int?, ReciboDeServicosEntity> recibo = idFatura => new ReciboDeServicosEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, DataDeEmissao = emissao, DataDeVencimento = emissao, IdFatura = idFatura };
                var daFatura = recibo(fatura.Id);
                var doItem = recibo(null);
                var avulso = recibo(null);
                db.GetTable<ReciboDeServicosEntity>().InsertAllOnSubmit(new[] { daFatura, doItem, avulso });
                db.SubmitChanges();
                // doItem is tied to the invoice only through an item whose origin type is 'RECIBO
                // DE SERVIÇOS' and whose IdOrigem is the receipt's Id. This needs doItem to have
                // been submitted first.
                db.GetTable<ItemDeFaturaEntity>().InsertOnSubmit(new ItemDeFaturaEntity { IdFatura = fatura.Id, TipoDeOrigem = "RECIBO DE SERVIÇOS", IdOrigem = doItem.Id, Especificacao = "RECIBO" });
                db.SubmitChanges();

                var recibos = new ReciboDeServicosReader().ListaRecibosVinculadosAFaturas(new List<int> { fatura.Id });

                // Ids are sorted before comparing, so the test does not depend on the reader's
                // order. avulso, which has no link of either kind, must not appear.
                Assert.Equal(new[] { daFatura.Id, doItem.Id }, recibos.Select(r => r.Id).OrderBy(id => id).ToArray());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void PendenciasDeOrdemDeServicoFrotasAreTheExceptionsOfItsNumberReadForItsCustomer()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE FROTAS 2064", NomeFantasia = "FROTAS 2064", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                var data = new DateTime(2064, 6, 1);
                var ordem = new OrdemDeServicoFrotasEntity { Uid = Guid.NewGuid(), Numero = 2064, IdCliente = cliente.Id, DataDaEntrada = data, DataDeFaturamento = data };
                var leitura = new LeituraFrotasEntity { DataEHora = data, IdCliente = cliente.Id };
                // This reading is under another customer id (cliente.Id + 1). It shows that a
                // matching order number alone is not enough.
                var leituraDeOutroCliente = new LeituraFrotasEntity { DataEHora = data, IdCliente = cliente.Id + 1 };
                db.GetTable<OrdemDeServicoFrotasEntity>().InsertOnSubmit(ordem);
                db.GetTable<LeituraFrotasEntity>().InsertAllOnSubmit(new[] { leitura, leituraDeOutroCliente });
                db.SubmitChanges();
                Func<LeituraFrotasEntity, int, ExcecaoFrotasEntity> excecao = (l, numeroDaOS) => new ExcecaoFrotasEntity { IdLeitura = l.Id, NumeroDaOS = numeroDaOS, Descricao = "PENDENCIA" };
                // Of the four exceptions, only the two on leitura with number 2064 count, giving
                // 2. The one on the other customer's reading and the one with number 2065 are left
                // out. Both identical exceptions are counted, so duplicates are not collapsed.
                db.GetTable<ExcecaoFrotasEntity>().InsertAllOnSubmit(new[] { excecao(leitura, 2064), excecao(leitura, 2064), excecao(leituraDeOutroCliente, 2064), excecao(leitura, 2065) });
                db.SubmitChanges();

                var ordens = new OrdensDeServicosFrotasReader().ListaOrdens(new List<int> { ordem.Id }).Ordens;

                Assert.Equal(2, ordens.Single().NumeroDePendencias);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
