/*
 * Saves, renames and deletes a bank record through the manager, with each call in its own
 * committed unit of work, so each read sees what the previous commit left.
 */
using BusinessObjects.manager;
using Domain.entity;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class BancoManagerTests
    {
        [Fact]
        public void RegistersRenamesAndDeletesABankEachInItsOwnUnitOfWork()
        {
            var banco = Ambiente.NoBanco(db => new BancoManager().Salva(new Banco { Codigo = "998", Nome = "BANCO DE TESTES" }));
            // A positive Id shows that the insert got a generated key.
            Assert.True(banco.Id > 0);

            banco.Nome = "BANCO RENOMEADO";
            Ambiente.NoBanco(db => new BancoManager().Salva(banco));
            Assert.Equal("BANCO RENOMEADO", Ambiente.NoBanco(db => new BancoManager().Consulta(banco.Id)).Nome);

            Ambiente.NoBanco(db => { new BancoManager().Exclui(banco); return 0; });
            Assert.Null(Ambiente.NoBanco(db => new BancoManager().Consulta(banco.Id)));
        }
    }
}
