/*
 * Creates a company, a client and three service invoices: one valid in the month, one cancelled in
 * the month, and one in the following month. It then exports that month inside the same unit of
 * work. Only the valid invoice of the month should count, which gives one note, a total of 1000,
 * and a single line.
 */
using System;
using BusinessObjects.exportador;
using DataAccess.Entity;
using Domain.entity;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class ExportadorDeNotasFiscaisDeServicosCordilheiraTests
    {
        [Fact]
        public void WritesOneLineForEachInvoiceOfTheMonthLeavingCancelledOnesOutOfLinesAndTotals()
        {
            var exportacao = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "FAZENDA CORDILHEIRA" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                var cliente = new ClienteFornecedorEntity { Nome = "TOMADOR", Cnpj = "12.345.678/0001-95", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                db.GetTable<NotaFiscalDeServicosEntity>().InsertAllOnSubmit(new[]
                {
                    new NotaFiscalDeServicosEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, Serie = "A", NumeroDaNota = 123, DataDeEmissao = new DateTime(2026, 3, 15), ValorTotalDosServicos = 1000m },
                    new NotaFiscalDeServicosEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, Serie = "A", NumeroDaNota = 124, DataDeEmissao = new DateTime(2026, 3, 16), ValorTotalDosServicos = 500m, DataDoCancelamento = new DateTime(2026, 3, 17) },
                    new NotaFiscalDeServicosEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, Serie = "A", NumeroDaNota = 125, DataDeEmissao = new DateTime(2026, 4, 1), ValorTotalDosServicos = 700m }
                });
                db.SubmitChanges();

                // The export runs in the same unit of work that inserted the rows, after they were
                // submitted, so it reads them before any commit.
                return new ExportadorDeNotasFiscaisDeServicosCordilheira().Exporta(new ExportacaoDeNotasFiscaisDeServicos { IdEmpresa = empresa.Id, AnoDeReferencia = 2026, MesDeReferencia = 3 });
            });

            Assert.Equal(1, exportacao.NumeroDeNotas);
            Assert.Equal(1000m, exportacao.ValorTotal);
            var linha = Assert.Single(exportacao.NotasFiscais);
            // The line starts with "1", then the emission date as ddMMyyyy, the note number padded
            // to six digits twice (123 becomes 000123), and the date again.
            Assert.StartsWith("1" + "15032026" + "000123" + "000123" + "15032026", linha);
            // The series appears padded with spaces, and the client's CNPJ keeps its punctuation
            // here.
            Assert.Contains("A  ", linha);
            Assert.Contains("12.345.678/0001-95", linha);
        }
    }
}
