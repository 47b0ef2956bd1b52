/*
 * Checks that license validation throws while no license key is stored, even though an active user
 * exists and the licensed-users parameter is set to 40. It opens and finalizes the unit of work
 * itself, in a try/finally, instead of going through Ambiente.NoBanco.
 */
using System;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Repository;
using Tests.DataAccess;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class LicencaControllerTests
    {
        [Fact]
        public void RefusesTheLoginWhileTheLicenceParameterHoldsNoLicenceKey()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                db.GetTable<UsuarioEntity>().InsertOnSubmit(new UsuarioEntity { Nome = "USUARIO ATIVO", Senha = "x", Ativo = true, Email = "ativo@localhost" });
                new ParametroDeSistemaRepository().AtualizaParametro("NUMERO_DE_USUARIOS_LICENCIADOS", "40");
                db.SubmitChanges();

                var erro = Assert.Throws<Exception>(() => new LicencaController().Valida());

                // The message reports a maximum of 0, not the parameter's 40, so the limit comes
                // from the missing key rather than from the parameter.
                Assert.Contains("O número máximo de usuários ativos da licença é 0.", erro.Message);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
