/*
 * Narrows the corn analysis table step by step with the criteria the filter switches on, then
 * left-joins company and supplier names and orders the rows. It materializes the list, wraps it in
 * AnalisesDeMilhoDTO and normalizes it. Every criterion is one more Where on the same query, so
 * they combine with AND and run as a single database query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the corn quality analyses chosen by period, supplier and type, with company and
    /// supplier names normalized for sending.
    /// </summary>
    public class AnalisesDeMilhoReader : BasicReader
    {
        /// <summary>
        /// Each criterion applies only when the filter turns it on; the period runs to the end of
        /// its last day and from its first day when the period asks for it. Newest first.
        /// </summary>
        public AnalisesDeMilhoDTO ListaAnalises(FiltroDeAnalisesDeMilhoDTO filtro)
        {
            // AsQueryable lets each criterion be appended by reassigning analises, with nothing
            // executed until ToList.
            var analises = Db.GetTable<AnaliseDeMilhoEntity>().AsQueryable();
            // A null Periodo skips all date filtering, even when IsFiltrarPeriodo is set.
            if (filtro.IsFiltrarPeriodo && filtro.Periodo != null)
            {
                // The upper bound is exclusive midnight after the final day. A DataFinal on day D
                // at 14:00 gives a limit of D+1 at 00:00, so an analysis at 23:59 on D still
                // counts.
                var limite = filtro.Periodo.DataFinal.Date.AddDays(1);
                analises = analises.Where(a => a.DataEHora < limite);
                // Without ConsiderarDataInicial the period has no start, so everything up to the
                // end of DataFinal is kept.
                if (filtro.Periodo.ConsiderarDataInicial)
                {
                    // Date drops the time of day, so the whole first day is included.
                    var inicio = filtro.Periodo.DataInicial.Date;
                    analises = analises.Where(a => a.DataEHora >= inicio);
                }
            }
            if (filtro.IsFiltrarFornecedores)
            {
                // A null id list becomes empty, so switching this filter on with no suppliers
                // returns no analyses rather than all of them.
                var idsFornecedores = filtro.IdsFornecedores ?? new System.Collections.Generic.List<int>();
                // Analyses with no supplier are always excluded while this filter is on. The null
                // check comes before .Value.
                analises = analises.Where(a => a.IdFornecedor != null && idsFornecedores.Contains(a.IdFornecedor.Value));
            }
            if (filtro.IsFiltrarTipos)
            {
                // As with suppliers, a null list of types means no row can match.
                var tipos = filtro.Tipos ?? new System.Collections.Generic.List<int>();
                analises = analises.Where(a => tipos.Contains(a.Tipo));
            }

            // Ties on DataEHora are broken by descending Id, so rows with the same time keep a
            // fixed order between calls.
            var itens = (from a in analises
                         join empresa in Db.GetTable<EmpresaEntity>() on a.IdEmpresa equals empresa.Id into empresas
                         from empresa in empresas.DefaultIfEmpty()
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on a.IdFornecedor equals fornecedor.Id into fornecedores
                         from fornecedor in fornecedores.DefaultIfEmpty()
                         orderby a.DataEHora descending, a.Id descending
                         select new AnalisesDeMilhoDTO.Item
                         {
                             // Unlike the single-analysis DTO, list items carry no TimeStamp.
                             Id = a.Id,
                             IdEmpresa = a.IdEmpresa,
                             NumeroDaAmostra = a.NumeroDaAmostra,
                             DataEHora = a.DataEHora,
                             IdFornecedor = a.IdFornecedor,
                             PlacaDoVeiculo = a.PlacaDoVeiculo,
                             IdPesagem = a.IdPesagem,
                             PesoAmostraSuja = a.PesoAmostraSuja,
                             PesoAmostraLimpa = a.PesoAmostraLimpa,
                             PesoImpurezas = a.PesoImpurezas,
                             PesoQuebrados = a.PesoQuebrados,
                             PesoCarunchados = a.PesoCarunchados,
                             PesoArdidos = a.PesoArdidos,
                             PesoAvariados = a.PesoAvariados,
                             PesoArdidosEAvariados = a.PesoArdidosEAvariados,
                             PesoSadiosQuebrados = a.PesoSadiosQuebrados,
                             PesoGraosBons = a.PesoGraosBons,
                             PercentualUmidade = a.PercentualUmidade,
                             PercentualAmostraSuja = a.PercentualAmostraSuja,
                             PercentualAmostraLimpa = a.PercentualAmostraLimpa,
                             PercentualImpurezas = a.PercentualImpurezas,
                             PercentualQuebrados = a.PercentualQuebrados,
                             PercentualCarunchados = a.PercentualCarunchados,
                             PercentualArdidos = a.PercentualArdidos,
                             PercentualAvariados = a.PercentualAvariados,
                             PercentualArdidosEAvariados = a.PercentualArdidosEAvariados,
                             PercentualSadiosQuebrados = a.PercentualSadiosQuebrados,
                             PercentualGraosBons = a.PercentualGraosBons,
                             Tipo = a.Tipo,
                             NumeroNotaFiscal = a.NumeroNotaFiscal,
                             Observacoes = a.Observacoes,
                             PrefixoDaBalanca = a.PrefixoDaBalanca,
                             NumeroDoTicket = a.NumeroDoTicket,
                             NomeDaEmpresa = empresa.Nome,
                             NomeDoFornecedor = fornecedor.Nome
                         }).ToList();

            var dto = new AnalisesDeMilhoDTO { Itens = itens };
            // Normaliza runs in memory on the materialized items, after the query, not inside it.
            dto.Normaliza();
            return dto;
        }
    }
}
