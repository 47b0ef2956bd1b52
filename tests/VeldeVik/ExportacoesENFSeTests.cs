/*
 * Checks fixed-width export lines and an invoice draft. Two tests seed a balanced entry without a
 * document number for company 191 in 2054. They then run the IRPF and managerial-accounting
 * exports over that year in the layout named in the request, and look for the expected run of
 * fields. A third test builds a company whose NFS-e municipality code matches a stored
 * municipality and checks that its ISS tax reaches the created invoice. json turns request text
 * into the UTF-8 stream the API services read.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The Dalnovio exports of an entry saved without a document number (the accounting one with a
    /// history longer than its 150-character field), and the service invoice of a company whose NFS-e municipality has no platform.
    /// </summary>
    [Collection("MariaDB")]
    public class ExportacoesENFSeTests
    {
        /// <summary>
        /// Each call makes a new stream, positioned at its start, to be read by one service call.
        /// </summary>
        private static Stream json(string texto) => new MemoryStream(Encoding.UTF8.GetBytes(texto));

        [Fact]
        public void TheIRPFBookWritesABlankDocumentForAnEntryWithoutOne()
        {
            Ambiente.NoBanco(db =>
            {
                // The reduced codes 81 and 82 come from the classifications "8.1" and "8.2" with
                // the dot removed.
                var contas = new[] { "8.1", "8.2" }.Select(c => new ContaIRPFEntity { CodigoReduzido = int.Parse(c.Replace(".", "")), Classificacao = c, SequenciaClassificacao = 1, Nome = "CONTA " + c, Natureza = "DEVEDORA", Grau = 2, Ativa = true }).ToList();
                db.GetTable<ContaIRPFEntity>().InsertAllOnSubmit(contas);
                // The entry has no document number; its debit and credit lines of 80 below balance
                // each other.
                var lancamento = new LancamentoIRPFEntity { IdEmpresa = 191, DataReferencia = new DateTime(2054, 2, 3), Historico = "VENDA", Valor = 80m };
                db.GetTable<LancamentoIRPFEntity>().InsertOnSubmit(lancamento);
                db.SubmitChanges();
                db.GetTable<PartidaIRPFEntity>().InsertAllOnSubmit(new[]
                {
                    new PartidaIRPFEntity { IdLancamento = lancamento.Id, IdContaIRPF = contas[0].Id, ValorDebito = 80m },
                    new PartidaIRPFEntity { IdLancamento = lancamento.Id, IdContaIRPF = contas[1].Id, ValorCredito = 80m }
                });
                return 0;
            });

            var exportacao = new global::VeldeVik.services.IRPFService().ExportaLancamentos(SessaoDeTestes.Id, new ExportacaoIRPFDTO
            {
                IdEmpresa = 191, DataInicial = new DateTime(2054, 1, 1), DataFinal = new DateTime(2054, 12, 31), SistemaDeContabilidade = "Dalnovio"
            });

            // The line must hold 80.00 right-aligned in 14 characters, then a 0, then 20 spaces
            // where the document would go, then a 30-digit zero-padded field. Single also requires
            // exactly one exported line for the year.
            Assert.Contains("80.00".PadLeft(14) + "0" + new string(' ', 20) + "0".PadLeft(30, '0'), exportacao.Lancamentos.Single());
        }

        [Fact]
        public void TheAccountingExportWritesABlankDocumentForAnEntryWithoutOne()
        {
            var idConta = Ambiente.NoBanco(db =>
            {
                // The reduced codes are 19100 and 19101 by index; 1.9.1 is used as the debit
                // account and 3.9.1 as the credit account.
                var contas = new[] { "1.9.1", "3.9.1" }.Select((c, i) => new ContaContabilEntity { CodigoReduzido = 19100 + i, Classificacao = c, Nome = "CONTA " + c, Natureza = "DEBITO", Grau = 3, Ativa = true }).ToList();
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                // The history is 10 + 160 = 170 characters long, longer than the 150-character
                // field of the export.
                var lancamento = new LancamentoContabilEntity { IdEmpresa = 191, IdAnoAgricola = 1, DataReferencia = new DateTime(2054, 2, 3), Historico = "PAGAMENTO " + new string('X', 160), Origem = "MovimentacaoFinanceira", Valor = 50m };
                db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(lancamento);
                db.SubmitChanges();
                db.GetTable<PartidaContabil>().InsertAllOnSubmit(new[]
                {
                    new PartidaContabil { IdLancamento = lancamento.Id, IdContaContabil = contas[0].Id, Natureza = "DEBITO", Valor = 50m },
                    new PartidaContabil { IdLancamento = lancamento.Id, IdContaContabil = contas[1].Id, Natureza = "CREDITO", Valor = 50m }
                });
                // Only the debit account id is returned, and the export request filters on it
                // alone.
                return contas[0].Id;
            });

            var resposta = new global::VeldeVik.services.ContabilidadeGerencialAPIService().ExportaLancamentos(SessaoDeTestes.Id,
                json("{\"IdEmpresa\":191,\"DataInicial\":\"2054-01-01T00:00:00\",\"DataFinal\":\"2054-12-31T00:00:00\",\"SistemaDeContabilidade\":\"Dalnovio\",\"IdsContasContabeis\":[" + idConta + "]}"));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // The two classifications without dots, 191 and 391, are each right-aligned in 16
            // characters and follow 0302.
            Assert.Contains("0302" + "191".PadLeft(16) + "391".PadLeft(16), resposta.Dados);
            // The history is cut to its first 150 characters (10 + 140). It is followed by 50.00
            // in 14 characters, a 0, 20 blank document characters and a 30-digit field ending in
            // 1.
            Assert.Contains(("PAGAMENTO " + new string('X', 140)) + "50.00".PadLeft(14) + "0" + new string(' ', 20) + "1".PadLeft(30, '0'), resposta.Dados);
        }

        [Fact]
        public void AServiceInvoiceOfAMunicipalityWithoutPlatformKeepsItsISS()
        {
            var idEmpresa = Ambiente.NoBanco(db =>
            {
                var uf = new UnidadeDaFederacaoEntity { Sigla = "MT", Nome = "MATO GROSSO" };
                db.GetTable<UnidadeDaFederacaoEntity>().InsertOnSubmit(uf);
                // MunicipioNFSe equals the CodigoIBGE of the municipality inserted below, which
                // the company's head-office address points to.
                var empresa = new EmpresaEntity { Nome = "EMPRESA SORRISO", Natureza = "JURIDICA", Ativa = true, MunicipioNFSe = "5107925" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<CfopEntity>().InsertOnSubmit(new CfopEntity { Nome = "PRESTACAO DE SERVICO", UtilizavelEmNFSe = true });
                db.SubmitChanges();
                var municipio = new MunicipioEntity { Nome = "SORRISO", CodigoIBGE = "5107925", IdEstado = uf.Id };
                db.GetTable<MunicipioEntity>().InsertOnSubmit(municipio);
                // An active ISS tax at a 5 percent rate for the company; the created invoice must
                // list it by name.
                db.GetTable<ImpostoEntity>().InsertOnSubmit(new ImpostoEntity { IdEmpresa = empresa.Id, Nome = "ISS", Ativo = true, Aliquota = 5m });
                db.SubmitChanges();
                db.GetTable<EnderecoDeEmpresaEntity>().InsertOnSubmit(new EnderecoDeEmpresaEntity { IdEmpresa = empresa.Id, IdMunicipio = municipio.Id, Logradouro = "AV. BLUMENAU", IsSede = true });
                return empresa.Id;
            });

            // The request names only the company, so the municipality, tax and CFOP all come from
            // the seeded rows.
            var resposta = new global::VeldeVik.services.ServicosAPIService().CriaNotaFiscalDeServicos(SessaoDeTestes.Id, json("{\"IdEmpresa\":" + idEmpresa + "}"));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Assert.Contains("\"NomeDoImposto\":\"ISS\"", resposta.Dados);
        }
    }
}
