/*
 * Reads and writes packing delivery confirmations and their pallets. ConsultaConfirmacao builds
 * the BO with two queries, one for the header and one for the pallets, and skips the second when
 * the header is missing. Saving is split in two steps that must run in this order for a new
 * confirmation. SalvaConfirmacao puts the new Id on the BO, and SalvaPalletsDaConfirmacao then
 * stamps that Id on every pallet. Both only queue their changes, which the caller writes with
 * SubmitChanges.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Packing delivery confirmations and their pallets. Neither table generates its key, so a new
    /// row takes the next Id after the highest stored.
    /// </summary>
    public class ConfirmacaoPackingRepository : RepositoryBase, IConfirmacaoPackingRepository
    {
        /// <summary>
        /// The confirmation with its pallets; null when there is none.
        /// </summary>
        public ConfirmacaoPackingBO ConsultaConfirmacao(int idConfirmacao)
        {
            var confirmacao = Db.GetTable<ConfirmacaoPackingEntity>().Where(c => c.Id == idConfirmacao).Select(c => new ConfirmacaoPackingBO
            {
                Id = c.Id,
                TimeStamp = c.TimeStamp,
                IdOrdemDeProducao = c.IdOrdemDeProducao,
                DataDeEmissao = c.DataDeEmissao,
                IdPackingHouseDeOrigem = c.IdPackingHouseDeOrigem,
                IdArmazemDeDestino = c.IdArmazemDeDestino,
                IdMotorista = c.IdMotorista,
                PlacaDoVeiculo = c.PlacaDoVeiculo
            }).FirstOrDefault();
            // Returning here keeps the pallet query from running for an id that has no header row.
            if (confirmacao == null) return null;
            // Pallets come back in Id order, so new pallets, which take higher Ids, end up after
            // the stored ones.
            confirmacao.Pallets = Db.GetTable<PalletDaConfirmacaoPackingEntity>().Where(p => p.IdConfirmacao == idConfirmacao).OrderBy(p => p.Id)
                .Select(p => new ConfirmacaoPackingDTO.PalletDTO
                {
                    Id = p.Id,
                    IdConfirmacao = p.IdConfirmacao,
                    NumeroDoPallet = p.NumeroDoPallet,
                    DescricaoDoProduto = p.DescricaoDoProduto,
                    NumeroDeCaixas = p.NumeroDeCaixas,
                    Volume = p.Volume
                }).ToList();
            return confirmacao;
        }

        /// <summary>
        /// Queues the confirmation without its pallets; a new one gets its Id at once.
        /// </summary>
        public void SalvaConfirmacao(ConfirmacaoPackingBO confirmacaoBO)
        {
            var table = Db.GetTable<ConfirmacaoPackingEntity>();
            ConfirmacaoPackingEntity entity;
            // An Id of 0 marks a confirmation not yet stored; any other value must match a stored
            // row or the method throws.
            if (confirmacaoBO.Id == 0)
            {
                entity = new ConfirmacaoPackingEntity { Id = ProximoId<ConfirmacaoPackingEntity>() };
                table.InsertOnSubmit(entity);
                // The Id is on the BO before any submit, so SalvaPalletsDaConfirmacao can give it
                // to the pallets in the same unit of work.
                confirmacaoBO.Id = entity.Id;
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == confirmacaoBO.Id);
                if (entity == null) throw new Exception("Confirmação de entrega não encontrada!");
                // Copia gets the BO's TimeStamp and the row's only for an existing row, since a
                // new row has none stored yet.
                Copia(confirmacaoBO.TimeStamp, entity.TimeStamp);
            }
            entity.IdOrdemDeProducao = confirmacaoBO.IdOrdemDeProducao;
            entity.DataDeEmissao = confirmacaoBO.DataDeEmissao;
            entity.IdPackingHouseDeOrigem = confirmacaoBO.IdPackingHouseDeOrigem;
            entity.IdArmazemDeDestino = confirmacaoBO.IdArmazemDeDestino;
            entity.IdMotorista = confirmacaoBO.IdMotorista;
            entity.PlacaDoVeiculo = confirmacaoBO.PlacaDoVeiculo;
            entity.PropertyChanged += confirmacaoBO.EntityChanged;
        }

        /// <summary>
        /// Makes the stored pallets of the confirmation exactly its BO's: new ones are added, known
        /// ones updated and the others deleted.
        /// </summary>
        public void SalvaPalletsDaConfirmacao(ConfirmacaoPackingBO confirmacaoBO)
        {
            var table = Db.GetTable<PalletDaConfirmacaoPackingEntity>();
            // Stored pallets by Id; each one matched in the loop is removed, so whatever is left
            // at the end is deleted.
            var gravados = table.Where(p => p.IdConfirmacao == confirmacaoBO.Id).ToDictionary(p => p.Id);
            foreach (var pallet in confirmacaoBO.Pallets)
            {
                PalletDaConfirmacaoPackingEntity entity;
                if (pallet.Id == 0)
                {
                    entity = new PalletDaConfirmacaoPackingEntity { Id = ProximoId<PalletDaConfirmacaoPackingEntity>() };
                    table.InsertOnSubmit(entity);
                    pallet.Id = entity.Id;
                }
                else
                {
                    // A non-zero Id must belong to this confirmation's stored pallets. A pallet of
                    // another confirmation throws, and so does a second BO pallet with the same
                    // Id, because the first one already removed it from the dictionary.
                    if (!gravados.TryGetValue(pallet.Id, out entity)) throw new Exception(string.Format("Pallet {0} da confirmação não encontrado!", pallet.Id));
                    gravados.Remove(pallet.Id);
                }
                // Both the BO pallet and the row are stamped with the confirmation's Id, which
                // moves a new pallet under it.
                pallet.IdConfirmacao = confirmacaoBO.Id;
                entity.IdConfirmacao = confirmacaoBO.Id;
                entity.NumeroDoPallet = pallet.NumeroDoPallet;
                entity.DescricaoDoProduto = pallet.DescricaoDoProduto;
                entity.NumeroDeCaixas = pallet.NumeroDeCaixas;
                entity.Volume = pallet.Volume;
            }
            // Example: stored pallets 5, 6 and 7, and a BO holding 5, 7 and one new pallet. Pallet
            // 6 is queued for deletion, and the new pallet takes the next Id.
            if (gravados.Any()) table.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
