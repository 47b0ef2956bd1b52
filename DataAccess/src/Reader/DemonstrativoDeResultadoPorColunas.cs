/*
 * Monta first folds the movements into one array per account, indexed by column. It then walks the
 * DRE groups to build account lines and group totals, building up the overall result as it goes.
 * Callers decide what a column means (a month, a business unit) and must give column indexes
 * within the column list.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Builds an income statement in columns from the realised postings of the accounts that have
    /// a DRE group: one line per group (in the order of GruposDoDRE.Grupos) with its accounts that
    /// received postings, each shown by its nature, and a closing RESULTADO line of credits minus
    /// debits of all of them.
    /// </summary>
    internal static class DemonstrativoDeResultadoPorColunas
    {
        /// <summary>
        /// One account's debits less credits for one column. Coluna must lie between 0 and the
        /// column count minus one, or the array write in Monta throws.
        /// </summary>
        public class Movimento
        {
            public int IdConta { get; set; }
            public int Coluna { get; set; }
            public decimal DebitoMenosCredito { get; set; }
        }

        public static DemonstrativoDeResultadoPorColunasDTO Monta(List<string> colunas, List<ContaContabilEntity> contas, List<Movimento> movimentos)
        {
            var n = colunas.Count;
            // Movements for the same account and column are added together, so 100 and -30 in
            // column 2 leave 70 there.
            var porConta = movimentos.GroupBy(m => m.IdConta).ToDictionary(g => g.Key, g =>
            {
                var valores = new decimal[n];
                foreach (var m in g) valores[m.Coluna] += m.DebitoMenosCredito;
                return valores;
            });
            var linhas = new List<DemonstrativoDeResultadoPorColunasDTO.Linha>();
            var resultado = new decimal[n];
            // Groups follow the order of GruposDoDRE.Grupos, leaving out NaoSeAplica. A group with
            // no posted accounts still gets a line of zeros. Accounts whose group is outside that
            // list are left out of both the lines and the result.
            foreach (var grupo in Constants.Constants.GruposDoDRE.Grupos.Where(g => g != Constants.Constants.GruposDoDRE.NaoSeAplica))
            {
                var linhasDasContas = contas.Where(c => c.GrupoDoDRE == grupo && porConta.ContainsKey(c.Id))
                    .OrderBy(c => c.Classificacao)
                    .Select(c =>
                    {
                        var bruto = porConta[c.Id];
                        // The result, credits less debits, is built up inside the projection, so
                        // it relies on ToList running it once for each account.
                        for (int i = 0; i < n; i++) resultado[i] -= bruto[i];
                        // CREDORA accounts are shown with the sign flipped: raw [-100, 40] becomes
                        // [100, -40], while the result receives +100 and -40.
                        var valores = c.Natureza == "CREDORA" ? bruto.Select(v => -v).ToArray() : bruto.ToArray();
                        return new DemonstrativoDeResultadoPorColunasDTO.Linha
                        {
                            GrupoDoDRE = grupo,
                            IdConta = c.Id,
                            Grau = c.Grau,
                            Classificacao = c.Classificacao,
                            NomeDaConta = string.Format("{0} ({1})", c.Nome, c.CodigoReduzido),
                            Natureza = c.Natureza,
                            Valores = valores,
                            ValorTotal = valores.Sum(),
                            Linhas = new List<DemonstrativoDeResultadoPorColunasDTO.Linha>()
                        };
                    }).ToList();
                // Group totals add the account values as displayed, after the nature flip.
                var totais = new decimal[n];
                foreach (var linha in linhasDasContas)
                    for (int i = 0; i < n; i++) totais[i] += linha.Valores[i];
                linhas.Add(new DemonstrativoDeResultadoPorColunasDTO.Linha
                {
                    GrupoDoDRE = grupo,
                    NomeDaConta = grupo,
                    Valores = totais,
                    ValorTotal = totais.Sum(),
                    Linhas = linhasDasContas
                });
            }
            // The closing RESULTADO line has no child lines.
            linhas.Add(new DemonstrativoDeResultadoPorColunasDTO.Linha
            {
                GrupoDoDRE = Constants.Constants.GruposDoDRE.Resultado,
                NomeDaConta = Constants.Constants.GruposDoDRE.Resultado,
                Valores = resultado,
                ValorTotal = resultado.Sum(),
                Linhas = new List<DemonstrativoDeResultadoPorColunasDTO.Linha>()
            });
            return new DemonstrativoDeResultadoPorColunasDTO { Colunas = colunas, Linhas = linhas };
        }
    }
}
