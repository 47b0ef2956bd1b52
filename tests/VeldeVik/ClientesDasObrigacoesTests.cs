using System.Linq;
using DataAccess.Entity;
using Domain.entity;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// An obligation's linked clients carry their names, which its screen and the
    /// notices sent to them show.
    /// </summary>
    [Collection("MariaDB")]
    public class ClientesDasObrigacoesTests
    {
        /// <summary>
        /// The email picks the one link this test made; Single fails if the obligation comes back
        /// with no link at that address or with more than one.
        /// </summary>
        [Fact]
        public void AnObligationsLinkedClientsCarryTheirNames()
        {
            var idObrigacao = Ambiente.NoBanco(db =>
            {
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE OBRIGACAO 19", Juridica = true, IsCliente = true, Ativo = true };
                var obrigacao = new Obrigacao { Nome = "DCTFWEB 19", Periodicidade = "MENSAL", Dia = 20, MesInicial = 1, AnoInicial = 2026, Ativo = true, AvisarCliente = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.GetTable<Obrigacao>().InsertOnSubmit(obrigacao);
                // The obligation and client need their database Ids before the link that points at
                // both can be built.
                db.SubmitChanges();
                db.GetTable<ClienteObrigacao>().InsertOnSubmit(new ClienteObrigacao { IdObrigacao = obrigacao.Id, IdCliente = cliente.Id, Email = "cliente19@example.com" });
                return obrigacao.Id;
            });

            var obrigacaoConsultada = new global::VeldeVik.services.ServicosService2().ConsultaObrigacao(SessaoDeTestes.Id, idObrigacao);

            // The link was saved with only the client's Id, so the name here is one the query
            // filled in from the client.
            Assert.Equal("CLIENTE OBRIGACAO 19", obrigacaoConsultada.ClienteObrigacoes.Single(c => c.Email == "cliente19@example.com").NomeDoCliente);
        }
    }
}
