/*
 * Integration tests of WorkingUnit against the shared database. The helpers insere and consulta
 * each open and finalize their own unit without a session, so a write and a later read run in
 * separate contexts. The tests cover an insert that fills Id and TimeStamp, an update that changes
 * the TimeStamp, a stale update refused with ChangeConflictException, a delete, and work that is
 * rolled back or never committed.
 */
using System;
using System.Data.Linq;
using System.Linq;
using DataAccess.Context;
using Domain.entity;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Entities written and read through WorkingUnit and AppDataContext the way the services do:
    /// one unit of work per call, a transaction around the writes.
    /// </summary>
    [Collection("MariaDB")]
    public class WorkingUnitTests
    {
        /// <summary>
        /// Inserts inside a committed transaction and returns the same instance, with the Id and
        /// TimeStamp filled by SubmitChanges.
        /// </summary>
        private static PreferenciaDeColuna insere(string tela)
        {
            var preferencia = new PreferenciaDeColuna { IdUsuario = 1, NomeDaTela = tela, NomeDaColuna = "Valor", IsVisivel = true };
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                WorkingUnit.StartTransaction();
                WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>().InsertOnSubmit(preferencia);
                WorkingUnit.GetDb().SubmitChanges();
                WorkingUnit.CommitTransaction();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
            return preferencia;
        }

        /// <summary>
        /// Reads in a separate unit and returns null when no row has the id.
        /// </summary>
        private static PreferenciaDeColuna consulta(int id)
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                return WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>().FirstOrDefault(p => p.Id == id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void InsertsAndReadsBackAnEntityWithItsKeyAndVersion()
        {
            var preferencia = insere("INCLUSAO");

            Assert.True(preferencia.Id > 0);
            Assert.NotNull(preferencia.TimeStamp);
            var lida = consulta(preferencia.Id);
            Assert.Equal("INCLUSAO", lida.NomeDaTela);
            Assert.True(lida.IsVisivel);
            // The version held after the insert is the same one read back from the database.
            Assert.Equal(preferencia.TimeStamp, lida.TimeStamp);
        }

        [Fact]
        public void AnUpdateChangesTheVersionAndAStaleUpdateIsRefused()
        {
            var id = insere("ALTERACAO").Id;

            // This unit is not finalized here. The stale change to antiga is submitted in it
            // further down, after the second unit has ended.
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            var antiga = WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>().Single(p => p.Id == id);
            var versaoAntiga = antiga.TimeStamp;

            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            WorkingUnit.StartTransaction();
            var atual = WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>().Single(p => p.Id == id);
            atual.IsVisivel = false;
            WorkingUnit.GetDb().SubmitChanges();
            WorkingUnit.CommitTransaction();
            WorkingUnit.FinalizeWork();

            // The committed update gave the row a new version, and that new version is the one
            // stored.
            Assert.NotEqual(versaoAntiga, atual.TimeStamp);
            Assert.Equal(atual.TimeStamp, consulta(id).TimeStamp);

            // The first unit still holds the row as it was before the update.
            try
            {
                WorkingUnit.StartTransaction();
                antiga.NomeDaColuna = "Outra";
                // antiga still carries the TimeStamp from before the update, so the submit is
                // refused as a change conflict.
                Assert.Throws<ChangeConflictException>(() => WorkingUnit.GetDb().SubmitChanges());
                WorkingUnit.RollbackTransaction();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
            // The refused change did not reach the row, which keeps the column name it was
            // inserted with.
            Assert.Equal("Valor", consulta(id).NomeDaColuna);
        }

        [Fact]
        public void DeletesAnEntity()
        {
            var id = insere("EXCLUSAO").Id;

            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                WorkingUnit.StartTransaction();
                var tabela = WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>();
                // The row is loaded first so the context tracks it before deleting it.
                tabela.DeleteOnSubmit(tabela.Single(p => p.Id == id));
                WorkingUnit.GetDb().SubmitChanges();
                WorkingUnit.CommitTransaction();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

            Assert.Null(consulta(id));
        }

        /// <summary>
        /// Both rows share the screen name DESFEITA. The first is rolled back explicitly. The
        /// second is submitted inside a transaction that is never committed before FinalizeWork.
        /// </summary>
        [Fact]
        public void WorkRolledBackOrLeftUncommittedIsUndone()
        {
            var preferencia = new PreferenciaDeColuna { IdUsuario = 2, NomeDaTela = "DESFEITA", NomeDaColuna = "Valor", IsVisivel = true };
            var naoConfirmada = new PreferenciaDeColuna { IdUsuario = 2, NomeDaTela = "DESFEITA", NomeDaColuna = "Data", IsVisivel = true };

            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                WorkingUnit.StartTransaction();
                WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>().InsertOnSubmit(preferencia);
                WorkingUnit.GetDb().SubmitChanges();
                WorkingUnit.RollbackTransaction();

                WorkingUnit.StartTransaction();
                WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>().InsertOnSubmit(naoConfirmada);
                // Submitted but not committed. The unit ends in finally with this transaction
                // still open.
                WorkingUnit.GetDb().SubmitChanges();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                // Zero rows show that neither the rolled-back insert nor the uncommitted one was
                // kept.
                Assert.Equal(0, WorkingUnit.GetDb().GetTable<PreferenciaDeColuna>().Count(p => p.NomeDaTela == "DESFEITA"));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
