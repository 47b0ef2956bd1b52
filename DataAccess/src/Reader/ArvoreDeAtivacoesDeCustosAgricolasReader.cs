/*
 * Builds the year, crop and company tree from the fields table in one query, then groups the
 * result in memory. Each field contributes one combination of year, crop and company, and Distinct
 * collapses repeats, so a company appears once under a crop however many fields it planted with
 * it. Fields whose year, crop or company row is missing are dropped by the inner joins and add no
 * branch.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The tree used to choose the farming costs to capitalise: agricultural years (newest first),
    /// the crops planted in each year and the companies that planted them.
    /// </summary>
    public class ArvoreDeAtivacoesDeCustosAgricolasReader : BasicReader
    {
        public ArvoreDeAtivacoesDeCustosAgricolasDTO ListaArvore()
        {
            var combinacoes = (from lavoura in Db.GetTable<Lavoura>()
                               join ano in Db.GetTable<AnoAgricolaEntity>() on lavoura.IdAnoAgricola equals ano.Id
                               join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id
                               join empresa in Db.GetTable<EmpresaEntity>() on lavoura.IdEmpresa equals empresa.Id
                               select new
                               {
                                   IdAno = ano.Id,
                                   NomeDoAno = ano.AnoFormatado,
                                   ano.AnoInicial,
                                   IdCultura = cultura.Id,
                                   NomeDaCultura = cultura.Nome,
                                   IdEmpresa = empresa.Id,
                                   NomeDaEmpresa = empresa.Nome
                               }).Distinct().ToList();

            return new ArvoreDeAtivacoesDeCustosAgricolasDTO
            {
                Anos = combinacoes
                    .GroupBy(c => new { c.IdAno, c.NomeDoAno, c.AnoInicial })
                    .OrderByDescending(a => a.Key.AnoInicial)
                    .Select(a => new ArvoreDeAtivacoesDeCustosAgricolasDTO.AnoDTO
                    {
                        Id = a.Key.IdAno,
                        Nome = a.Key.NomeDoAno,
                        Culturas = a.GroupBy(c => new { c.IdCultura, c.NomeDaCultura })
                            .OrderBy(c => c.Key.NomeDaCultura)
                            .Select(c => new ArvoreDeAtivacoesDeCustosAgricolasDTO.CulturaDTO
                            {
                                Id = c.Key.IdCultura,
                                Nome = c.Key.NomeDaCultura,
                                Empresas = c.OrderBy(e => e.NomeDaEmpresa)
                                    .Select(e => new ArvoreDeAtivacoesDeCustosAgricolasDTO.EmpresaDTO { Id = e.IdEmpresa, Nome = e.NomeDaEmpresa })
                                    .ToList()
                            }).ToList()
                    }).ToList()
            };
        }
    }
}
