/*
 * Projects agricultural stock per crop, business unit and company from four sources, each reduced
 * to Chave rows with that key: stock movements, fields still to harvest, open sale contracts and
 * open sale options. Every key present in any source becomes one line. Names come from
 * dictionaries, and each line's quantities are summed through soma. Lines are then grouped by
 * crop, and each crop group is followed by a total line.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Projects the agricultural stock of a crop year and harvest by crop, business unit and
    /// company: what is in stock, plus what the fields still have to harvest (area x expected yield
    /// x share not yet harvested), less what open sale contracts still have to deliver and what
    /// open sale options may take. Each crop closes with a total line.
    /// </summary>
    public class ProjecoesDeEstoquesAgricolasReader : BasicReader
    {
        /// <summary>
        /// Chave is the shape shared by the four sources, so they can be concatenated to collect
        /// keys and summed by soma.
        /// </summary>
        private class Chave
        {
            public int IdCultura { get; set; }
            public int IdUnidadeDeNegocio { get; set; }
            public int IdEmpresa { get; set; }
            /// <summary>
            /// Kept as a decimal here and only truncated to int when soma builds a line.
            /// </summary>
            public decimal Quantidade { get; set; }
        }

        public List<ProjecaoDeEstoqueAgricolaDTO> MontaProjecao(int idAnoAgricola, string safra)
        {
            // Stock counts every movement of crop-linked items, with no year filter. ENTRADA adds
            // and any other nature subtracts. A storage place with no business unit is grouped
            // under unit 0.
            var estoques = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                            join item in Db.GetTable<ItemDeEstoqueEntity>() on movimento.IdItem equals item.Id
                            join local in Db.GetTable<LocalDeArmazenagemEntity>() on movimento.IdLocal equals local.Id
                            where item.IdCultura != null
                            group movimento by new { IdCultura = item.IdCultura.Value, IdUnidadeDeNegocio = local.IdUnidadeDeNegocio ?? 0, local.IdEmpresa } into g
                            select new Chave
                            {
                                IdCultura = g.Key.IdCultura,
                                IdUnidadeDeNegocio = g.Key.IdUnidadeDeNegocio,
                                IdEmpresa = g.Key.IdEmpresa,
                                Quantidade = g.Sum(m => m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade)
                            }).ToList();

            // A field of 100 ha with an expected yield of 60 that is 25% harvested still has 100 ×
            // 60 × 75 / 100 = 4500 to harvest. Cost centres with no business unit go to unit 0.
            var aColher = (from lavoura in Db.GetTable<Lavoura>()
                           join centro in Db.GetTable<CentroDeCustoEntity>() on lavoura.IdCentroDeCusto equals centro.Id
                           where lavoura.IdAnoAgricola == idAnoAgricola && lavoura.Safra == safra
                           group lavoura by new { lavoura.IdCultura, IdUnidadeDeNegocio = centro.IdUnidadeDeNegocio ?? 0, lavoura.IdEmpresa } into g
                           select new Chave
                           {
                               IdCultura = g.Key.IdCultura,
                               IdUnidadeDeNegocio = g.Key.IdUnidadeDeNegocio,
                               IdEmpresa = g.Key.IdEmpresa,
                               Quantidade = g.Sum(l => l.Area * l.Produtividade * (100 - l.PercentagemColhida) / 100)
                           }).ToList();

            // Each contract's balance is its negotiated volume minus the quantities on the
            // outgoing invoice items linked to it, with none counting as 0. Grouping happens in
            // memory, and negative balances count as 0, so 1000 negotiated and 1200 invoiced adds
            // 0 rather than -200.
            var contratos = (from contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>()
                             join item in Db.GetTable<ItemDeEstoqueEntity>() on contrato.IdItemDeEstoque equals item.Id
                             where contrato.IdAnoAgricola == idAnoAgricola && contrato.Situacao != "Encerrado" && item.IdCultura != null
                             select new
                             {
                                 IdCultura = item.IdCultura.Value,
                                 contrato.IdUnidadeDeNegocio,
                                 contrato.IdEmpresa,
                                 Saldo = contrato.VolumeNegociado - (Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>().Where(i => i.IdContratoDeVendaDeGraos == contrato.Id).Sum(i => (decimal?)i.Quantidade) ?? 0)
                             }).ToList()
                .GroupBy(c => new { c.IdCultura, c.IdUnidadeDeNegocio, c.IdEmpresa })
                .Select(g => new Chave { IdCultura = g.Key.IdCultura, IdUnidadeDeNegocio = g.Key.IdUnidadeDeNegocio, IdEmpresa = g.Key.IdEmpresa, Quantidade = g.Sum(c => c.Saldo > 0 ? c.Saldo : 0) })
                .ToList();

            // Options count only when neither cancelled nor exercised. The company of the key is
            // the option's seller.
            var opcoes = (from opcao in Db.GetTable<OpcaoDeVendaEntity>()
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on opcao.IdProduto equals item.Id
                          where opcao.IdAnoAgricola == idAnoAgricola && opcao.DataDoCancelamento == null && opcao.DataDoExercicio == null && item.IdCultura != null
                          group opcao by new { IdCultura = item.IdCultura.Value, opcao.IdUnidadeDeNegocio, IdEmpresa = opcao.IdVendedor } into g
                          select new Chave
                          {
                              IdCultura = g.Key.IdCultura,
                              IdUnidadeDeNegocio = g.Key.IdUnidadeDeNegocio,
                              IdEmpresa = g.Key.IdEmpresa,
                              Quantidade = g.Sum(o => o.Quantidade)
                          }).ToList();

            // Distinct over the anonymous key removes repeats across sources, so a key found only
            // in, say, options still gets a line, with 0 in the other columns.
            var chaves = estoques.Concat(aColher).Concat(contratos).Concat(opcoes)
                .Select(c => new { c.IdCultura, c.IdUnidadeDeNegocio, c.IdEmpresa }).Distinct().ToList();
            var idsCulturas = chaves.Select(c => c.IdCultura).Distinct().ToList();
            var idsUnidades = chaves.Select(c => c.IdUnidadeDeNegocio).Distinct().ToList();
            var idsEmpresas = chaves.Select(c => c.IdEmpresa).Distinct().ToList();
            // Names are fetched once per table for every id in the keys. An id with no row leaves
            // its name null in the line.
            var culturas = Db.GetTable<CulturaEntity>().Where(c => idsCulturas.Contains(c.Id)).ToDictionary(c => c.Id, c => c.Nome);
            var unidades = Db.GetTable<UnidadeDeNegocioEntity>().Where(u => idsUnidades.Contains(u.Id)).ToDictionary(u => u.Id, u => u.Nome);
            var empresas = Db.GetTable<EmpresaEntity>().Where(e => idsEmpresas.Contains(e.Id)).ToDictionary(e => e.Id, e => e.Nome);

            // soma adds the matching rows of one source and casts the result to int, truncating
            // toward zero, so 4500.9 becomes 4500 and -3.7 becomes -3.
            System.Func<List<Chave>, int, int, int, int> soma = (lista, idCultura, idUnidade, idEmpresa) =>
                (int)lista.Where(c => c.IdCultura == idCultura && c.IdUnidadeDeNegocio == idUnidade && c.IdEmpresa == idEmpresa).Sum(c => c.Quantidade);

            var linhas = chaves.Select(c =>
            {
                var linha = new ProjecaoDeEstoqueAgricolaDTO
                {
                    IdCultura = c.IdCultura,
                    NomeDaCultura = culturas.ContainsKey(c.IdCultura) ? culturas[c.IdCultura] : null,
                    IdUnidadeDeNegocio = c.IdUnidadeDeNegocio,
                    NomeDaUnidadeDeNegocio = unidades.ContainsKey(c.IdUnidadeDeNegocio) ? unidades[c.IdUnidadeDeNegocio] : null,
                    IdEmpresa = c.IdEmpresa,
                    NomeDaEmpresa = empresas.ContainsKey(c.IdEmpresa) ? empresas[c.IdEmpresa] : null,
                    QuantidadeEmEstoque = soma(estoques, c.IdCultura, c.IdUnidadeDeNegocio, c.IdEmpresa),
                    QuantidadeAColher = soma(aColher, c.IdCultura, c.IdUnidadeDeNegocio, c.IdEmpresa),
                    QuantidadeEmContratosDeVenda = soma(contratos, c.IdCultura, c.IdUnidadeDeNegocio, c.IdEmpresa),
                    QuantidadeEmOpcoesDeVenda = soma(opcoes, c.IdCultura, c.IdUnidadeDeNegocio, c.IdEmpresa)
                };
                // For example, 2000 in stock plus 4500 to harvest, less 1000 in contracts and 300
                // in options, projects 5200.
                linha.QuantidadeFinalProjetada = linha.QuantidadeEmEstoque + linha.QuantidadeAColher - linha.QuantidadeEmContratosDeVenda - linha.QuantidadeEmOpcoesDeVenda;
                return linha;
            }).ToList();

            var projecao = new List<ProjecaoDeEstoqueAgricolaDTO>();
            // Crops are ordered by name. Within a crop, lines are ordered by unit name, then
            // company name. The total line that closes each crop carries no unit or company and
            // has IsTotal set.
            foreach (var cultura in linhas.GroupBy(l => new { l.IdCultura, l.NomeDaCultura }).OrderBy(g => g.Key.NomeDaCultura))
            {
                projecao.AddRange(cultura.OrderBy(l => l.NomeDaUnidadeDeNegocio).ThenBy(l => l.NomeDaEmpresa));
                projecao.Add(new ProjecaoDeEstoqueAgricolaDTO
                {
                    IdCultura = cultura.Key.IdCultura,
                    NomeDaCultura = cultura.Key.NomeDaCultura,
                    QuantidadeEmEstoque = cultura.Sum(l => l.QuantidadeEmEstoque),
                    QuantidadeAColher = cultura.Sum(l => l.QuantidadeAColher),
                    QuantidadeEmContratosDeVenda = cultura.Sum(l => l.QuantidadeEmContratosDeVenda),
                    QuantidadeEmOpcoesDeVenda = cultura.Sum(l => l.QuantidadeEmOpcoesDeVenda),
                    QuantidadeFinalProjetada = cultura.Sum(l => l.QuantidadeFinalProjetada),
                    IsTotal = true
                });
            }
            // An empty list comes back when none of the four sources has rows.
            return projecao;
        }
    }
}
