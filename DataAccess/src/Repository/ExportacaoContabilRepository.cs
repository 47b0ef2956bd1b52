/*
 * Deletes and saves accounting exports through the shared data context, and every write is only
 * queued until the caller calls SubmitChanges. SalvaExportacao inserts a new row when the BO's Id
 * is 0 and otherwise updates the stored row. The BO is subscribed to the row's change
 * notifications in both cases.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ExportacaoContabilRepository : RepositoryBase, IExportacaoContabilRepository
    {
        public void ExcluiExportacoes(IEnumerable<int> idsExportacoes)
        {
            // The ids are copied into a list so the query can test membership against it. An empty
            // input matches no row and deletes nothing.
            var ids = idsExportacoes.ToList();
            var table = Db.GetTable<ExportacaoContabilEntity>();
            // The matching rows are fetched before their deletion is queued, and ids with no row
            // are ignored.
            table.DeleteAllOnSubmit(table.Where(e => ids.Contains(e.Id)).ToList());
        }

        /// <summary>
        /// Queues the export; its Id reaches the BO when the caller submits.
        /// </summary>
        public void SalvaExportacao(ExportacaoContabilBO exportacao)
        {
            var table = Db.GetTable<ExportacaoContabilEntity>();
            ExportacaoContabilEntity entity;
            if (exportacao.Id == 0)
            {
                entity = new ExportacaoContabilEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == exportacao.Id);
                // A non-zero Id must still exist: unlike the EFD and IRPF saves, a missing row is
                // an error here, not a new insert.
                if (entity == null) throw new Exception("Exportação não encontrada!");
            }
            entity.IdEmpresa = exportacao.IdEmpresa;
            entity.DataDeRealizacao = exportacao.DataDeRealizacao;
            entity.DataInicial = exportacao.DataInicial;
            entity.DataFinal = exportacao.DataFinal;
            entity.SistemaDeContabilidade = exportacao.SistemaDeContabilidade;
            entity.NumeroDeLancamentos = exportacao.NumeroDeLancamentos;
            entity.ValorTotal = exportacao.ValorTotal;
            Copia(exportacao.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += exportacao.EntityChanged;
        }
    }
}
