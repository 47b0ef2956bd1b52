/*
 * Reads and saves the packing production pallets, clears their box count, and hands out box ids.
 * Changes are queued on the data context and reach the database only when it submits; nothing in
 * this class calls SubmitChanges. Box ids come from a counter kept as a system parameter. A new
 * pallet's number comes from the highest number already used in its order's packing house.
 */
using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PalletDaProducaoPackingRepository : RepositoryBase, IPalletDaProducaoPackingRepository
    {
        /// <summary>
        /// Null when there is no such pallet.
        /// </summary>
        public PalletDaProducaoPackingBO ConsultaPalletDaProducao(int idPalletDaProducao)
        {
            // The projection runs inside the query, so only this one row's fields are read.
            return Db.GetTable<PalletDaProducaoPackingEntity>().Where(p => p.Id == idPalletDaProducao).Select(p => new PalletDaProducaoPackingBO
            {
                Id = p.Id,
                TimeStamp = p.TimeStamp,
                IdOrdemDeProducao = p.IdOrdemDeProducao,
                IdFichaTecnica = p.IdFichaTecnica,
                Caixas = p.Caixas
            }).FirstOrDefault();
        }

        public void ExcluiCaixasDoPallet(int idPallet)
        {
            // A missing pallet throws; otherwise only the box count is cleared, and the change is
            // written when the context submits.
            var entity = Db.GetTable<PalletDaProducaoPackingEntity>().FirstOrDefault(p => p.Id == idPallet);
            if (entity == null) throw new Exception("Pallet da produção não encontrado!");
            entity.Caixas = 0;
        }

        /// <summary>
        /// Reserves the next numeroDeIds box ids from the counter kept in the PACKING_ULTIMO_ID_CAIXA
        /// parameter.
        /// </summary>
        public List<int> GeraIdsDeNovasCaixas(int numeroDeIds)
        {
            var parametros = new ParametroDeSistemaRepository();
            // Example: with the counter at 100 and numeroDeIds 3, the counter becomes 103 and the
            // call returns 101, 102 and 103; a count of 0 returns an empty list and leaves the
            // counter as it was.
            var ultimo = parametros.ValorDeParametroAsInt("PACKING_ULTIMO_ID_CAIXA");
            parametros.AtualizaParametro("PACKING_ULTIMO_ID_CAIXA", ultimo + numeroDeIds);
            return Enumerable.Range(ultimo + 1, numeroDeIds).ToList();
        }

        /// <summary>
        /// Queues the pallet; a new one takes the next number of its order's packing house.
        /// </summary>
        public void SalvaPalletDaProducao(PalletDaProducaoPackingBO palletBO)
        {
            var table = Db.GetTable<PalletDaProducaoPackingEntity>();
            PalletDaProducaoPackingEntity entity;
            if (palletBO.Id == 0)
            {
                // A new pallet looks up its order's packing house, then takes the highest pallet
                // number there plus one: with 41 as the highest, it gets 42.
                var idPackingHouse = Db.GetTable<OrdemDeProducaoPackingEntity>().Where(o => o.Id == palletBO.IdOrdemDeProducao).Select(o => o.IdPackingHouse).FirstOrDefault();
                entity = new PalletDaProducaoPackingEntity { Numero = new DataAccess.Reader.PalletDaProducaoPackingReader().ConsultaMaiorNumeroDoPallet(idPackingHouse) + 1 };
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(p => p.Id == palletBO.Id);
                if (entity == null) throw new Exception("Pallet da produção não encontrado!");
                Copia(palletBO.TimeStamp, entity.TimeStamp);
            }
            entity.IdOrdemDeProducao = palletBO.IdOrdemDeProducao;
            entity.IdFichaTecnica = palletBO.IdFichaTecnica;
            entity.Caixas = palletBO.Caixas;
            // Hooks the BO to the entity's change events, so it hears values set later, such as a
            // new Id.
            entity.PropertyChanged += palletBO.EntityChanged;
        }
    }
}
