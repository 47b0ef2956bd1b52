/*
 * Creates a company, a client, a state registration and two sales invoices in different months,
 * then exports the file for the first month only and checks the structure of its lines. The
 * assertions follow the file's record layout: the opening 0000 record with the period and the
 * company's data, C100 records for invoices, the 9900 count per record type, the 0990 count of
 * block 0, and the closing 9999 total.
 */
using System;
using System.Linq;
using BusinessObjects.service;
using DataAccess.Entity;
using DataTransfer.DTO;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class ExportacaoEFDServiceTests
    {
        [Fact]
        public void TheEfdFileOpensWithTheRegistrationListsThePeriodsInvoicesAndCountsItsRecordsAndLines()
        {
            var idInscricao = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "FAZENDA EFD", RazaoSocial = "FAZENDA EFD LTDA", CnpjCpf = "22.222.222/0001-22", Ativa = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE EFD", Juridica = true, Cnpj = "33.333.333/0001-33", IsCliente = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                // The registration needs the company's generated Id, which is why the changes are
                // submitted just before it.
                var inscricao = new InscricaoEstadualEntity { Numero = "123.456.789", IdEmpresa = empresa.Id, Nome = "SEDE", Ativa = true, PerfilEFD = "A" };
                db.GetTable<InscricaoEstadualEntity>().InsertOnSubmit(inscricao);
                db.SubmitChanges();
                // One invoice falls inside the exported month and one falls after it, so exactly
                // one C100 record is expected; each invoice's number is its month.
                foreach (var data in new[] { new DateTime(2053, 3, 10), new DateTime(2053, 4, 2) })
                    db.GetTable<NotaFiscalDeSaidaEntity>().InsertOnSubmit(new NotaFiscalDeSaidaEntity
                    {
                        IdEmpresa = empresa.Id, IdInscricaoEstadual = inscricao.Id, IdCliente = cliente.Id, NumeroNotaFiscal = data.Month.ToString(), SerieNotaFiscal = "1",
                        DataDeEmissao = data, DataDeSaida = data, ValorTotalDosProdutos = 150m, ValorLiquido = 150m
                    });
                db.SubmitChanges();
                return inscricao.Id;
            });

            var exportacao = Ambiente.NoBanco(db => new ExportacaoEFDService().Exporta(new ExportacaoEFDDTO
            {
                IdInscricaoEstadual = idInscricao, CodigoFinalidade = "0", DataInicial = new DateTime(2053, 3, 1), DataFinal = new DateTime(2053, 3, 31)
            }));

            var linhas = exportacao.Linhas;
            // The period's dates are written as ddMMyyyy, and the CNPJ has its punctuation
            // removed.
            Assert.StartsWith("|0000|017|0|01032053|31032053|FAZENDA EFD LTDA|22222222000122||", linhas[0]);
            var notas = linhas.Where(l => l.StartsWith("|C100|")).ToList();
            Assert.Single(notas);
            Assert.StartsWith("|C100|1|0|", notas[0]);
            Assert.Contains("|10032053|10032053|150,00|", notas[0]);
            Assert.Contains("|9900|C100|1|", linhas);
            // The 9999 total counts every line of the file, itself included.
            Assert.Equal("|9999|" + linhas.Count + "|", linhas.Last());
            // The 0990 line counts every line that starts with "|0", itself included.
            Assert.Equal("|0990|" + linhas.Count(l => l.StartsWith("|0")) + "|", linhas.Single(l => l.StartsWith("|0990|")));
        }
    }
}
