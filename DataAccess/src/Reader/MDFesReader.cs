/*
 * Lists manifests for a filter, then completes each one with its first driver's name, its traction
 * vehicle plate and its invoices. The base query is narrowed step by step on IQueryable, and each
 * criterion left out of the filter leaves that field unrestricted. Once the manifest list is read,
 * its ids drive three batched queries, one each for invoices, drivers and traction vehicles,
 * instead of one query per manifest. The result is passed through Normaliza before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the electronic cargo manifests (MDF-e) issued in a period by the chosen companies,
    /// state registrations and series.
    /// </summary>
    public class MDFesReader : BasicReader
    {
        /// <summary>
        /// filtro is dereferenced directly, so it must not be null. Its Periodo and Series may be
        /// empty.
        /// </summary>
        public MDFesDTO ListaMDFes(FiltroDeMDFesDTO filtro)
        {
            var query = Db.GetTable<MDFeEntity>().AsQueryable();
            if (filtro.Periodo != null)
            {
                // The period covers whole days. The window runs from midnight of the start day up
                // to, but not including, midnight after the end day, so a period from day 3 to day
                // 5 keeps emissions at any time on days 3, 4 and 5.
                var inicio = filtro.Periodo.DataInicial.Date;
                var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
                query = query.Where(m => m.DataDeEmissao >= inicio && m.DataDeEmissao < fim);
            }
            if (!filtro.IsIncluirQualquerEmpresa)
            {
                // When the "any company" flag is off and no ids are given, the empty list matches
                // nothing, so the result is empty rather than unfiltered.
                var idsEmpresas = (filtro.IdsEmpresas ?? Enumerable.Empty<int>()).ToList();
                query = query.Where(m => idsEmpresas.Contains(m.IdEmpresa));
            }
            if (!filtro.IsIncluirQualquerInscricao)
            {
                // Same rule for state registrations: the flag off with no ids gives no manifests.
                var idsInscricoes = (filtro.IdsInscricoes ?? Enumerable.Empty<int>()).ToList();
                query = query.Where(m => idsInscricoes.Contains(m.IdInscricaoEstadual));
            }
            if (!string.IsNullOrWhiteSpace(filtro.Series))
            {
                // Series may be separated by commas, semicolons or spaces, and empty pieces are
                // dropped. For example, "1; 2,3" becomes "1", "2" and "3", each compared to
                // SerieDoManifesto.
                var series = filtro.Series.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
                query = query.Where(m => series.Contains(m.SerieDoManifesto));
            }

            // The company is an inner join, so a manifest whose company row is missing drops out.
            // Origin and destination and their states are left joins, so SiglaDaUFInicio or
            // SiglaDaUFFim is null when either link is missing. Rows are ordered by emission date,
            // then by number.
            var mdfes = (from mdfe in query
                         join empresa in Db.GetTable<EmpresaEntity>() on mdfe.IdEmpresa equals empresa.Id
                         join origem in Db.GetTable<MunicipioEntity>() on mdfe.IdMunicipioDeOrigem equals origem.Id into origens
                         from origem in origens.DefaultIfEmpty()
                         join ufOrigem in Db.GetTable<UnidadeDaFederacaoEntity>() on origem.IdEstado equals ufOrigem.Id into ufsOrigem
                         from ufOrigem in ufsOrigem.DefaultIfEmpty()
                         join destino in Db.GetTable<MunicipioEntity>() on mdfe.IdMunicipioDeDestino equals destino.Id into destinos
                         from destino in destinos.DefaultIfEmpty()
                         join ufDestino in Db.GetTable<UnidadeDaFederacaoEntity>() on destino.IdEstado equals ufDestino.Id into ufsDestino
                         from ufDestino in ufsDestino.DefaultIfEmpty()
                         orderby mdfe.DataDeEmissao, mdfe.NumeroDoManifesto
                         select new MDFesDTO.MDFe
                         {
                             IdMDFe = mdfe.Id,
                             IdEmpresa = mdfe.IdEmpresa,
                             DataDeEmissao = mdfe.DataDeEmissao,
                             SituacaoMDFe = mdfe.SituacaoMDFe,
                             SerieDoManifesto = mdfe.SerieDoManifesto,
                             NumeroDoManifesto = mdfe.NumeroDoManifesto,
                             SiglaDaUFInicio = ufOrigem.Sigla,
                             SiglaDaUFFim = ufDestino.Sigla,
                             InfoEmpresa = new MDFesDTO.Empresa { Id = empresa.Id, Nome = empresa.Nome }
                         }).ToList();
            var ids = mdfes.Select(m => m.IdMDFe).ToList();
            // The lookup returns an empty sequence for a manifest with no invoices, so the loop
            // below needs no missing-key check.
            var notas = Db.GetTable<NotaFiscalDeMDFeEntity>().Where(n => ids.Contains(n.IdMDFe)).OrderBy(n => n.Id).ToList().ToLookup(n => n.IdMDFe);
            // Ordering by the link Id makes FirstOrDefault in the loop pick the earliest-linked
            // driver of each manifest.
            var condutores = (from c in Db.GetTable<CondutorDeMDFeEntity>()
                              join condutor in Db.GetTable<CondutorEntity>() on c.IdCondutor equals condutor.Id
                              where ids.Contains(c.IdMDFe)
                              orderby c.Id
                              select new { c.IdMDFe, condutor.Nome }).ToList();
            // Only traction vehicles are read, and the earliest-linked one per manifest becomes
            // its plate.
            var tracoes = (from v in Db.GetTable<VeiculoDeMDFeEntity>()
                           join veiculo in Db.GetTable<VeiculoEntity>() on v.IdVeiculo equals veiculo.Id
                           where ids.Contains(v.IdMDFe) && veiculo.IsVeiculoDeTracao
                           orderby v.Id
                           select new { v.IdMDFe, veiculo.Placa }).ToList();
            foreach (var mdfe in mdfes)
            {
                // Both the driver and the plate are taken by a linear scan of the in-memory lists,
                // and each stays null when the manifest has none.
                mdfe.NomeDoPrimeiroCondutor = condutores.Where(c => c.IdMDFe == mdfe.IdMDFe).Select(c => c.Nome).FirstOrDefault();
                mdfe.PlacaDoVeiculoDeTracao = tracoes.Where(t => t.IdMDFe == mdfe.IdMDFe).Select(t => t.Placa).FirstOrDefault();
                mdfe.NotasFiscais = notas[mdfe.IdMDFe].Select(n => new MDFesDTO.NotaFiscal
                {
                    IdMDFe = n.IdMDFe,
                    Numero = n.NumeroNotaFiscal,
                    Serie = n.SerieNotaFiscal,
                    DescricaoDoProdutoPredominante = n.DescricaoProdutoPredominante,
                    Quantidade = n.Quantidade,
                    NomeDoMunicipioDeDescarga = n.NomeDoMunicipioDescarga
                }).ToList();
            }
            var dto = new MDFesDTO { MDFes = mdfes };
            dto.Normaliza();
            return dto;
        }
    }
}
