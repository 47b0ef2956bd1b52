/*
 * Saves and deletes EFD exports through the shared data context. A DTO whose Id is 0, or whose row
 * no longer exists, becomes a new row. The file's lines are kept in one text field.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Digital tax bookkeeping (EFD) files, each with its lines. Writes are queued; the caller
    /// submits, and a new export's Id reaches the DTO on submit.
    /// </summary>
    public class ExportacaoEFDRepository : RepositoryBase, IExportacaoEFDRepository
    {
        public void ExcluiExportacoes(IEnumerable<int> idsExportacoes)
        {
            var ids = idsExportacoes.ToList();
            var table = Db.GetTable<ExportacaoEFDEntity>();
            // The rows are fetched before their deletion is queued; ids with no row are skipped
            // and an empty list deletes nothing.
            table.DeleteAllOnSubmit(table.Where(e => ids.Contains(e.Id)).ToList());
        }

        public void SalvaExportacao(ExportacaoEFDDTO exportacao)
        {
            var table = Db.GetTable<ExportacaoEFDEntity>();
            // An Id of 0 skips the look-up. A stale Id also falls through to the insert branch, so
            // the DTO then takes the newly generated Id.
            var entity = exportacao.Id == 0 ? null : table.FirstOrDefault(e => e.Id == exportacao.Id);
            if (entity == null)
            {
                entity = new ExportacaoEFDEntity();
                table.InsertOnSubmit(entity);
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") exportacao.Id = ((ExportacaoEFDEntity)sender).Id; };
            }
            entity.IdEmpresa = exportacao.IdEmpresa;
            entity.IdInscricaoEstadual = exportacao.IdInscricaoEstadual;
            // An unset date (DateTime's default value) is replaced with the current local time.
            entity.DataDeRealizacao = exportacao.DataDeRealizacao == default(DateTime) ? DateTime.Now : exportacao.DataDeRealizacao;
            entity.DataInicial = exportacao.DataInicial;
            entity.DataFinal = exportacao.DataFinal;
            entity.CodigoFinalidade = exportacao.CodigoFinalidade;
            // Lines are joined with CRLF: three lines a, b, c give "a\r\nb\r\nc", an empty list
            // gives an empty string, and a null Linhas leaves Arquivo null.
            entity.Arquivo = exportacao.Linhas == null ? null : string.Join("\r\n", exportacao.Linhas);
        }
    }
}
