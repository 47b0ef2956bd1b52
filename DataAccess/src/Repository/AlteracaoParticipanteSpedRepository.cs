/*
 * Saves batches of AlteracaoParticipanteSpedBO changes through the inherited LINQ to SQL context
 * Db. Each item with Id 0 is queued as an insert, and for any other Id the stored row is
 * overwritten.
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
    /// Former contents of clients' and suppliers' SPED participant fields. Saving queues the
    /// writes for the caller's SubmitChanges.
    /// </summary>
    public class AlteracaoParticipanteSpedRepository : RepositoryBase, IAlteracaoParticipanteSpedRepository
    {
        public void Salva(IEnumerable<AlteracaoParticipanteSpedBO> alteracoes)
        {
            // The table is fetched once and reused for every item in the batch.
            var table = Db.GetTable<AlteracaoParticipanteSpedEntity>();
            foreach (var alteracao in alteracoes)
            {
                AlteracaoParticipanteSpedEntity entity;
                if (alteracao.Id == 0)
                {
                    entity = new AlteracaoParticipanteSpedEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    var id = alteracao.Id;
                    // Runs one query per existing item. A missing row throws, and the items
                    // already handled stay queued in the context.
                    entity = table.FirstOrDefault(a => a.Id == id);
                    if (entity == null) throw new Exception("Alteração do participante não encontrada!");
                }
                entity.IdClienteFornecedor = alteracao.IdClienteFornecedor;
                entity.DataAlteracao = alteracao.DataAlteracao;
                entity.NumeroDoCampo = alteracao.NumeroDoCampo;
                entity.ConteudoAnterior = alteracao.ConteudoAnterior;
                Copia(alteracao.TimeStamp, entity.TimeStamp);
                // Links each BO to its entity, so changes the entity reports later reach the BO,
                // such as values assigned at submit.
                entity.PropertyChanged += alteracao.EntityChanged;
            }
        }
    }
}
