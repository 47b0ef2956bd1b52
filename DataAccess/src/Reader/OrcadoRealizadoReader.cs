/*
 * Builds the budgeted-versus-realised report for one or more budgets. The amounts are summed
 * across the budgets, while the period, title and scope come from the first budget loaded. Twelve
 * month columns are built first; each account's amounts and its grouped postings are then mapped
 * to those columns by month position. The rows follow the DRE groups of the scope, with each
 * group's accounts under it. The comma-separated id lists stored on each budget are parsed by
 * lista, and the fixed twelve-position arrays are copied to the row fields by defineOrcado and
 * defineRealizado.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class OrcadoRealizadoReader : BasicReader
    {
        /// <summary>
        /// The budgets (summed when several; dates, title and scope of the first) against what was
        /// realised: twelve month columns from the first month of the budget (those after its end
        /// hidden), a heading row per DRE group of the scope with a row per account of the group;
        /// budgeted values from the budgets' amounts, realised values from the postings of the
        /// budgets' companies in their business units ("Por unidade de negócio") or cost centres,
        /// credit-natured groups as credits less debits, the others as debits less credits. On a
        /// cash basis ("Caixa") only entries of financial movements count. Totals are left to
        /// Calcula. Null when no budget is found.
        /// </summary>
        public OrcadoRealizadoDTO ConsultaOrcadoRealizado(IEnumerable<int> idsOrcamentos, string regime)
        {
            var ids = idsOrcamentos.ToList();
            var orcamentos = Db.GetTable<OrcamentoEntity>().Where(o => ids.Contains(o.Id)).ToList();
            // An empty id list, or ids that match nothing, give null.
            if (!orcamentos.Any()) return null;
            // No ordering is applied, so the budget that supplies the dates, scope and title is
            // the first row the database returns.
            var primeiro = orcamentos.First();
            // The first budget's scope decides, for all budgets, whether postings are filtered by
            // business unit or by cost centre, and which DRE groups are shown.
            var porUnidade = primeiro.Abrangencia == "Por unidade de negócio";
            // Ids are parsed from each budget's comma-separated text and merged without
            // duplicates. A value that is not a number makes int.Parse throw.
            var idsEmpresas = orcamentos.SelectMany(o => lista(o.IdsEmpresas)).Distinct().ToList();
            var idsUnidades = orcamentos.SelectMany(o => lista(o.IdsUnidadesDeNegocio)).Distinct().ToList();
            var idsCentros = orcamentos.SelectMany(o => lista(o.IdsCentrosDeCustos)).Distinct().ToList();

            // Columns start on the first day of the start month. A start on day 15 of month 3
            // gives months 3 through 2 of the next year. A column is visible when its first day is
            // not after DataFinal, so with DataFinal on day 10 of month 8, months 3 to 8 are shown
            // and the rest are hidden.
            var primeiroMes = new DateTime(primeiro.DataInicial.Year, primeiro.DataInicial.Month, 1);
            var colunas = Enumerable.Range(0, 12).Select(i => primeiroMes.AddMonths(i)).Select(d => new OrcadoRealizadoDTO.Coluna
            {
                Mes = d.Month,
                Ano = d.Year,
                Visivel = d <= primeiro.DataFinal,
                Subcolunas = new List<OrcadoRealizadoDTO.Subcoluna>
                {
                    new OrcadoRealizadoDTO.Subcoluna { Cabecalho = "Orçado" },
                    new OrcadoRealizadoDTO.Subcoluna { Cabecalho = "Realizado" },
                    new OrcadoRealizadoDTO.Subcoluna { Cabecalho = "Diferença" },
                    new OrcadoRealizadoDTO.Subcoluna { Cabecalho = "%" }
                }
            }).ToList();

            // Amounts of all the budgets are loaded, grouped by account and summed position by
            // position. Position 0 holds Valor01, which belongs to the first column.
            var orcados = Db.GetTable<VerbaDeOrcamentoEntity>().Where(v => ids.Contains(v.IdOrcamento)).ToList()
                .GroupBy(v => v.IdConta).ToDictionary(g => g.Key, g => new[]
                {
                    g.Sum(v => v.Valor01), g.Sum(v => v.Valor02), g.Sum(v => v.Valor03), g.Sum(v => v.Valor04), g.Sum(v => v.Valor05), g.Sum(v => v.Valor06),
                    g.Sum(v => v.Valor07), g.Sum(v => v.Valor08), g.Sum(v => v.Valor09), g.Sum(v => v.Valor10), g.Sum(v => v.Valor11), g.Sum(v => v.Valor12)
                });

            // The period is the first budget's whole days, with the day after DataFinal as an
            // exclusive end.
            var inicio = primeiro.DataInicial.Date;
            var fim = primeiro.DataFinal.Date.AddDays(1);
            var caixa = regime == "Caixa";
            // Forecast entries and forecast postings are both excluded. A posting with no unit or
            // cost centre is compared as 0. Sums are per account, year and month, with debits
            // positive and every other nature negative.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              where idsEmpresas.Contains(lancamento.IdEmpresa) && lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fim
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao && (!caixa || lancamento.Origem == "MovimentacaoFinanceira")
                                    && (porUnidade ? idsUnidades.Contains(partida.IdUnidadeDeNegocio ?? 0) : idsCentros.Contains(partida.IdCentroDeCusto ?? 0))
                              group partida by new { partida.IdContaContabil, lancamento.DataReferencia.Year, lancamento.DataReferencia.Month } into g
                              select new { g.Key.IdContaContabil, g.Key.Year, g.Key.Month, DebitoMenosCredito = g.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor) }).ToList();
            // Each monthly sum goes to the column with the same year and month. For a start in
            // month 3, month 5 of the same year lands at index 2. Months that match no column give
            // index -1 and are dropped.
            var realizados = movimentos.GroupBy(m => m.IdContaContabil).ToDictionary(g => g.Key, g =>
            {
                var valores = new decimal[12];
                foreach (var m in g)
                {
                    var i = colunas.FindIndex(c => c.Ano == m.Year && c.Mes == m.Month);
                    if (i >= 0) valores[i] += m.DebitoMenosCredito;
                }
                return valores;
            });

            // The order of this group list is the order of the rows in the report.
            var grupos = porUnidade ? Constants.Constants.GruposDoDRE.GruposCompativeisComUnidadesDeNegocio : Constants.Constants.GruposDoDRE.GruposCompativeisComCentrosDeCustos;
            var credores = Constants.Constants.GruposDoDRE.GruposDeNaturezaCredora;
            // Accounts are sorted by Classificacao before they are grouped by DRE group. A group
            // with no accounts gets an empty sequence, so only its heading row is added.
            var contas = Db.GetTable<ContaContabilEntity>().OrderBy(c => c.Classificacao).ToList().ToLookup(c => c.GrupoDoDRE);
            var verbas = new List<OrcadoRealizadoDTO.Verba>();
            foreach (var grupo in grupos)
            {
                // The heading row has only a description, with no Grupo or IdConta.
                verbas.Add(new OrcadoRealizadoDTO.Verba { DescricaoDaConta = grupo });
                foreach (var conta in contas[grupo])
                {
                    // Account rows are indented with eight spaces and show the name followed by
                    // the reduced code in parentheses.
                    var verba = new OrcadoRealizadoDTO.Verba
                    {
                        Grupo = grupo,
                        IdConta = conta.Id,
                        IsContaAtiva = conta.Ativa,
                        DescricaoDaConta = string.Format("{0}{1} ({2})", new string(' ', 8), conta.Nome, conta.CodigoReduzido)
                    };
                    decimal[] orcado;
                    // An account with no budgeted amounts keeps the default values in
                    // ValorOrcado01 to 12.
                    if (orcados.TryGetValue(conta.Id, out orcado)) defineOrcado(verba, orcado);
                    decimal[] realizado;
                    // For credit-natured groups the sign is flipped to give credits less debits.
                    // Debits of 100 and credits of 250 give -150, which is shown as 150.
                    if (realizados.TryGetValue(conta.Id, out realizado))
                        defineRealizado(verba, credores.Contains(grupo) ? realizado.Select(v => -v).ToArray() : realizado);
                    verbas.Add(verba);
                }
            }

            // The number is padded to three digits, so number 7, version 2 reads "007/2 - "
            // followed by the title.
            return new OrcadoRealizadoDTO
            {
                NumeroVersaoETitulo = string.Format("{0:#000}/{1} - {2}", primeiro.Numero, primeiro.Versao, primeiro.Titulo),
                DataInicial = primeiro.DataInicial,
                DataFinal = primeiro.DataFinal,
                Abrangencia = primeiro.Abrangencia,
                NomesDasEmpresas = string.Join(", ", Db.GetTable<EmpresaEntity>().Where(e => idsEmpresas.Contains(e.Id)).OrderBy(e => e.Nome).Select(e => e.Nome).ToList()),
                NomesDasUnidadesDeNegocio = string.Join(", ", Db.GetTable<UnidadeDeNegocioEntity>().Where(u => idsUnidades.Contains(u.Id)).OrderBy(u => u.Nome).Select(u => u.Nome).ToList()),
                NomesDosCentrosDeCustos = string.Join(", ", Db.GetTable<CentroDeCustoEntity>().Where(c => idsCentros.Contains(c.Id)).OrderBy(c => c.Nome).Select(c => c.Nome).ToList()),
                Colunas = colunas,
                Verbas = verbas
            };
        }

        /// <summary>
        /// Null or empty text gives an empty list, and empty entries between commas are skipped. An
        /// entry that is not an integer makes int.Parse throw.
        /// </summary>
        private static List<int> lista(string ids)
        {
            return (ids ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }

        /// <summary>
        /// Index 0 goes to the first month's field and index 11 to the twelfth; the array must have
        /// at least twelve items.
        /// </summary>
        private static void defineOrcado(OrcadoRealizadoDTO.Verba verba, decimal[] v)
        {
            verba.ValorOrcado01 = v[0]; verba.ValorOrcado02 = v[1]; verba.ValorOrcado03 = v[2]; verba.ValorOrcado04 = v[3];
            verba.ValorOrcado05 = v[4]; verba.ValorOrcado06 = v[5]; verba.ValorOrcado07 = v[6]; verba.ValorOrcado08 = v[7];
            verba.ValorOrcado09 = v[8]; verba.ValorOrcado10 = v[9]; verba.ValorOrcado11 = v[10]; verba.ValorOrcado12 = v[11];
        }

        private static void defineRealizado(OrcadoRealizadoDTO.Verba verba, decimal[] v)
        {
            verba.ValorRealizado01 = v[0]; verba.ValorRealizado02 = v[1]; verba.ValorRealizado03 = v[2]; verba.ValorRealizado04 = v[3];
            verba.ValorRealizado05 = v[4]; verba.ValorRealizado06 = v[5]; verba.ValorRealizado07 = v[6]; verba.ValorRealizado08 = v[7];
            verba.ValorRealizado09 = v[8]; verba.ValorRealizado10 = v[9]; verba.ValorRealizado11 = v[10]; verba.ValorRealizado12 = v[11];
        }
    }
}
