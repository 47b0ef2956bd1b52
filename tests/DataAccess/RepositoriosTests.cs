/*
 * Uses repositories the way services do: through a Repositorio on the current working unit, saving
 * business objects, submitting, and reading them back with a fresh Repositorio. It covers an
 * accounting entry whose lines are replaced on resave, an agricultural year built from a
 * starting-month parameter, a parameter updated twice, and a session user who reaches only
 * permitted companies. The last test finalizes its first unit before opening a second one bound to
 * the new session, and removes the session afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Repositories saving and reading business objects through the working unit, as the services
    /// use them.
    /// </summary>
    [Collection("MariaDB")]
    public class RepositoriosTests
    {
        [Fact]
        public void ANewEntryIsSavedWithItsLinesAndResavingWithoutALineDeletesIt()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                var lancamento = new LancamentoContabilBO { IdEmpresa = 1, IdAnoAgricola = 1, DataReferencia = new DateTime(2024, 5, 10), Historico = "COMPRA", Origem = "TesteDoRepositorio", IdOrigem = 5, Valor = 80m };
                // The debit of 80 balances the two credits of 50 and 30.
                lancamento.Partidas = new List<LancamentoContabilBO.Partida>
                {
                    new LancamentoContabilBO.Partida { IdContaContabil = 1, ValorDebito = 80m },
                    new LancamentoContabilBO.Partida { IdContaContabil = 2, ValorCredito = 50m },
                    new LancamentoContabilBO.Partida { IdContaContabil = 3, ValorCredito = 30m }
                };

                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.SubmitChanges();

                Assert.True(lancamento.Id > 0);
                // After saving, DataReferenciaOriginal holds the date that was saved.
                Assert.Equal(lancamento.DataReferencia, lancamento.DataReferenciaOriginal);
                var linhas = WorkingUnit.GetDb().GetTable<PartidaContabilEntity>().Where(p => p.IdLancamento == lancamento.Id).ToList();
                Assert.Equal(3, linhas.Count);
                // Each line's nature follows from whether it has ValorDebito or ValorCredito set.
                // Sorted alphabetically, the two CREDITO lines come before the DEBITO line.
                Assert.Equal(new[] { "CREDITO", "CREDITO", "DEBITO" }, linhas.Select(p => p.Natureza).OrderBy(n => n));

                var lido = new Repositorio().LancamentosContabeis.Consulta("TesteDoRepositorio", 5);
                // Dropping account 3's line and raising account 2's credit to 80 keeps the entry
                // balanced against the debit of 80.
                lido.Partidas.RemoveAll(p => p.IdContaContabil == 3);
                lido.Partidas.Single(p => p.IdContaContabil == 2).ValorCredito = 80m;
                // A separate repository saves the object that was read back, and the reread below
                // shows that account 3's stored line was deleted because it is no longer in the
                // object.
                var outro = new Repositorio();
                outro.LancamentosContabeis.Salva(lido);
                outro.SubmitChanges();

                var relido = new Repositorio().LancamentosContabeis.Consulta(lancamento.Id);
                Assert.Equal(new[] { 1, 2 }, relido.Partidas.Select(p => p.IdContaContabil).OrderBy(i => i));
                Assert.Equal(80m, relido.Creditos.Single().ValorCredito);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void AMissingAgriculturalYearIsMadeFromTheStartingMonthAndFoundByDateOnceSaved()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                // With July as the first month, 15 February 2031 falls in the year that runs from
                // 1 July 2030 to 30 June 2031.
                repositorio.ParametrosDeSistema.AtualizaParametro("MES_INICIAL_DO_ANO_AGRICOLA", 7);
                repositorio.SubmitChanges();

                var ano = repositorio.AnosAgricolas.ConsultaOuCriaAno(new DateTime(2031, 2, 15));

                // An Id of 0 shows the year was built in memory and not read from the database.
                Assert.Equal(0, ano.Id);
                Assert.Equal(new DateTime(2030, 7, 1), ano.DataInicial);
                Assert.Equal(new DateTime(2031, 6, 30), ano.DataFinal);
                Assert.Equal("2030/2031", ano.AnoFormatado);

                repositorio.AnosAgricolas.SalvaAno(ano);
                repositorio.SubmitChanges();
                repositorio.AnosAgricolas.LimpaCache();

                // 31 December 2030 at 18:00 lies inside the saved year. 1 July 2031 is the day
                // after DataFinal, so no year is found for it.
                Assert.Equal(ano.Id, repositorio.AnosAgricolas.ConsultaAno(new DateTime(2030, 12, 31, 18, 0, 0)).Id);
                Assert.Null(repositorio.AnosAgricolas.ConsultaAno(new DateTime(2031, 7, 1)));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void UpdatingAParameterTwiceKeepsOneRowWithTheLastValue()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var parametros = new ParametroDeSistemaRepository();
                // The submit between the two updates means the second update meets the stored row;
                // the count of one below shows it updated that row rather than inserting another.
                parametros.AtualizaParametro("NOTIFICAR_TESTES", "NÃO");
                WorkingUnit.GetDb().SubmitChanges();
                parametros.AtualizaParametro("NOTIFICAR_TESTES", "SIM");
                WorkingUnit.GetDb().SubmitChanges();

                Assert.Equal(1, WorkingUnit.GetDb().GetTable<ParametroDeSistemaEntity>().Count(p => p.Nome == "NOTIFICAR_TESTES"));
                // The stored value "SIM" reads back as true.
                Assert.True(new ParametroDeSistemaRepository().ValorDeParametroAsBool("NOTIFICAR_TESTES"));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void TheSessionUserSeesOnlyTheCompaniesItWasGivenAccessTo()
        {
            int idPermitida;
            global::Domain.dto.Session sessao;
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                var perfil = new PerfilBO { Nome = "CONSULTA" };
                repositorio.Perfis.SalvaPerfil(perfil);
                repositorio.SubmitChanges();
                var usuario = new UsuarioBO { Nome = "EMPRESAS", Senha = "x", IdPerfil = perfil.Id, Ativo = true, Repositorio = repositorio };
                repositorio.Usuarios.SalvaUsuario(usuario);
                var permitida = new EmpresaBO { Nome = "FAZENDA PERMITIDA", CnpjCpf = "11.111.111/0001-11", Ativa = true };
                var outra = new EmpresaBO { Nome = "FAZENDA VEDADA", CnpjCpf = "22.222.222/0001-22", Ativa = true };
                repositorio.Empresas.SalvaEmpresa(permitida);
                repositorio.Empresas.SalvaEmpresa(outra);
                repositorio.SubmitChanges();
                // Only the first company gets a permission for the new user.
                repositorio.PermissoesDeAcessoAEmpresas.SalvaPermissoesDoUsuario(usuario.Id, new[] { new PermissaoDeAcessoAEmpresaBO { IdEmpresa = permitida.Id, IdUsuario = usuario.Id } });
                repositorio.SubmitChanges();
                idPermitida = permitida.Id;

                var credenciais = new CredenciaisDeUsuario { NomeDoBancoDeDados = BancoDeTestes.Nome, NomeDoUsuario = "EMPRESAS", NomeDoComputadorCliente = "PC", NomeDoUsuarioNoWindows = "teste" };
                // The session is created while the sessionless unit is still open, from the saved
                // user and credentials that point at the test database.
                sessao = SessionController.CreateSession(BancoDeTestes.Nome, usuario, credenciais);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

            // This unit is bound to the new session, so the repositories below act for its user.
            WorkingUnit.Init(sessao.SessionId);
            try
            {
                var repositorio = new Repositorio();

                Assert.Equal("EMPRESAS", repositorio.Usuarios.ConsultaUsuarioDaSessao().Nome);
                // Only the company with a permission is listed, as a single id.
                Assert.Equal(new[] { idPermitida }, repositorio.Empresas.ListaEmpresasPermitidas().Select(e => e.Id));
                // The lookup by CNPJ/CPF, given bare digits, finds exactly one company: the one
                // stored with punctuation, even though the user has no permission for it.
                Assert.Single(repositorio.Empresas.ListaEmpresasPeloCnpjCpf("22222222000122"));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
                // The session is removed after the unit is finalized, whether or not the
                // assertions passed.
                SessionController.RemoveSession(sessao);
            }
        }
    }
}
