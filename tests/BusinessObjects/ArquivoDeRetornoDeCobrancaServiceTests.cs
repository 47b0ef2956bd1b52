using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.dto;
using Domain.entity;
using Xunit;

namespace Tests.BusinessObjects
{
    /// <summary>
    /// The receipts built from the payments of a bank's collection return file.
    /// </summary>
    [Collection("MariaDB")]
    public class ArquivoDeRetornoDeCobrancaServiceTests
    {
        private static ArquivoDeRetornoDeCobrancaDTO.Detalhe pagamento(int idContaAReceber, decimal valorPrincipal)
        {
            return new ArquivoDeRetornoDeCobrancaDTO.Detalhe { NossoNumero = idContaAReceber.ToString(), IsPagamento = true, DataDaOcorrencia = "10/03/2026", DataDoCredito = "11/03/2026",
                ValorPrincipal = valorPrincipal, ValorRecebido = valorPrincipal, CodigoDaOcorrencia = "06", TipoDeOcorrenciaAcbr = "toLiquidado" };
        }

        [Fact]
        public void AReceivableWhoseReportedPrincipalDiffersIsNotAmongTheReceivedTitles()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA DO RETORNO", Natureza = "JURIDICA", Ativa = true };
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE DO RETORNO", Juridica = true, IsCliente = true, Ativo = true };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.SubmitChanges();
                var contas = Enumerable.Range(1, 2).Select(n => new ContaAReceber { Tipo = "NORMAL", IdEmpresa = empresa.Id, IdCliente = cliente.Id, IdAnoAgricola = ano.Id, IdMoeda = 1, ValorPrincipal = 100m,
                    NumeroDocumento = "RETORNO", NumeroParcela = n + "/2", DataVencimento = new DateTime(2026, 3, 10), DataFluxoDeCaixa = new DateTime(2026, 3, 10) }).ToList();
                db.GetTable<ContaAReceber>().InsertAllOnSubmit(contas);
                db.SubmitChanges();
                return contas.Select(c => c.Id).ToArray();
            });
            // Both are credited on the same day; the second reports 90.00 of its 100.00 open principal.
            var arquivo = new ArquivoDeRetornoDeCobrancaDTO { IdContaCorrente = 1, Detalhes = new List<ArquivoDeRetornoDeCobrancaDTO.Detalhe> { pagamento(ids[0], 100m), pagamento(ids[1], 90m) } };

            var recebimentos = Ambiente.NoBanco(db =>
            {
                var repositorio = new Repositorio();
                var contas = repositorio.ContasAReceber.Lista(ids);
                repositorio.Associa(contas);
                // The detail names each receivable by its nosso número, the key the receipts are built on.
                foreach (var conta in contas)
                    conta.NossoNumero = conta.Id.ToString();
                return (List<RecebimentoDeTitulosDTO>)typeof(ArquivoDeRetornoDeCobrancaService).GetMethod("criaRecebimento", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new ArquivoDeRetornoDeCobrancaService(), new object[] { arquivo, contas });
            });

            Assert.Equal("Valor incorreto", arquivo.Detalhes[1].Mensagem);
            Assert.Equal(new[] { ids[0] }, recebimentos.Single().TitulosRecebidos.Select(t => t.Id).ToArray());
        }
    }
}
