/*
 * Writes a cheque sequence's fields into a new or loaded entity without submitting; the caller's
 * SubmitChanges writes it, and the handler attached to the entity lets the BO hear the entity's
 * later changes.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Cheque sequences of current accounts; their cheques are saved by the cheque repository.
    /// </summary>
    public class SequenciaDeChequesRepository : RepositoryBase, ISequenciaDeChequesRepository
    {
        public void Salva(SequenciaDeChequesBO sequencia)
        {
            var table = Db.GetTable<SequenciaDeChequesEntity>();
            SequenciaDeChequesEntity entity;

            // Id 0 marks a new sequence, which is queued for insert; any other Id must already be
            // stored or the save throws.
            if (sequencia.Id == 0)
            {
                entity = new SequenciaDeChequesEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(s => s.Id == sequencia.Id);
                if (entity == null) throw new Exception("Sequência de cheques não encontrada!");
            }
            entity.IdContaCorrente = sequencia.IdContaCorrente;
            entity.DataDeRegistro = sequencia.DataDeRegistro;
            entity.NumeroInicial = sequencia.NumeroInicial;
            entity.NumeroFinal = sequencia.NumeroFinal;
            Copia(sequencia.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += sequencia.EntityChanged;
        }
    }
}
