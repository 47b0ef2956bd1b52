/*
 * Keeps the history of stock item descriptions as AlteracaoItemSpedBO objects, read per item and
 * saved one at a time through the inherited LINQ to SQL context Db. The listing builds the BOs
 * inside the query itself. Salva either queues a new row or updates a stored one.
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
    /// Former descriptions of stock items for the SPED files. Saving queues the write for the
    /// caller's SubmitChanges.
    /// </summary>
    public class AlteracaoItemSpedRepository : RepositoryBase, IAlteracaoItemSpedRepository
    {
        /// <summary>
        /// The item's changes, oldest first.
        /// </summary>
        public List<AlteracaoItemSpedBO> ListaAlteracoes(int idItemDeEstoque)
        {
            // Changes with the same DataAlteracao come out in ascending Id order. An item with no
            // changes gives an empty list.
            return Db.GetTable<AlteracaoItemSpedEntity>()
                .Where(a => a.IdItemDeEstoque == idItemDeEstoque)
                .OrderBy(a => a.DataAlteracao).ThenBy(a => a.Id)
                .Select(a => new AlteracaoItemSpedBO
                {
                    Id = a.Id,
                    TimeStamp = a.TimeStamp,
                    IdItemDeEstoque = a.IdItemDeEstoque,
                    DataAlteracao = a.DataAlteracao,
                    DescricaoAnterior = a.DescricaoAnterior,
                    DataInicial = a.DataInicial,
                    DataFinal = a.DataFinal,
                    DataExportacao = a.DataExportacao
                })
                .ToList();
        }

        public void Salva(AlteracaoItemSpedBO alteracao)
        {
            var table = Db.GetTable<AlteracaoItemSpedEntity>();
            AlteracaoItemSpedEntity entity;
            // Id 0 queues a new row; any other Id must match a stored change or the call throws.
            if (alteracao.Id == 0)
            {
                entity = new AlteracaoItemSpedEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == alteracao.Id);
                if (entity == null) throw new Exception("Alteração do item não encontrada!");
            }
            entity.IdItemDeEstoque = alteracao.IdItemDeEstoque;
            entity.DataAlteracao = alteracao.DataAlteracao;
            entity.DescricaoAnterior = alteracao.DescricaoAnterior;
            entity.DataInicial = alteracao.DataInicial;
            entity.DataFinal = alteracao.DataFinal;
            entity.DataExportacao = alteracao.DataExportacao;
            // Copia gets the timestamps for both new and existing rows. The BO's EntityChanged is
            // then hooked so it hears of later entity changes, such as values set at submit.
            Copia(alteracao.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += alteracao.EntityChanged;
        }
    }
}
