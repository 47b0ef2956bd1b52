/*
 * Saves and deletes IRPF exports the same way the EFD repository does. A zero or unknown Id
 * inserts a new row, and the entries of the file are kept as one text.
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
    /// Exports of IRPF entries, each with the lines of its file. Writes are queued; the caller
    /// submits, and a new export's Id reaches the DTO on submit.
    /// </summary>
    public class ExportacaoIRPFRepository : RepositoryBase, IExportacaoIRPFRepository
    {
        public void ExcluiExportacoes(IEnumerable<int> idsExportacoes)
        {
            var ids = idsExportacoes.ToList();
            var table = Db.GetTable<ExportacaoIRPFEntity>();
            // The rows are fetched before their deletion is queued; ids with no row are ignored.
            table.DeleteAllOnSubmit(table.Where(e => ids.Contains(e.Id)).ToList());
        }

        public void SalvaExportacao(ExportacaoIRPFDTO exportacao)
        {
            var table = Db.GetTable<ExportacaoIRPFEntity>();
            var entity = exportacao.Id == 0 ? null : table.FirstOrDefault(e => e.Id == exportacao.Id);
            if (entity == null)
            {
                entity = new ExportacaoIRPFEntity();
                table.InsertOnSubmit(entity);
                // Only inserted rows get this handler. It copies the Id generated on submit back
                // into the DTO, while an updated row's DTO already holds its Id.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") exportacao.Id = ((ExportacaoIRPFEntity)sender).Id; };
            }
            entity.IdEmpresa = exportacao.IdEmpresa;
            // A missing execution date, meaning DateTime's default, is replaced with the current
            // local time.
            entity.DataDeRealizacao = exportacao.DataDeRealizacao == default(DateTime) ? DateTime.Now : exportacao.DataDeRealizacao;
            entity.DataInicial = exportacao.DataInicial;
            entity.DataFinal = exportacao.DataFinal;
            entity.SistemaDeContabilidade = exportacao.SistemaDeContabilidade;
            entity.NumeroDeLancamentos = exportacao.NumeroDeLancamentos;
            entity.ValorTotal = exportacao.ValorTotal;
            // Entries are joined with CRLF, so an empty list gives an empty string, and a null
            // Lancamentos leaves Arquivo null.
            entity.Arquivo = exportacao.Lancamentos == null ? null : string.Join("\r\n", exportacao.Lancamentos);
            entity.NomeDoUsuario = exportacao.NomeDoUsuario;
        }
    }
}
