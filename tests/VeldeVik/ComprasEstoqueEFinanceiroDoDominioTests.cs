/*
 * Exercises the interest-provision adjustment of FinanceiroService, the withdrawal and return
 * operations of EstoquesAPIService, and the posting and refresh of FolhaDePagamentoBO. The
 * database tests run against rows seeded through Ambiente.NoBanco. Stock scenarios come from the
 * nested Estoque builder, which saves an item with opening stock and returns the Ids the requests
 * need. fechamentoContabil queues the accounting closing parameter only when none exists, and
 * every seeding lambda calls it before its SubmitChanges. The payroll refresh test needs no
 * database and checks only the in-memory business object.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.Financeiro;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The domain's purchases, stock and finance objects, run through the
    /// service operation or the business object the service calls.
    /// </summary>
    [Collection("MariaDB")]
    public class ComprasEstoqueEFinanceiroDoDominioTests
    {
        [Fact]
        public void AdjustingTheInterestProvisionOfABillAlreadyProvisionedRebuildsItsDebits()
        {
            // Seeds an expense account, a payable account, a supplier, a bill of 110 (principal
            // 100 plus 10 of provisioned interest) and a provision entry of 10. Returns the bill,
            // expense account and entry Ids in that order.
            var ids = Ambiente.NoBanco(db =>
            {
                var contas = new[]
                {
                    new ContaContabilEntity { CodigoReduzido = 22101, Classificacao = "3.2.2101", Nome = "DESPESA JUROS 22", Natureza = "DEBITO", Grau = 3, Ativa = true },
                    new ContaContabilEntity { CodigoReduzido = 22102, Classificacao = "2.2.2102", Nome = "JUROS A PAGAR 22", Natureza = "CREDITO", Grau = 3, Ativa = true }
                };
                var fornecedor = new ClienteFornecedorEntity { Nome = "FORNECEDOR JUROS 22", Juridica = true, IsFornecedor = true, Ativo = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(fornecedor);
                fechamentoContabil(db);
                db.SubmitChanges();
                var titulo = new ContaAPagar { IdEmpresa = 1, IdFornecedor = fornecedor.Id, IdMoeda = 1, ValorPrincipal = 100m, ValorDosJurosProvisionados = 10m, Valor = 110m,
                    DataEmissao = new DateTime(2026, 3, 2), DataVencimento = new DateTime(2026, 4, 2), DataFluxoDeCaixa = new DateTime(2026, 4, 2), NumeroDocumento = "J22", Origem = "Teste 22", IdOrigem = 22100 };
                db.GetTable<ContaAPagar>().InsertOnSubmit(titulo);
                db.SubmitChanges();
                // Origem ProvisaoDeJuros with IdOrigem set to the bill's Id marks this entry as
                // the bill's interest provision, which is the entry the adjustment must find.
                var provisao = new LancamentoContabilEntity { IdEmpresa = 1, DataReferencia = new DateTime(2026, 3, 2), Historico = "PROVISAO J22", Origem = "ProvisaoDeJuros", IdOrigem = titulo.Id, Valor = 10m };
                db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(provisao);
                db.SubmitChanges();
                // Debit of 10 to the expense account and credit of 10 to the payable account, the
                // credit carrying the supplier.
                db.GetTable<PartidaContabilEntity>().InsertAllOnSubmit(new[]
                {
                    new PartidaContabilEntity { IdLancamento = provisao.Id, IdContaContabil = contas[0].Id, Natureza = "DEBITO", Valor = 10m },
                    new PartidaContabilEntity { IdLancamento = provisao.Id, IdContaContabil = contas[1].Id, Natureza = "CREDITO", Valor = 10m, IdClienteFornecedor = fornecedor.Id }
                });
                return new[] { titulo.Id, contas[0].Id, provisao.Id };
            });
            // Classification with one item on the expense account, ids[1].
            var classificacao = new ClassificacaoContabilDTO { IdEmpresa = 1 };
            classificacao.Itens.Add(new ClassificacaoContabilDTO.Item { IdContaContabil = ids[1], Valor = 100m });

            // Adjusts the bill's interest by 5; the existing debit of 10 on the same entry must
            // become 10 + 5 = 15, and Single fails if the rebuild leaves a second debit or none.
            new global::VeldeVik.services.FinanceiroService().AjustaProvisaoDeJurosDeContaAPagar(SessaoDeTestes.Id, ids[0], 5m, classificacao);

            Assert.Equal(15m, Ambiente.NoBanco(db => db.GetTable<PartidaContabilEntity>().Single(p => p.IdLancamento == ids[2] && p.Natureza == "DEBITO").Valor));
        }

        [Fact]
        public void AReturnLargerThanTheWithdrawalDoesNotEnterTheStock()
        {
            // 100 units of the item are in stock, so the refusal below comes from the withdrawal
            // limit and not from the balance.
            var e = Ambiente.NoBanco(db => Estoque.Cria(db, "DEVOLVIDO 22"));
            // An approved requisition for 10 units of the item, charged to the item's cost
            // account.
            var idRequisicao = Ambiente.NoBanco(db =>
            {
                var requisicao = new RequisicaoDeMaterialEntity { IdLocalDeArmazenagem = e.IdLocal, IdCentroDeCusto = e.IdCentroDeCusto, IdAnoAgricola = e.IdAnoAgricola, DataDeEmissao = DateTime.Today, Situacao = "Aprovada", NomeRequisitante = "R" };
                db.GetTable<RequisicaoDeMaterialEntity>().InsertOnSubmit(requisicao);
                db.SubmitChanges();
                db.GetTable<ItemDeRequisicaoDeMaterialEntity>().InsertOnSubmit(new ItemDeRequisicaoDeMaterialEntity { IdRequisicaoDeMaterial = requisicao.Id, IdItemDeEstoque = e.IdItem, IdUnidadeDeMedida = e.IdUnidade, Quantidade = 10, IdContaDebito = e.IdContaCusto });
                return requisicao.Id;
            });
            var servico = new global::VeldeVik.services.EstoquesAPIService();
            // A collection initializer without new adds to the list Movimentos already holds. The
            // withdrawal takes 4 of the 10 units requested.
            var retirada = servico.SalvaRetiradaDeMaterial(SessaoDeTestes.Id, json(new RetiradaDeMaterialDTO
            {
                Data = DateTime.Today, IdRequisicaoDeMaterial = idRequisicao,
                Movimentos = { new RetiradaDeMaterialDTO.Movimento { IdItem = e.IdItem, Quantidade = 4, IdContaDebito = e.IdContaCusto, NomeDoItem = "DEVOLVIDO 22" } }
            }));
            Assert.True(retirada.IsSucesso, retirada.Mensagem);

            // Returns 6 units: within the 10 requested but more than the 4 withdrawn, so the limit
            // has to come from what was actually withdrawn.
            var devolucao = servico.SalvaDevolucaoDeMaterial(SessaoDeTestes.Id, json(new DevolucaoDeMaterialDTO
            {
                Data = DateTime.Today, IdRequisicaoDeMaterial = idRequisicao,
                Movimentos = { new DevolucaoDeMaterialDTO.Movimento { IdItem = e.IdItem, Quantidade = 6, IdContaDebito = e.IdContaCusto, NomeDoItem = "DEVOLVIDO 22" } }
            }));

            Assert.False(devolucao.IsSucesso);
            // The refused return must leave no ENTRADA movement of the item with the requisition
            // origin; the opening entry has origin Teste and does not match.
            Assert.False(Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Any(m => m.IdItem == e.IdItem && m.Natureza == "ENTRADA" && m.Origem == "RequisicaoDeMateriais")));
        }

        [Fact]
        public void APayrollWithTwoCommitmentsOnOneAccountIsPostedToTheirSupplier()
        {
            // Payroll of 300, debited to salaries and credited to the tax-payable account. Two
            // commitments of 100 and 200 on that account and supplier add up to the 300 credit.
            var lancamento = Ambiente.NoBanco(db =>
            {
                var contas = new[]
                {
                    new ContaContabilEntity { CodigoReduzido = 22201, Classificacao = "3.2.2201", Nome = "SALARIOS 22", Natureza = "DEBITO", Grau = 3, Ativa = true },
                    new ContaContabilEntity { CodigoReduzido = 22202, Classificacao = "2.2.2202", Nome = "INSS A RECOLHER 22", Natureza = "CREDITO", Grau = 3, Ativa = true }
                };
                var fornecedor = new ClienteFornecedorEntity { Nome = "INSS 22", Juridica = true, IsFornecedor = true, Ativo = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(fornecedor);
                fechamentoContabil(db);
                db.SubmitChanges();

                var folha = new FolhaDePagamentoBO { Repositorio = new Repositorio(), IdEmpresa = 1, DataDeLancamento = new DateTime(2026, 3, 5), DataDeReferencia = new DateTime(2026, 2, 1), Historico = "FOLHA 22", Categoria = "Mensal" };
                folha.AdicionaItem(new FolhaDePagamentoBO.Item { IdContaContabil = contas[0].Id, Natureza = "DEBITO", Valor = 300m });
                folha.AdicionaItem(new FolhaDePagamentoBO.Item { IdContaContabil = contas[1].Id, Natureza = "CREDITO", Valor = 300m });
                folha.AdicionaCompromisso(new FolhaDePagamentoBO.Compromisso { IdContaContabil = contas[1].Id, IdFornecedor = fornecedor.Id, Valor = 100m, Vencimento = new DateTime(2026, 3, 10) });
                folha.AdicionaCompromisso(new FolhaDePagamentoBO.Compromisso { IdContaContabil = contas[1].Id, IdFornecedor = fornecedor.Id, Valor = 200m, Vencimento = new DateTime(2026, 3, 20) });

                // Single requires the two commitments to end up as one credit line, not two.
                var lancto = folha.Contabiliza();
                return new { Credito = lancto.Creditos.Single(), IdConta = contas[1].Id, IdFornecedor = fornecedor.Id };
            });

            // The credit line keeps the account and carries the commitments' supplier.
            Assert.Equal(lancamento.IdConta, lancamento.Credito.IdContaContabil);
            Assert.Equal(lancamento.IdFornecedor, lancamento.Credito.IdClienteFornecedor);
        }

        [Fact]
        public void APayrollRefreshedTwiceBeforeSavingKeepsItsNewItems()
        {
            // Balanced items of 300 each; every list property is set, including the empty ones.
            var dto = new FolhaDePagamentoDTO
            {
                IdEmpresa = 1, Historico = "FOLHA 22", Categoria = "Mensal",
                Proventos = new BindingList<FolhaDePagamentoDTO.Provento>(), Descontos = new BindingList<FolhaDePagamentoDTO.Desconto>(),
                Tributos = new BindingList<FolhaDePagamentoDTO.Tributo>(), Compromissos = new BindingList<FolhaDePagamentoDTO.Compromisso>(),
                Itens = new BindingList<FolhaDePagamentoDTO.Item>
                {
                    new FolhaDePagamentoDTO.Item { IdContaContabil = 1, Natureza = "DEBITO", Valor = 300m },
                    new FolhaDePagamentoDTO.Item { IdContaContabil = 2, Natureza = "CREDITO", Valor = 300m }
                }
            };
            var folha = new FolhaDePagamentoBO();
            // Loads the DTO once; the same DTO's item values then change to 350 before the second
            // load.
            folha.Atualiza(dto);
            dto.Itens[0].Valor = dto.Itens[1].Valor = 350m;

            folha.Atualiza(dto);

            // Comparing the whole array checks both count and values. A second Atualiza that
            // appended items would give four values, and one that kept the old items would give
            // 300s.
            Assert.Equal(new[] { 350m, 350m }, folha.Itens.Select(i => i.Valor).ToArray());
        }

        /// <summary>
        /// Serializes a DTO to UTF-8 JSON in a stream, the form the API operations read.
        /// </summary>
        private static Stream json(object dto) => new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dto)));

        /// <summary>
        /// Queues the closing parameter only when the table has none; the check sees saved rows
        /// only, and the caller's SubmitChanges writes the new row.
        /// </summary>
        private static void fechamentoContabil(AppDataContext db)
        {
            if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "2000-01-01" });
        }

        /// <summary>
        /// A stock group with its stock and cost accounts, an item of it with 100 units worth 250
        /// at a location of company 1, the current agricultural year and a cost centre.
        /// </summary>
        private class Estoque
        {
            public int IdLocal, IdItem, IdUnidade, IdAnoAgricola, IdCentroDeCusto, IdContaCusto;

            /// <summary>
            /// Saves in three rounds because the group needs the accounts' Ids and the item needs
            /// the group's Id.
            /// </summary>
            public static Estoque Cria(AppDataContext db, string nome)
            {
                var e = new Estoque();
                var contas = new[] { new ContaContabilEntity { Nome = "ESTOQUE " + nome, Grau = 1, Ativa = true }, new ContaContabilEntity { Nome = "CUSTO " + nome, Grau = 1, Ativa = true } };
                var unidade = new UnidadeDeMedidaEntity { Abreviatura = "KG", IsAtiva = true, Multiplo = 1 };
                // Reuses the agricultural year that covers today. Otherwise it builds one for the
                // calendar year, which is inserted only while its Id is still 0, that is, when it
                // was built here and not read from the table.
                var ano = db.GetTable<AnoAgricolaEntity>().FirstOrDefault(a => a.DataInicial <= DateTime.Today && a.DataFinal >= DateTime.Today)
                          ?? new AnoAgricolaEntity { AnoInicial = DateTime.Today.Year, AnoFinal = DateTime.Today.Year, AnoFormatado = DateTime.Today.Year.ToString(), Ativo = true, DataInicial = new DateTime(DateTime.Today.Year, 1, 1), DataFinal = new DateTime(DateTime.Today.Year, 12, 31) };
                var centro = new CentroDeCustoEntity { Nome = "CC " + nome, IdUnidadeDeNegocio = 1, Tipo = "A", Ativo = true };
                var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "DEPOSITO " + nome, ArmazenaInsumos = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<UnidadeDeMedidaEntity>().InsertOnSubmit(unidade);
                if (ano.Id == 0) db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<CentroDeCustoEntity>().InsertOnSubmit(centro);
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                fechamentoContabil(db);
                db.SubmitChanges();
                var grupo = new GrupoDeEstoqueEntity { Nome = "GRUPO " + nome, Ativo = true, IdContaContabil = contas[0].Id, IdCustoDespesa = contas[1].Id };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.SubmitChanges();
                var item = new ItemDeEstoqueEntity { Nome = nome, Ativo = true, IdUnidade = unidade.Id, IdGrupo = grupo.Id };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // Opening entry dated ten days back, before any movement made today: 100 units for
                // 250, so CustoMedio is 250 / 100 = 2.5.
                db.GetTable<MovimentoDeEstoque>().InsertOnSubmit(new MovimentoDeEstoque
                {
                    IdLocal = local.Id, IdItem = item.Id, Natureza = "ENTRADA", Quantidade = 100, Valor = 250, CustoMedio = 2.5m,
                    DataEHora = DateTime.Today.AddDays(-10), DataReferencia = DateTime.Today.AddDays(-10), Origem = "Teste", Historico = "ENTRADA"
                });
                db.SubmitChanges();
                // The Ids are read after the submits, when every row has one.
                e.IdItem = item.Id; e.IdLocal = local.Id;
                e.IdUnidade = unidade.Id; e.IdAnoAgricola = ano.Id; e.IdCentroDeCusto = centro.Id; e.IdContaCusto = contas[1].Id;
                return e;
            }
        }
    }
}
