using System.Linq;
using BusinessObjects.manager;
using DataTransfer.DTO;
using Domain.entity;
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
    }
}
