/*
 * Reads a single corn quality analysis by Id and returns it with the names of its company and
 * supplier. Both names come from joins done in the same query run through Db. Each weight and
 * percentage is copied as stored. Nothing is recalculated here.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one corn quality analysis with its company and supplier names.
    /// </summary>
    public class AnaliseDeMilhoReader : BasicReader
    {
        /// <summary>
        /// The analysis with the given Id, or null.
        /// </summary>
        public AnaliseDeMilhoDTO ConsultaAnalise(int idAnalise)
        {
            // Both joins are left joins (into ... DefaultIfEmpty). An analysis whose company or
            // supplier row is missing, or whose IdFornecedor is null, is still returned, with that
            // name left null. FirstOrDefault takes the first matching row and yields null when no
            // analysis has this Id.
            return (from a in Db.GetTable<AnaliseDeMilhoEntity>()
                    join empresa in Db.GetTable<EmpresaEntity>() on a.IdEmpresa equals empresa.Id into empresas
                    from empresa in empresas.DefaultIfEmpty()
                    join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on a.IdFornecedor equals fornecedor.Id into fornecedores
                    from fornecedor in fornecedores.DefaultIfEmpty()
                    where a.Id == idAnalise
                    select new AnaliseDeMilhoDTO
                    {
                        // The percentages are copied from the stored row rather than derived from
                        // the weights, so they can only differ from the weights if they were saved
                        // that way.
                        TimeStamp = a.TimeStamp,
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
                    }).FirstOrDefault();
        }
    }
}
