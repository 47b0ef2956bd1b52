/*
 * Checks two obligation services against the test database. Consulting an obligation must return
 * its linked clients with their names, and scheduling a weekly obligation over a month must add
 * its remaining weekly dates next to the one already scheduled. Each test seeds rows through
 * Ambiente.NoBanco, calls ServicosService2 with the test session and compares what comes back or
 * what is stored.
 */
using System;
using System.Collections.Generic;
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
        [Fact]
        public void AnObligationsLinkedClientsCarryTheirNames()
        {
            var idObrigacao = Ambiente.NoBanco(db =>
            {
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE OBRIGACAO 19", Juridica = true, IsCliente = true, Ativo = true };
                // Client and obligation are submitted first so the link row can take both ids.
                var obrigacao = new Obrigacao { Nome = "DCTFWEB 19", Periodicidade = "MENSAL", Dia = 20, MesInicial = 1, AnoInicial = 2026, Ativo = true, AvisarCliente = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.GetTable<Obrigacao>().InsertOnSubmit(obrigacao);
                db.SubmitChanges();
                db.GetTable<ClienteObrigacao>().InsertOnSubmit(new ClienteObrigacao { IdObrigacao = obrigacao.Id, IdCliente = cliente.Id, Email = "cliente19@example.com" });
                return obrigacao.Id;
            });

            var obrigacaoConsultada = new global::VeldeVik.services.ServicosService2().ConsultaObrigacao(SessaoDeTestes.Id, idObrigacao);

            // The link row sets only ids and an email, so the name checked here comes from the
            // client row.
            Assert.Equal("CLIENTE OBRIGACAO 19", obrigacaoConsultada.ClienteObrigacoes.Single(c => c.Email == "cliente19@example.com").NomeDoCliente);
        }

        [Fact]
        public void AWeeklyObligationScheduledOnceInAMonthGetsItsOtherDueDatesOfThatMonth()
        {
            var idObrigacao = Ambiente.NoBanco(db =>
            {
                // A recurring weekly obligation starting on day 1 of December 2066.
                var obrigacao = new Obrigacao { Nome = "CONFERENCIA SEMANAL 30", Recorrente = true, Periodicidade = "Semanal", Dia = 1, MesInicial = 12, AnoInicial = 2066, Ativo = true };
                db.GetTable<Obrigacao>().InsertOnSubmit(obrigacao);
                db.SubmitChanges();
                // Client 93001 is linked by id alone, and its 1 December date is already scheduled
                // before the service runs.
                db.GetTable<ClienteObrigacao>().InsertOnSubmit(new ClienteObrigacao { IdObrigacao = obrigacao.Id, IdCliente = 93001, IdUsuario = 1 });
                db.GetTable<ObrigacaoAgendadaEntity>().InsertOnSubmit(new ObrigacaoAgendadaEntity { IdObrigacao = obrigacao.Id, IdCliente = 93001, IdUsuario = 1, DataAgendada = new DateTime(2066, 12, 1), Nome = obrigacao.Nome, Situacao = "Em aberto" });
                return obrigacao.Id;
            });

            // Schedules 1 to 31 December for client 93001 only.
            new global::VeldeVik.services.ServicosService2().CriaObrigacoesAgendadas(SessaoDeTestes.Id, new DateTime(2066, 12, 1), new DateTime(2066, 12, 31), new List<int> { 93001 });

            var dias = Ambiente.NoBanco(db => db.GetTable<ObrigacaoAgendadaEntity>().Where(o => o.IdObrigacao == idObrigacao).Select(o => o.DataAgendada.Day).ToList());
            // Weekly steps from the 1st give 1, 8, 15, 22 and 29; the list must hold each day
            // once, so the 1st scheduled beforehand must not be added again.
            Assert.Equal(new[] { 1, 8, 15, 22, 29 }, dias.OrderBy(d => d));
        }
    }
}
