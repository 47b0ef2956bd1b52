/*
 * Records a data import with its lines and errors. The header row is written immediately, and its
 * Id, read back after that write, is set on each line and error, which are only queued for the
 * caller to submit.
 */
using DataAccess.Entity;
using Domain.Integracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ImportacaoDeDadosRepository : RepositoryBase, IImportacaoDeDadosRepository
    {
        /// <summary>
        /// Writes a new import at once, to have its id, and queues its lines and errors.
        /// </summary>
        public void SalvaImportacao(ImportacaoDeDadosBO importacaoBO)
        {
            var entity = new ImportacaoDeDadosEntity
            {
                Tipo = importacaoBO.Tipo,
                DataEHora = importacaoBO.DataEHora,
                IdUsuario = importacaoBO.IdUsuario,
                IdUnidadeDeNegocio = importacaoBO.IdUnidadeDeNegocio,
                IdContaContabil = importacaoBO.IdContaContabil,
                DataDaTransacao = importacaoBO.DataDaTransacao,
                Sumario = importacaoBO.Sumario
            };
            entity.PropertyChanged += importacaoBO.EntityChanged;
            Db.GetTable<ImportacaoDeDadosEntity>().InsertOnSubmit(entity);
            // Submits here because entity.Id is read right after to build the child rows. Anything
            // else already queued on Db is written too.
            Db.SubmitChanges();

            // The lines and errors wait for the caller's submit, so without it the header stays
            // stored without them.
            Db.GetTable<ItemDeImportacaoDeDadosEntity>().InsertAllOnSubmit(importacaoBO.Itens.Select(i => new ItemDeImportacaoDeDadosEntity { IdImportacao = entity.Id, Sequencia = i.Sequencia, Dados = i.Dados }));
            Db.GetTable<ErroDeImportacaoDeDadosEntity>().InsertAllOnSubmit(importacaoBO.Erros.Select(e => new ErroDeImportacaoDeDadosEntity { IdImportacao = entity.Id, Sequencia = e.Sequencia, SequenciaDoItem = e.SequenciaDoItem, DescricaoDoErro = e.DescricaoDoErro }));
        }
    }
}
