/*
 * Stores a data export and its numbered lines: the header is submitted at once, and the lines stay
 * queued for the caller.
 */
using DataAccess.Entity;
using Domain.Integracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ExportacaoDeDadosRepository : RepositoryBase, IExportacaoDeDadosRepository
    {
        /// <summary>
        /// Writes a new export at once, to have its id, and queues its lines.
        /// </summary>
        public void SalvaExportacao(ExportacaoDeDadosBO exportacaoBO)
        {
            var entity = new ExportacaoDeDadosEntity
            {
                Tipo = exportacaoBO.Tipo,
                DataEHora = exportacaoBO.DataEHora,
                IdUsuario = exportacaoBO.IdUsuario,
                IdUnidadeDeNegocio = exportacaoBO.IdUnidadeDeNegocio,
                DataInicial = exportacaoBO.DataInicial,
                DataFinal = exportacaoBO.DataFinal,
                Sumario = exportacaoBO.Sumario
            };
            entity.PropertyChanged += exportacaoBO.EntityChanged;
            Db.GetTable<ExportacaoDeDadosEntity>().InsertOnSubmit(entity);
            Db.SubmitChanges();

            // entity.Id is read here, after the submit above has filled it in. With no Itens,
            // nothing is queued.
            Db.GetTable<ItemDeExportacaoDeDadosEntity>().InsertAllOnSubmit(exportacaoBO.Itens.Select(i => new ItemDeExportacaoDeDadosEntity { IdExportacao = entity.Id, Sequencia = i.Sequencia, Dados = i.Dados }));
        }
    }
}
