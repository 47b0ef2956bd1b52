using System.IO;
using System.Linq;
using System.Text;
using BusinessObjects.manager;
using DataTransfer.DTO;
using Domain.entity;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// Jobs of issue 14, called in-process through the service classes with a session on the test database.
    /// </summary>
    [Collection("MariaDB")]
    public class Issue14ServicosTests
    {
        [Fact]
        public void ListaBancosIsReadAfterTheServiceReturns()
        {
            Ambiente.NoBanco(db => new BancoManager().Salva(new Banco { Codigo = "997", Nome = "BANCO LISTADO" }));

            var bancos = new global::VeldeVik.services.FinanceiroService().ListaBancos(SessaoDeTestes.Id);

            Assert.Contains(bancos.ToList(), b => b.Nome == "BANCO LISTADO");
        }

        [Fact]
        public void SalvaGrauDeContaContabilCreatesANewGrade()
        {
            var servico = new global::VeldeVik.services.ContabilidadeGerencialService();
            var grau = servico.SalvaGrauDeContaContabil(SessaoDeTestes.Id, new GrauDeContaContabilDTO { Grau = 9, Digitos = 3 });

            Assert.True(grau.Id > 0);
            Assert.Equal(3, servico.ConsultaGrauDeContaContabil(SessaoDeTestes.Id, grau.Id).Digitos);
        }

        [Fact]
        public void CalculaCustosDeArmazenagemReadsTheFortnightsOfTheRequest()
        {
            var servico = new global::VeldeVik.services.GraosAPIService();
            var tabela = servico.SalvaTabelaDeCustosDeRecepcao(SessaoDeTestes.Id, corpo("{\"A\":0,\"C\":1,\"D\":\"TABELA\",\"E\":true,\"F\":[]}"));

            var resposta = servico.CalculaCustosDeArmazenagem(SessaoDeTestes.Id, corpo("{\"IdItemDeEstoque\":1,\"IdsLocaisDeArmazenagem\":[1],"
                + "\"QuinzenaInicial\":{\"A\":2024,\"B\":3,\"C\":1},\"QuinzenaFinal\":{\"A\":2024,\"B\":3,\"C\":2},"
                + "\"IdTabelaDeCustosDeRecepcao\":" + JsonConvert.DeserializeObject<IdentificadorDTO>(tabela.Dados).Id + ",\"TaxaDeArmazenagem\":1,\"FormaDeCobrancaDosCustosDeRecepcao\":\"Monetária\"}"));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Assert.Equal(2, Ambiente.NoBanco(db => db.GetTable<global::DataAccess.Entity.CustoDeArmazenagemEntity>().Count(c => c.Ano == 2024 && c.Mes == 3)));
        }

        [Fact]
        public void AStockAdjustmentIsSavedAndDeleted()
        {
            var servico = new global::VeldeVik.services.EstoquesAPIService();
            var salva = servico.SalvaAjusteDeEstoque(SessaoDeTestes.Id, corpo("{\"DataReferencia\":\"2024-03-05T00:00:00\",\"Historico\":\"AJUSTE\",\"IdItem\":9141,"
                + "\"IdLocal\":9141,\"IdUnidadeDeMedida\":1,\"Natureza\":\"ENTRADA\",\"NumeroDocumento\":\"AJ14\",\"Quantidade\":10,\"Valor\":100,"
                + "\"LancamentoContabil\":{\"DataReferencia\":\"2024-03-05T00:00:00\",\"Historico\":\"AJUSTE\",\"IdEmpresa\":1,\"IsPrevisao\":true,"
                + "\"Origem\":\"MovimentoDeEstoque\",\"Valor\":100,\"Partidas\":[{\"IdContaContabil\":1,\"ValorDebito\":100},{\"IdContaContabil\":2,\"ValorCredito\":100}]}}"));
            Assert.True(salva.IsSucesso, salva.Mensagem);
            var id = Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Single(m => m.IdItem == 9141).Id);

            var exclui = servico.ExcluiAjusteDeEstoque(SessaoDeTestes.Id, corpo(id.ToString()));

            Assert.True(exclui.IsSucesso, exclui.Mensagem);
            Assert.False(Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Any(m => m.IdItem == 9141)));
        }

        private static Stream corpo(string json)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(json));
        }
    }
}
