/*
 * Invokes the obligations service's two private notification callbacks by reflection and checks
 * the notification record each one leaves. In the client test, an obligation is due in two days
 * with warnings at 10 and 3 days, so warning number 2 must be recorded for the client's address.
 * In the user test, an obligation is due in eight days, inside only the first warning window, so
 * warning 1 is recorded for the responsible user. Each test inserts its own client, email account,
 * obligation and scheduled occurrence, and sets the parameters that enable and shape the messages.
 * It then looks up the record by the obligation's Id.
 */
using System;
using System.Linq;
using System.Reflection;
using BusinessObjects.service;
using DataAccess.Entity;
using DataAccess.Repository;
using Domain.entity;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class NotificacoesDeObrigacoesServiceTests
    {
        [Fact]
        public void TheDailyClientRunRecordsTheSecondWarningOfAnObligationDueSoon()
        {
            // Two days ahead is within the second warning's 3 days, so the second warning applies
            // rather than the first.
            var vencimento = DateTime.Today.AddDays(2);
            var idObrigacao = Ambiente.NoBanco(db =>
            {
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE COM OBRIGACAO", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                var conta = new ContaDeEmailEntity { Descricao = "OBRIGACOES", ServidorSMTP = "localhost", Porta = 1, Usuario = "obrigacoes@localhost", Senha = "" };
                db.GetTable<ContaDeEmailEntity>().InsertOnSubmit(conta);
                var obrigacao = new Obrigacao { Nome = "DCTFWEB 2053", Periodicidade = "Mensal", Dia = 1, MesInicial = 1, AnoInicial = 2053, Ativo = true, AvisarCliente = true, DiasPrimeiroAviso = 10, DiasSegundoAviso = 3 };
                db.GetTable<Obrigacao>().InsertOnSubmit(obrigacao);
                // Submitted before the link rows, because they need the generated Ids of the
                // client and the obligation.
                db.SubmitChanges();
                // This link's address is the one expected later as the notification's recipients.
                db.GetTable<ClienteObrigacao>().InsertOnSubmit(new ClienteObrigacao { IdObrigacao = obrigacao.Id, IdCliente = cliente.Id, Email = "cliente@localhost" });
                db.GetTable<ObrigacaoAgendadaEntity>().InsertOnSubmit(new ObrigacaoAgendadaEntity { IdCliente = cliente.Id, IdObrigacao = obrigacao.Id, DataAgendada = vencimento, Nome = obrigacao.Nome, Situacao = "Em aberto" });
                var parametros = new ParametroDeSistemaRepository();
                parametros.AtualizaParametro("NOTIFICAR_CLIENTES_SOBRE_OBRIGACOES", "1");
                // Subject and body are templates with bracketed placeholders; no assertion looks
                // at their text.
                parametros.AtualizaParametro("ASSUNTO_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES", "[Nome da obrigação] vence em [Data de vencimento]");
                parametros.AtualizaParametro("TEXTO_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES", "Prezado [Nome do cliente]");
                // The account is referenced by its generated Id as text, which only exists after
                // the submit above.
                parametros.AtualizaParametro("CONTA_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES", conta.Id.ToString());
                db.SubmitChanges();
                return obrigacao.Id;
            });

            // The timer's callback for clients.
            typeof(NotificacoesDeObrigacoesService).GetMethod("notificaClientes", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });

            // SingleOrDefault throws if more than one notification was recorded for the
            // obligation, so a duplicate fails the test as well.
            var notificacao = Ambiente.NoBanco(db => db.GetTable<NotificacaoDeObrigacaoEntity>().SingleOrDefault(n => n.IdObrigacao == idObrigacao));
            Assert.NotNull(notificacao);
            Assert.Equal(2, notificacao.NumeroDoAviso);
            Assert.Equal(vencimento, notificacao.DataVencimento);
            Assert.Equal("cliente@localhost", notificacao.Destinatarios);
        }

        [Fact]
        public void TheDailyUserRunRecordsTheFirstWarningOfTheObligationsInTheUsersCharge()
        {
            // Eight days ahead is inside the first warning's 10 days but outside the second's 3,
            // so the first warning is expected.
            var vencimento = DateTime.Today.AddDays(8);
            var idObrigacao = Ambiente.NoBanco(db =>
            {
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE DO CONTADOR", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                var usuario = new UsuarioEntity { Nome = "CONTADOR RESPONSAVEL", Senha = "x", Ativo = true, Email = "contador@localhost" };
                db.GetTable<UsuarioEntity>().InsertOnSubmit(usuario);
                var conta = new ContaDeEmailEntity { Descricao = "OBRIGACOES DOS USUARIOS", ServidorSMTP = "localhost", Porta = 1, Usuario = "obrigacoes@localhost", Senha = "" };
                db.GetTable<ContaDeEmailEntity>().InsertOnSubmit(conta);
                // AvisarUsuario is set instead of AvisarCliente, and no client link is inserted,
                // so the user run is the one that should record the warning.
                var obrigacao = new Obrigacao { Nome = "EFD 2053", Periodicidade = "Mensal", Dia = 1, MesInicial = 1, AnoInicial = 2053, Ativo = true, AvisarUsuario = true, DiasPrimeiroAviso = 10, DiasSegundoAviso = 3 };
                db.GetTable<Obrigacao>().InsertOnSubmit(obrigacao);
                db.SubmitChanges();
                // IdUsuario makes the new user responsible for this occurrence, and that user's
                // email is the recipient the assertion expects.
                db.GetTable<ObrigacaoAgendadaEntity>().InsertOnSubmit(new ObrigacaoAgendadaEntity { IdCliente = cliente.Id, IdObrigacao = obrigacao.Id, IdUsuario = usuario.Id, DataAgendada = vencimento, Nome = obrigacao.Nome, Situacao = "Em aberto" });
                var parametros = new ParametroDeSistemaRepository();
                parametros.AtualizaParametro("NOTIFICAR_USUARIOS_SOBRE_OBRIGACOES", "1");
                parametros.AtualizaParametro("ASSUNTO_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS", "Obrigações de [Nome do usuário]");
                parametros.AtualizaParametro("TEXTO_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS", "[Quadro de obrigações]");
                parametros.AtualizaParametro("CONTA_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS", conta.Id.ToString());
                db.SubmitChanges();
                return obrigacao.Id;
            });

            // The timer's callback for users.
            typeof(NotificacoesDeObrigacoesService).GetMethod("notificaUsuarios", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });

            var notificacao = Ambiente.NoBanco(db => db.GetTable<NotificacaoDeObrigacaoEntity>().SingleOrDefault(n => n.IdObrigacao == idObrigacao));
            Assert.NotNull(notificacao);
            Assert.Equal(1, notificacao.NumeroDoAviso);
            Assert.Equal("contador@localhost", notificacao.Destinatarios);
        }
    }
}
