/*
 * Reads, queues the deletion of, and writes the justification recorded for a weighing's weight
 * difference, mapping table rows to the business object and back. Deleting and saving only queue
 * changes on the shared Db context, so nothing reaches the database until a caller submits.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Justifications of weight differences: at most one for each weighing.
    /// </summary>
    public class JustificativaDeDiferencaDePesagemRepository : RepositoryBase, IJustificativaDeDiferencaDePesagemRepository
    {
        /// <summary>
        /// Null when the weighing has none.
        /// </summary>
        public JustificativaDeDiferencaDePesagemBO ConsultaJustificativaDaPesagem(int idPesagem)
        {
            // If several rows exist for the weighing, ordering by Id makes the one with the lowest
            // Id the result.
            return (from j in Db.GetTable<JustificativaDeDiferencaDePesagemEntity>()
                    where j.IdPesagem == idPesagem
                    orderby j.Id
                    select new JustificativaDeDiferencaDePesagemBO
                    {
                        Id = j.Id,
                        TimeStamp = j.TimeStamp,
                        IdPesagem = j.IdPesagem,
                        IdUsuario = j.IdUsuario,
                        Data = j.Data,
                        PesoJustificadoEntrada = j.PesoJustificadoEntrada,
                        PesoJustificadoSaida = j.PesoJustificadoSaida,
                        Texto = j.Texto
                    }).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the weighing's justification.
        /// </summary>
        public void ExcluiJustificativa(int idPesagem)
        {
            var table = Db.GetTable<JustificativaDeDiferencaDePesagemEntity>();
            // ToList hands DeleteAllOnSubmit concrete tracked rows; a weighing with no
            // justification queues nothing.
            table.DeleteAllOnSubmit(table.Where(j => j.IdPesagem == idPesagem).ToList());
        }

        public void SalvaJustificativa(JustificativaDeDiferencaDePesagemBO justificativaBO)
        {
            var table = Db.GetTable<JustificativaDeDiferencaDePesagemEntity>();
            JustificativaDeDiferencaDePesagemEntity entity;

            // An Id of 0 marks a justification never stored, so a fresh row is queued for
            // insertion; any other Id must match a stored row or the save throws.
            if (justificativaBO.Id == 0)
            {
                entity = new JustificativaDeDiferencaDePesagemEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(j => j.Id == justificativaBO.Id);
                if (entity == null) throw new Exception("Justificativa não encontrada!");
            }
            entity.IdPesagem = justificativaBO.IdPesagem;
            entity.IdUsuario = justificativaBO.IdUsuario;
            entity.Data = justificativaBO.Data;
            entity.PesoJustificadoEntrada = justificativaBO.PesoJustificadoEntrada;
            entity.PesoJustificadoSaida = justificativaBO.PesoJustificadoSaida;
            entity.Texto = justificativaBO.Texto;
            // The BO's TimeStamp is handed to Copia together with the entity's.
            Copia(justificativaBO.TimeStamp, entity.TimeStamp);
            // The BO subscribes to the row's change events, so it can react to changes the context
            // makes to the row after the caller submits.
            entity.PropertyChanged += justificativaBO.EntityChanged;
        }
    }
}
