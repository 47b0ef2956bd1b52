/*
 * Tests two readers against rows each test inserts into the MariaDB test database. One reader
 * matches bank-statement lines to account movements; the other marks which companies a user may
 * access. Each test opens a working unit without a session, writes rows through the unit's data
 * context, calls the reader, and finalizes the unit in a finally block so a failing assertion
 * still closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataTransfer.DTO;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Readers (M to Z) whose queries hold a rule, run on rows the tests wrote.
    /// </summary>
    [Collection("MariaDB")]
    public class ReadersMZTests
    {
        [Fact]
        public void MovimentacoesCorrespondentesAUmExtratoSaoAsDaContaNaoReconciliadasDeMesmoDiaNaturezaEValor()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var dia = new DateTime(2024, 5, 10);
                // Builds movements that share the same day and value of 100 and differ only in
                // account, nature and status, so each unwanted movement varies in exactly one of
                // the things the match filters on.
                Func<int, string, string, MovimentacaoFinanceiraEntity> movimentacao = (idConta, natureza, situacao) => new MovimentacaoFinanceiraEntity
                {
                    IdContaCorrente = idConta, Data = dia, DataVencimento = dia, Natureza = natureza, Situacao = situacao, Valor = 100m,
                    IdEmpresa = 1, IdAnoAgricola = 1, IdOperacao = 1, IdClienteFornecedor = 1, Descricao = "TESTE", Origem = "Teste"
                };
                var correspondente = movimentacao(501, "ENTRADA", "N");
                // Only the first movement is expected to match; the other three differ from it in
                // status, nature and account respectively.
                db.GetTable<MovimentacaoFinanceiraEntity>().InsertAllOnSubmit(new[]
                {
                    correspondente,
                    movimentacao(501, "ENTRADA", "R"),
                    movimentacao(501, "SAIDA", "N"),
                    movimentacao(502, "ENTRADA", "N")
                });
                db.SubmitChanges();

                // The statement line is at 09:00 while the movements are dated at midnight, so a
                // match here shows the reader compares the day and not the exact time.
                var extrato = new List<LancamentoBancarioDTO> { new LancamentoBancarioDTO { Data = dia.AddHours(9), Historico = "DEPOSITO", Valor = 100m } };
                var lidas = new MovimentacaoFinanceiraReader().ListaMovimentacoesCorrespondentes(501, extrato);

                // Single() fails on zero or several results, so this checks both that the match
                // was found and that all three other movements were left out.
                Assert.Equal(correspondente.Id, lidas.Single().Id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void PermissoesDeAcessoAEmpresasMarcamSoAsEmpresasQueOUsuarioPodeAcessar()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var permitida = new EmpresaEntity { Nome = "EMPRESA PERMITIDA MZ", Ativa = true };
                var negada = new EmpresaEntity { Nome = "EMPRESA NEGADA MZ", Ativa = true };
                db.GetTable<EmpresaEntity>().InsertAllOnSubmit(new[] { permitida, negada });
                db.SubmitChanges();
                // User 9001 has a permission only for the permitted company, and the other
                // company's permission belongs to user 9002, so the reader must filter permissions
                // by user and not merely by whether a company has one.
                var permissao = new PermissaoDeAcessoAEmpresaEntity { IdEmpresa = permitida.Id, IdUsuario = 9001 };
                db.GetTable<PermissaoDeAcessoAEmpresaEntity>().InsertAllOnSubmit(new[] { permissao, new PermissaoDeAcessoAEmpresaEntity { IdEmpresa = negada.Id, IdUsuario = 9002 } });
                db.SubmitChanges();

                var empresas = new PermissoesDeAcessoAEmpresasReader().ListaPermissoes(9001).Empresas;

                Assert.True(empresas.Single(e => e.IdEmpresa == permitida.Id).IsAcessoPermitido);
                Assert.Equal(permissao.Id, empresas.Single(e => e.IdEmpresa == permitida.Id).IdPermissao);
                Assert.False(empresas.Single(e => e.IdEmpresa == negada.Id).IsAcessoPermitido);
                // A company the user has no permission for still appears in the list, marked as
                // not allowed and with a null permission id.
                Assert.Null(empresas.Single(e => e.IdEmpresa == negada.Id).IdPermissao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
