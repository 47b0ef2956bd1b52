/*
 * Reads a company's accounting exports, each with the company name from a left join, so an export
 * whose company row is missing still appears. Both public methods filter the same shared query by
 * company and differ only in ordering and in how many rows they take.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ExportacaoContabilReader : BasicReader
    {
        /// <summary>
        /// The company's exports, latest first.
        /// </summary>
        public List<ExportacaoContabilDTO> ListaExportacoes(int idEmpresa)
        {
            // Newest realization date first; Id breaks ties between exports of the same date.
            return QueryExportacoes.Where(e => e.IdEmpresa == idEmpresa)
                .OrderByDescending(e => e.DataDeRealizacao).ThenByDescending(e => e.Id).ToList();
        }

        /// <summary>
        /// The company's last export, or null when it has none.
        /// </summary>
        public ExportacaoContabilDTO ConsultaUltimaExportacao(int idEmpresa)
        {
            // Latest here means highest Id, not latest DataDeRealizacao, so the result can differ
            // from the first item of ListaExportacoes when Ids and dates do not rise together.
            return QueryExportacoes.Where(e => e.IdEmpresa == idEmpresa).OrderByDescending(e => e.Id).FirstOrDefault();
        }

        IQueryable<ExportacaoContabilDTO> QueryExportacoes
        {
            get
            {
                return from exportacao in Db.GetTable<ExportacaoContabilEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on exportacao.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       select new ExportacaoContabilDTO
                       {
                           Id = exportacao.Id,
                           IdEmpresa = exportacao.IdEmpresa,
                           DataDeRealizacao = exportacao.DataDeRealizacao,
                           DataInicial = exportacao.DataInicial,
                           DataFinal = exportacao.DataFinal,
                           SistemaDeContabilidade = exportacao.SistemaDeContabilidade,
                           NumeroDeLancamentos = exportacao.NumeroDeLancamentos,
                           ValorTotal = exportacao.ValorTotal,
                           NomeDaEmpresa = empresa.Nome
                       };
            }
        }
    }
}
