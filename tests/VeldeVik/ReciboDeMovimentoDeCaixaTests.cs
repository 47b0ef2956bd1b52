/*
 * Checks that a receipt made from a cash movement fills the template's issuer placeholder with the
 * legal name of the movement's company. The rows are inserted in the order their keys require. The
 * cache is then cleared and the finance service is called with the shared test session, the
 * movement id and the template id. Being in the MariaDB collection, the test never runs alongside
 * the collection's other tests.
 */
using System;
using DataAccess.Cache;
using DataAccess.Entity;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The current account of a cash movement reads its company through the repository.
    /// </summary>
    [Collection("MariaDB")]
    public class ReciboDeMovimentoDeCaixaTests
    {
        [Fact]
        public void AReceiptOfACashMovementNamesItsCompany()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                // Nome and RazaoSocial differ on purpose, so the assertion can tell which one the
                // receipt used: only the legal name ends in LTDA.
                var empresa = new EmpresaEntity { Nome = "EMPRESA RECIBO", RazaoSocial = "EMPRESA RECIBO LTDA", Natureza = "JURIDICA", Ativa = true };
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE RECIBO", Juridica = true, IsCliente = true, Ativo = true };
                var modelo = new ModeloDeDocumentoEntity { TipoDeDocumento = "RECIBO", Nome = "RECIBO 16", Texto = "[Nome do Emitente] RECEBEU [Valor]" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.GetTable<ModeloDeDocumentoEntity>().InsertOnSubmit(modelo);
                // Submitted before the account and the movement are built, because those need the
                // company and client ids that the database assigns on this submit.
                db.SubmitChanges();
                var conta = new ContaCorrenteEntity { IdEmpresa = empresa.Id, TipoDeConta = "BANCO CONTA MOVIMENTO", Nome = "BANCO RECIBO", Situacao = "ATIVA" };
                db.GetTable<ContaCorrenteEntity>().InsertOnSubmit(conta);
                // A second submit, since the movement needs conta.Id, which only exists once the
                // account is stored.
                db.SubmitChanges();
                var movimentacao = new MovimentacaoFinanceiraEntity { IdContaCorrente = conta.Id, Data = new DateTime(2026, 3, 2), DataVencimento = new DateTime(2026, 3, 2), IdClienteFornecedor = cliente.Id, NomeFavorecido = "CLIENTE RECIBO", Natureza = "ENTRADA", Valor = 50m, Descricao = "RECEBIMENTO", Situacao = "N", IdEmpresa = empresa.Id };
                db.GetTable<MovimentacaoFinanceiraEntity>().InsertOnSubmit(movimentacao);
                db.SubmitChanges();
                return new[] { movimentacao.Id, modelo.Id };
            });
            // The rows went straight through the data context, so the cache is dropped to keep the
            // service from answering with entries read before they existed.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);

            var recibo = new global::VeldeVik.services.FinanceiroService3().GeraReciboDeMovimentacaoFinanceira(SessaoDeTestes.Id, ids[0], ids[1]);

            // The template is "[Nome do Emitente] RECEBEU [Valor]", so the legal name gives
            // "EMPRESA RECIBO LTDA RECEBEU …", while the trade name would give "EMPRESA RECIBO
            // RECEBEU …" and fail.
            Assert.StartsWith("EMPRESA RECIBO LTDA RECEBEU", recibo.Texto);
        }
    }
}
