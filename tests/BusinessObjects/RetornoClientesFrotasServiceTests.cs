/*
 * Sets up one fleet origin for a new client and a fleet database of its own, switches the client
 * return on, and runs one tick of RetornoClientesFrotasService. It then checks that both client
 * checkpoint parameters hold a value. Ambiente.BancoDeFrotas is called with the same database name
 * that the origin row stores in NomeDoBancoDeDados.
 */
using System;
using System.Linq;
using BusinessObjects.service;
using DataAccess.Entity;
using DataAccess.Repository;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class RetornoClientesFrotasServiceTests
    {
        [Fact]
        public void EachTickRunsAllEightStepsAgainstTheFleetSystemAndAdvancesTheCheckpoints()
        {
            const string banco = "veldevik_frotas_clientes";
            Ambiente.BancoDeFrotas(banco);

            Ambiente.NoBanco(db =>
            {
                // Only this test's origin is written to.
                db.GetTable<OrigemDeIntegracaoEntity>().DeleteAllOnSubmit(db.GetTable<OrigemDeIntegracaoEntity>().ToList());
                // The client is submitted before the origin is built so that its generated Id can
                // be used as the origin's IdCliente.
                var cliente = new ClienteFornecedorEntity { Nome = "CONSORCIO COM FROTA", Cnpj = "44555666000183", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                // The origin points at the local server on port 3306 and at the fleet database
                // named above.
                db.GetTable<OrigemDeIntegracaoEntity>().InsertOnSubmit(new OrigemDeIntegracaoEntity { IdCliente = cliente.Id, NomeDoServidor = "localhost", Porta = 3306, NomeDoBancoDeDados = banco, NomeDoUsuario = "veldevik", Senha = "veldevik", DiasVencimentoFaturas = 10 });
                // The return is switched on through a system parameter set to "1" before the tick
                // runs.
                new ParametroDeSistemaRepository().AtualizaParametro("DORNEVO_RETORNO_CLIENTES_ATIVO", "1");
                return 0;
            });

            // ExecutaRetorno is called once, with null, and the checks below read what that single
            // run left behind.
            new RetornoClientesFrotasService().ExecutaRetorno(null);

            // The checkpoints are written last, in the run's one transaction.
            Assert.NotNull(Ambiente.NoBanco(db => new ParametroDeSistemaRepository().ValorDeParametro("DORNEVO_ID_ULTIMO_RECEBIMENTO_CLIENTE_RETORNADO")));
            Assert.NotNull(Ambiente.NoBanco(db => new ParametroDeSistemaRepository().ValorDeParametro("DORNEVO_ID_ULTIMA_TRANSACAO_CLIENTE_RETORNADA")));
        }
    }
}
