/*
 * Runs the sales-note and management-accounting code against the shared MariaDB test database.
 * Each test seeds its own rows through Ambiente.NoBanco, then calls a business object or a service
 * the way a client would, with SessaoDeTestes supplying the session id. The two tests that post
 * taxes on a note first read CONTABILIZAR_IMPOSTOS_NF_SAIDA, then set it to 1 and drop the cache
 * for the test database. A finally block puts back the old value, or 0 when there was none, so
 * later tests see the setting they started with. Seeded names, codes and numbers differ from test
 * to test, since all of them write to the same database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Constants.VO;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.normalizer;
using Domain.Vendas;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The sales notes and the management-accounting services, run on the path
    /// the service takes.
    /// </summary>
    [Collection("MariaDB")]
    public class VendasEContabilidadeGerencialTests
    {
        [Fact]
        public void ASaleWithIcmsStPostsTheStAmountUnderIcmsSt()
        {
            // Seeds a company, six accounts, a business unit, a sale nature and a 2026/2027
            // agricultural year, and returns only their ids for the later NoBanco calls. Account 0
            // is the customer's, 1 the revenue, 2 and 3 ICMS debit and credit, 4 and 5 ICMS ST
            // debit and credit.
            var ids = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA ICMS ST", Natureza = "JURIDICA", Ativa = true };
                var contas = Enumerable.Range(0, 6).Select(i => new ContaContabilEntity { CodigoReduzido = 22601 + i, Classificacao = "9.22.6" + i, Nome = "CONTA ICMS ST " + i, Natureza = "D", Grau = 3, Ativa = true }).ToArray();
                var unidade = new UnidadeDeNegocioEntity { Nome = "UNIDADE ICMS ST" };
                var natureza = new NaturezaDeOperacaoEntity { Descricao = "VENDA" };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<UnidadeDeNegocioEntity>().InsertOnSubmit(unidade);
                db.GetTable<NaturezaDeOperacaoEntity>().InsertOnSubmit(natureza);
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                // Gives the parameter a value dated before the note's 2026 dates only when the
                // shared database has none yet; an existing value is left as it is.
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                // This submit gives the company and the accounts their generated ids, which the
                // customer and the two tax rows below need before they are built.
                db.SubmitChanges();
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE ICMS ST", Juridica = true, IsCliente = true, Ativo = true, IdContaCliente = contas[0].Id };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                // ICMS debits account 2 and ICMS ST debits account 4, so the two taxes' debits can
                // be told apart by account in the result.
                db.GetTable<global::Domain.entity.Imposto>().InsertAllOnSubmit(new[]
                {
                    new global::Domain.entity.Imposto { Nome = "ICMS", Ativo = true, IdEmpresa = empresa.Id, IdContaContabilDebito = contas[2].Id, IdContaContabilCredito = contas[3].Id },
                    new global::Domain.entity.Imposto { Nome = "ICMS ST", Ativo = true, IdEmpresa = empresa.Id, IdContaContabilDebito = contas[4].Id, IdContaContabilCredito = contas[5].Id }
                });
                db.SubmitChanges();
                return new { Empresa = empresa.Id, Cliente = cliente.Id, Receita = contas[1].Id, DebitoIcms = contas[2].Id, DebitoIcmsSt = contas[4].Id, Unidade = unidade.Id, Natureza = natureza.Id, Ano = ano.Id };
            });
            // The current setting is kept so the finally block can restore it; a null result is
            // restored as 0.
            var anterior = Ambiente.NoBanco(db => new ParametroDeSistemaRepository().ValorDeParametro("CONTABILIZAR_IMPOSTOS_NF_SAIDA"));
            Ambiente.NoBanco(db => { new ParametroDeSistemaRepository().AtualizaParametro("CONTABILIZAR_IMPOSTOS_NF_SAIDA", "1"); return 0; });
            // Drops what CacheProvider holds under the test database's name, so the parameter just
            // changed is not hidden behind an earlier cached read.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            try
            {
                // The sale's entry as VendasAPIService.SalvaNotaFiscalDeSaida builds it.
                var debitos = Ambiente.NoBanco(db =>
                {
                    // The business object is built directly with its own repository, so
                    // ContabilizaVenda runs without the service's save. It has one item of 100
                    // with CST 70, ICMS 18 and ICMS ST 5, credited to the revenue account in the
                    // seeded unit.
                    var nota = new NotaFiscalDeSaidaBO { IdEmpresa = ids.Empresa, IdCliente = ids.Cliente, IdNaturezaDeOperacao = ids.Natureza, IdAnoAgricola = ids.Ano, NumeroNotaFiscal = "2201", SerieNotaFiscal = "1", IdTipo = 1,
                        DataDeEmissao = new DateTime(2026, 3, 10), DataDeSaida = new DateTime(2026, 3, 10), TipoDeNotaFiscal = 1, ValorLiquido = 100m, Repositorio = new Repositorio() };
                    nota.AdicionaItem(new NotaFiscalDeSaidaBO.Item { Quantidade = 1m, ValorTotal = 100m, ValorLiquido = 100m, CstIcms = "70", ValorIcms = 18m, ValorIcmsSt = 5m,
                        CodificacaoDoCredito = new CodificacaoContabilBO { IdContaContabil = ids.Receita, IdUnidadeDeNegocio = ids.Unidade } });
                    // Sums the debit amounts per account, so an account with several debit lines
                    // gets their total. Value throws if any debit line has no ValorDebito.
                    return nota.ContabilizaVenda().Debitos.GroupBy(p => p.IdContaContabil).ToDictionary(g => g.Key, g => g.Sum(p => p.ValorDebito.Value));
                });

                // The ICMS account is indexed directly, so a missing ICMS debit fails with
                // KeyNotFoundException. The ST account falls back to 0, so its absence shows as 5
                // expected against 0.
                Assert.Equal(18m, debitos[ids.DebitoIcms]);
                Assert.Equal(5m, debitos.ContainsKey(ids.DebitoIcmsSt) ? debitos[ids.DebitoIcmsSt] : 0m);
            }
            finally
            {
                // Runs even when an assertion fails, putting back the earlier setting and dropping
                // the cache again so the restored value is the one read next.
                Ambiente.NoBanco(db => { new ParametroDeSistemaRepository().AtualizaParametro("CONTABILIZAR_IMPOSTOS_NF_SAIDA", anterior ?? "0"); return 0; });
                CacheProvider.RemoveCache(BancoDeTestes.Nome);
            }
        }

        [Fact]
        public void AnIncomingNoteWithIcmsIsSavedWithABalancedEntry()
        {
            // Seeds for an incoming note, TipoDeNotaFiscal 0. It makes four accounts (0 customer,
            // 1 item, 2 and 3 ICMS debit and credit), a unit of measure, an accountable nature and
            // a state registration for the company. Only their ids are returned.
            var ids = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA ENTRADA ICMS", Natureza = "JURIDICA", Ativa = true };
                var contas = Enumerable.Range(0, 4).Select(i => new ContaContabilEntity { CodigoReduzido = 6711 + i, Classificacao = "9.67.1" + i, Nome = "CONTA ENTRADA ICMS " + i, Natureza = "D", Grau = 3, Ativa = true }).ToArray();
                var unidade = new UnidadeDeNegocioEntity { Nome = "UNIDADE ENTRADA ICMS" };
                var medida = new UnidadeDeMedidaEntity { Abreviatura = "UN", IsAtiva = true, Multiplo = 1 };
                var natureza = new NaturezaDeOperacaoEntity { Descricao = "ENTRADA", IsContabilizavel = true };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<UnidadeDeNegocioEntity>().InsertOnSubmit(unidade);
                db.GetTable<UnidadeDeMedidaEntity>().InsertOnSubmit(medida);
                db.GetTable<NaturezaDeOperacaoEntity>().InsertOnSubmit(natureza);
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                db.SubmitChanges();
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE ENTRADA ICMS", Juridica = true, IsCliente = true, Ativo = true, IdContaCliente = contas[0].Id };
                var inscricao = new InscricaoEstadualEntity { Numero = "670.670.670", IdEmpresa = empresa.Id, Nome = "SEDE", Ativa = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.GetTable<InscricaoEstadualEntity>().InsertOnSubmit(inscricao);
                db.GetTable<global::Domain.entity.Imposto>().InsertOnSubmit(new global::Domain.entity.Imposto { Nome = "ICMS", Ativo = true, IdEmpresa = empresa.Id, IdContaContabilDebito = contas[2].Id, IdContaContabilCredito = contas[3].Id });
                db.SubmitChanges();
                return new { Empresa = empresa.Id, Cliente = cliente.Id, Inscricao = inscricao.Id, Item = contas[1].Id, Unidade = unidade.Id, Medida = medida.Id, Natureza = natureza.Id, Ano = ano.Id };
            });
            // The DTO is serialized to JSON and sent as the request body, so it goes through the
            // same reading as a client call. Its one item of 100 with ICMS 18 is debited to the
            // item account.
            var nota = new NotaFiscalDeSaidaDTO { IdEmpresa = ids.Empresa, IdCliente = ids.Cliente, IdInscricaoEstadual = ids.Inscricao, IdNaturezaDeOperacao = ids.Natureza, IdAnoAgricola = ids.Ano, NumeroNotaFiscal = "6701", SerieNotaFiscal = "1",
                Tipo = new GenericoVO { Id = 1 }, TipoDeNotaFiscal = 0, DataDeEmissao = new DateTime(2026, 3, 10), DataDeSaida = new DateTime(2026, 3, 10), ValorLiquido = 100m };
            nota.Itens.Add(new NotaFiscalDeSaidaDTO.Item { Especificacoes = "INSUMO", IdUnidadeDeMedida = ids.Medida, Quantidade = 1m, ValorTotal = 100m, ValorLiquido = 100m, ValorIcms = 18m,
                CodificacaoDoDebito = new CodificacaoContabilDTO { IdContaContabil = ids.Item, IdUnidadeDeNegocio = ids.Unidade } });
            var anterior = Ambiente.NoBanco(db => new ParametroDeSistemaRepository().ValorDeParametro("CONTABILIZAR_IMPOSTOS_NF_SAIDA"));
            Ambiente.NoBanco(db => { new ParametroDeSistemaRepository().AtualizaParametro("CONTABILIZAR_IMPOSTOS_NF_SAIDA", "1"); return 0; });
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            try
            {
                // Goes through VendasAPIService with the test session id, the same entry point a
                // client uses.
                var resposta = new global::VeldeVik.services.VendasAPIService().SalvaNotaFiscalDeSaida(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(nota))));

                Assert.True(resposta.IsSucesso, resposta.Mensagem);
                // The saved note's id comes back inside the response's JSON data. It then selects
                // the entry whose origin is 'Nota Fiscal de Saída' with that id.
                var idNota = JsonConvert.DeserializeObject<NotaFiscalDeSaidaDTO>(resposta.Dados).Id;
                var partidas = Ambiente.NoBanco(db => (from l in db.GetTable<LancamentoContabilEntity>()
                                                       join p in db.GetTable<PartidaContabilEntity>() on l.Id equals p.IdLancamento
                                                       where l.Origem == "Nota Fiscal de Saída" && l.IdOrigem == idNota
                                                       select new { p.Natureza, p.Valor }).ToList());
                // Both sides must total 118, the item's 100 plus the ICMS 18, so the entry
                // balances with the tax included.
                Assert.Equal(118m, partidas.Where(p => p.Natureza == "DEBITO").Sum(p => p.Valor));
                Assert.Equal(118m, partidas.Where(p => p.Natureza == "CREDITO").Sum(p => p.Valor));
            }
            finally
            {
                Ambiente.NoBanco(db => { new ParametroDeSistemaRepository().AtualizaParametro("CONTABILIZAR_IMPOSTOS_NF_SAIDA", anterior ?? "0"); return 0; });
                CacheProvider.RemoveCache(BancoDeTestes.Nome);
            }
        }

        [Fact]
        public void ANoteOfAnAutomaticallyNumberedRegistrationPassesValidationWithoutANumber()
        {
            // Seeds a company, customer, nature and year, then a registration flagged
            // IsNumeracaoAutomatica. That registration needs the company's generated id, hence the
            // second submit.
            var ids = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA NUMERACAO", Natureza = "JURIDICA", Ativa = true };
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE NUMERACAO", Juridica = true, IsCliente = true, Ativo = true };
                var natureza = new NaturezaDeOperacaoEntity { Descricao = "VENDA" };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.GetTable<NaturezaDeOperacaoEntity>().InsertOnSubmit(natureza);
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.SubmitChanges();
                var inscricao = new InscricaoEstadualEntity { Numero = "220.220.220", IdEmpresa = empresa.Id, Nome = "SEDE", Ativa = true, IsNumeracaoAutomatica = true };
                db.GetTable<InscricaoEstadualEntity>().InsertOnSubmit(inscricao);
                db.SubmitChanges();
                return new[] { empresa.Id, cliente.Id, natureza.Id, ano.Id, inscricao.Id };
            });
            // Dropped after seeding so the validation reads the new registration rather than a
            // cached list.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);

            // The number is left for the automatic numbering to give, as the service's save validates it.
            foreach (var numero in new[] { "", null })
                Ambiente.NoBanco(db =>
                {
                    // Valida must return without throwing both for an empty and for a null
                    // NumeroNotaFiscal. Each value gets its own NoBanco call and repository.
                    new NotaFiscalDeSaidaBO { IdEmpresa = ids[0], IdCliente = ids[1], IdNaturezaDeOperacao = ids[2], IdAnoAgricola = ids[3], IdInscricaoEstadual = ids[4], NumeroNotaFiscal = numero, SerieNotaFiscal = "1", IdTipo = 1,
                        DataDeEmissao = new DateTime(2026, 3, 10), DataDeSaida = new DateTime(2026, 3, 10), TipoDeNotaFiscal = 1, Repositorio = new Repositorio() }.Valida();
                    return 0;
                });
        }

        [Fact]
        public void AMalformedTrialBalanceFilterGivesAnUnsuccessfulAnswer()
        {
            // DataInicial holds text that is not a date, so the filter cannot be read. The service
            // must then answer with IsSucesso false and a non-empty message rather than throw.
            var resposta = new global::VeldeVik.services.ContabilidadeGerencialAPIService().ConsultaBalancete(SessaoDeTestes.Id,
                new MemoryStream(Encoding.UTF8.GetBytes("{\"DataInicial\":\"março\",\"DataFinal\":\"2026-03-31T00:00:00\"}")));

            Assert.False(resposta.IsSucesso);
            Assert.False(string.IsNullOrEmpty(resposta.Mensagem));
        }

        [Fact]
        public void TheAccountingLogReadsBackEachPostingsAccountWithItsOwnClassification()
        {
            var contas = Ambiente.NoBanco(db =>
            {
                // The first and third accounts share the name CAIXA LOG but differ in
                // classification. A log that matched accounts by name would give one of them the
                // other's classification.
                var novas = new[] { new ContaContabilEntity { CodigoReduzido = 6701, Classificacao = "1.1.67.001", Nome = "CAIXA LOG", Grau = 5, Ativa = true },
                    new ContaContabilEntity { CodigoReduzido = 6702, Classificacao = "1.1.67.002", Nome = "BANCO LOG", Grau = 5, Ativa = true },
                    new ContaContabilEntity { CodigoReduzido = 6703, Classificacao = "3.1.67.003", Nome = "CAIXA LOG", Grau = 5, Ativa = true } };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(novas);
                // A manual entry of 100 on 15 March 2067. Each account gets a debit line of 10 on
                // it, and a TransacaoRealizada records its inclusion with the entry's id as
                // origin.
                var lancamento = new LancamentoContabilEntity { IdEmpresa = 1, IdAnoAgricola = 1, DataReferencia = new DateTime(2067, 3, 15), Historico = "LOG 30", Origem = "Manual", Valor = 100m };
                db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(lancamento);
                db.SubmitChanges();
                db.GetTable<PartidaContabilEntity>().InsertAllOnSubmit(novas.Select(c => new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = c.Id, Natureza = "DEBITO", Valor = 10m }));
                db.GetTable<TransacaoRealizada>().InsertOnSubmit(new TransacaoRealizada { DataEHora = new DateTime(2067, 3, 15, 10, 0, 0), Tela = "LANÇAMENTOS CONTÁBEIS", Transacao = "INCLUSÃO", IdOrigem = lancamento.Id });
                // Account id to classification: the pairs the log has to read back.
                return novas.ToDictionary(c => c.Id, c => c.Classificacao);
            });

            // The log is asked for just the entry's day. Denormalize is called before Itens is
            // read.
            var log = new global::VeldeVik.services.ContabilidadeGerencialService().ConsultaLogContabil(SessaoDeTestes.Id, new DateTime(2067, 3, 15), new DateTime(2067, 3, 15));
            log.Denormalize();

            // Both sides are ordered by account id, so the check is that each posting's account
            // carries its own classification, whatever order the log lists them in.
            Assert.Equal(contas.OrderBy(c => c.Key), log.Itens.Select(i => new System.Collections.Generic.KeyValuePair<int, string>(i.IdContaContabil, i.Classificacao)).OrderBy(c => c.Key));
        }

        [Fact]
        public void SavingABudgetAllocationAgainKeepsEachItemInItsOwnStoredRowWithItsNewValue()
        {
            // One service instance saves, reads back and saves again.
            var servico = new global::VeldeVik.services.ContabilidadeGerencialService2();
            // First save: an allocation of 30 split 50/50 into two items of 15, on accounts 6001
            // and 6002.
            servico.SalvaApropriacaoDoBudget(SessaoDeTestes.Id, new ApropriacaoDoBudgetDTO { Origem = "APROPRIACAO 60", IdOrigem = 60, Descricao = "APROPRIACAO 60", Valor = 30m,
                Itens = new List<ApropriacaoDoBudgetDTO.Item> { new ApropriacaoDoBudgetDTO.Item { IdConta = 6001, Percentagem = 50m, Valor = 15m },
                    new ApropriacaoDoBudgetDTO.Item { IdConta = 6002, Percentagem = 50m, Valor = 15m } } });
            // Lists the stored items of the allocation with origin APROPRIACAO 60 and id 60 as
            // 'id:account:value' joined by ';', ordered by row id. Single throws when there is no
            // such allocation or more than one.
            Func<string> itens = () => Ambiente.NoBanco(db =>
            {
                var idApropriacao = db.GetTable<ApropriacaoDoBudgetEntity>().Single(a => a.Origem == "APROPRIACAO 60" && a.IdOrigem == 60).Id;
                return string.Join(";", db.GetTable<ItemDeApropriacaoDoBudgetEntity>().Where(i => i.IdApropriacao == idApropriacao).OrderBy(i => i.Id).ToList().Select(i => i.Id + ":" + i.IdConta + ":" + i.Valor.ToString("0.00")));
            });
            // Keeps only the row ids from the first save, e.g. '41:6001:15.00;42:6002:15.00' gives
            // 41 and 42.
            var antes = itens().Split(';').Select(i => i.Split(':')[0]).ToList();

            // The allocation as the screen reads it back, with new values for its two items.
            var apropriacao = servico.ConsultaApropriacaoDoBudgetPorOrigem(SessaoDeTestes.Id, "APROPRIACAO 60", 60);
            // The assertion expects Itens[0] to be the 6001 item, so it relies on the read-back
            // keeping that order.
            apropriacao.Itens[0].Valor = 10m;
            apropriacao.Itens[1].Valor = 20m;
            servico.SalvaApropriacaoDoBudget(SessaoDeTestes.Id, apropriacao);

            // Passes only with the same row ids as before holding the new values. A second save
            // that re-inserted the items, or swapped values between rows, would change the text.
            Assert.Equal(antes[0] + ":6001:10.00;" + antes[1] + ":6002:20.00", itens());
        }
    }
}
