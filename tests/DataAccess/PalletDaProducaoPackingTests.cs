/*
 * Checks how a new production pallet is numbered. Two orders of packing house 9071 are written;
 * the earlier one already holds pallet number 5. A pallet built from the app's DTO for the other
 * order gets number 6. So numbering continues across the orders of one packing house instead of
 * restarting for each order.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Packing;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// A production pallet sent by the packing app and saved as the packing service does.
    /// </summary>
    [Collection("MariaDB")]
    public class PalletDaProducaoPackingTests
    {
        [Fact]
        public void ANewPalletJoinsItsOrderAndTakesTheNextNumberOfItsPackingHouse()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var anterior = new OrdemDeProducaoPackingEntity { IdPackingHouse = 9071 };
                var ordem = new OrdemDeProducaoPackingEntity { IdPackingHouse = 9071 };
                db.GetTable<OrdemDeProducaoPackingEntity>().InsertAllOnSubmit(new[] { anterior, ordem });
                db.SubmitChanges();
                // Pallet 5 belongs to anterior, not to the order the new pallet will join.
                db.GetTable<PalletDaProducaoPackingEntity>().InsertOnSubmit(new PalletDaProducaoPackingEntity { IdOrdemDeProducao = anterior.Id, Numero = 5, Caixas = 40 });
                db.SubmitChanges();

                var repositorio = new Repositorio();
                var pallet = new PalletDaProducaoPackingBO { Repositorio = repositorio };
                // Atualiza fills the pallet from the DTO. The DTO carries no Numero, so the number
                // comes from the save.
                pallet.Atualiza(new PalletDaProducaoPackingDTO { IdOrdemDeProducao = ordem.Id, IdFichaTecnica = 3, Caixas = 48 });
                repositorio.PalletDaProducaoPacking.SalvaPalletDaProducao(pallet);
                repositorio.SubmitChanges();

                var salvo = db.GetTable<PalletDaProducaoPackingEntity>().Single(p => p.Id == pallet.Id);
                Assert.Equal(ordem.Id, salvo.IdOrdemDeProducao);
                // 5 + 1: the highest number in packing house 9071 plus one.
                Assert.Equal(6, salvo.Numero);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
