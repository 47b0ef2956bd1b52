/*
 * Writes a column preference row, drops the IsVisivel column from its table and runs
 * AppDataContext.CheckSchemas again. The column must come back, and the existing row must still be
 * there, reading IsVisivel as false.
 */
using System.Linq;
using DataAccess.Context;
using Domain.entity;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// The schema check run at the service's start on a database that already has tables.
    /// </summary>
    [Collection("MariaDB")]
    public class CheckSchemasTests
    {
        [Fact]
        public void AddsTheColumnsAnExistingTableLacksAndKeepsItsRows()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                db.GetTable<PreferenciaDeColuna>().InsertOnSubmit(new PreferenciaDeColuna { IdUsuario = 3, NomeDaTela = "ESQUEMA", NomeDaColuna = "Valor" });
                db.SubmitChanges();
                // The row is submitted before the column is dropped, so the check runs on a table
                // that holds data.
                db.ExecuteCommand("ALTER TABLE PreferenciaDeColuna DROP COLUMN IsVisivel");

                // This is the same call the test fixture makes to build the schema.
                AppDataContext.CheckSchemas();

                var linha = db.GetTable<PreferenciaDeColuna>().Single(p => p.NomeDaTela == "ESQUEMA");
                // The row survived, and the re-added column reads false for it.
                Assert.False(linha.IsVisivel);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
