/*
 * Saves a two-sided accounting entry for a fixed company Id and exports that month's entries. The
 * test checks that the debit side and the credit side each become their own line of 24
 * semicolon-separated fields. The entry is built through the domain object and saved through its
 * repository, so its sides are stored the way the application stores them.
 */
using System;
using System.Linq;
using BusinessObjects.exportador;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class ExportadorDeLancamentosContabeisJBContadorTests
    {
        [Fact]
        public void WritesOneSemicolonLineOfTwentyFourFieldsForEachSideOfAnEntry()
        {
            // This Id is a bare number, not a created company; the exporter filters on it and
            // writes it padded to five digits, as 07301.
            const int idEmpresa = 7301;
            var idLancamento = Ambiente.NoBanco(db =>
            {
                var debito = new ContaContabilEntity { CodigoReduzido = 7311, Classificacao = "7.3.11", Nome = "FRETES", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var credito = new ContaContabilEntity { CodigoReduzido = 7312, Classificacao = "7.3.12", Nome = "BANCO", Natureza = "CREDORA", Grau = 3, Ativa = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { debito, credito });
                db.SubmitChanges();

                var repositorio = new Repositorio();
                var lancamento = new LancamentoContabilBO { IdEmpresa = idEmpresa, IdAnoAgricola = 1, DataReferencia = new DateTime(2026, 3, 15), Historico = "PAGAMENTO DE FRETE", NumeroDocumento = "NF 10", Origem = "Manual", Valor = 100m, Repositorio = repositorio };
                lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = debito.Id, ValorDebito = 100m });
                lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = credito.Id, ValorCredito = 100m });
                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.SubmitChanges();
                return lancamento.Id;
            });

            var exportacao = Ambiente.NoBanco(db => new ExportadorDeLancamentosContabeisJBContador().Exporta(
                new ExportacaoContabilDTO { IdEmpresa = idEmpresa, DataInicial = new DateTime(2026, 3, 1), DataFinal = new DateTime(2026, 3, 31) }));

            // The count is 2 because each side becomes a line, while the total stays 100 rather
            // than 200.
            Assert.Equal(2, exportacao.NumeroDeLancamentos);
            Assert.Equal(100m, exportacao.ValorTotal);
            var linhas = exportacao.Lancamentos.Select(l => l.Split(';')).ToList();
            Assert.All(linhas, campos => Assert.Equal(24, campos.Length));
            // The first fields are the company, the date as ddMMyyyy, and the debit and credit
            // accounts padded to six digits, with zeros in the side that does not apply. They are
            // followed by the value padded to 13 characters with two decimals and a zero-filled
            // field.
            Assert.Equal(new[] { "07301", "15032026", "007311", "000000", "0000000100.00", "0000" }, linhas[0].Take(6));
            Assert.Equal(new[] { "07301", "15032026", "000000", "007312", "0000000100.00", "0000" }, linhas[1].Take(6));
            // Text fields are quoted and padded to a fixed width: 200 characters for the history,
            // and 25 characters for the entry's Id at index 22.
            Assert.Equal("'" + "PAGAMENTO DE FRETE".PadRight(200) + "'", linhas[0][6]);
            Assert.Equal("'" + idLancamento.ToString().PadRight(25) + "'", linhas[0][22]);
        }
    }
}
