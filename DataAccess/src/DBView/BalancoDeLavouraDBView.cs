using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the BalancoDeLavouraDBView view.
    /// </summary>
    [Table(Name = "BalancoDeLavouraDBView")]
    public class BalancoDeLavouraDBView
    {
        /// <summary>
        /// One row per field (lavoura): its production is the clean and dry weight received from
        /// it, and the farm's that of the farm's fields of the same year, harvest and crop; its
        /// costs are the ledger entries on its cost centre in accounts of the agricultural budget
        /// groups 'CUSTOS VARIAVEIS' and 'CUSTOS FIXOS'; the business unit's gross revenue is what
        /// the farm's unit booked in the crop's revenue account in the year, and its deductions are
        /// the 'IMPOSTOS' accounts of the same entries.
        /// </summary>
        public const string Definicao = @"
            SELECT f.Id AS IdFazenda, f.Nome AS NomeDaFazenda, f.IdUnidadeDeNegocio, a.AnoFormatado AS AnoAgricola, l.Safra,
                t.Codigo AS CodigoDoTalhao, cu.Nome AS NomeDaCultura, v.Nome AS NomeDaVariedade, l.Area AS AreaDaLavoura,
                l.DataDePlantioInicial, l.DataDePlantioFinal,
                (SELECT SUM(r.PesoLimpoESeco) FROM RomaneioDeEntrada r WHERE r.IdLavoura = l.Id) AS ProducaoDaLavoura,
                (SELECT SUM(r.PesoLimpoESeco) FROM RomaneioDeEntrada r JOIN Lavoura o ON o.Id = r.IdLavoura
                 WHERE o.IdFazenda = l.IdFazenda AND o.IdAnoAgricola = l.IdAnoAgricola AND o.Safra = l.Safra AND o.IdCultura = l.IdCultura) AS ProducaoDaFazenda,
                (SELECT SUM(CASE WHEN p.Natureza = 'DEVEDORA' THEN p.Valor ELSE -p.Valor END)
                 FROM PartidaContabil p JOIN ContaContabil c ON c.Id = p.IdContaContabil
                 WHERE p.IdCentroDeCusto = l.IdCentroDeCusto AND c.GrupoDeOrcamentoAgricola = 'CUSTOS FIXOS' AND NOT p.IsPrevisao) AS CustosFixos,
                (SELECT SUM(CASE WHEN p.Natureza = 'DEVEDORA' THEN p.Valor ELSE -p.Valor END)
                 FROM PartidaContabil p JOIN ContaContabil c ON c.Id = p.IdContaContabil
                 WHERE p.IdCentroDeCusto = l.IdCentroDeCusto AND c.GrupoDeOrcamentoAgricola = 'CUSTOS VARIAVEIS' AND NOT p.IsPrevisao) AS CustosVariaveis,
                (SELECT SUM(CASE WHEN p.Natureza = 'CREDORA' THEN p.Valor ELSE -p.Valor END)
                 FROM PartidaContabil p JOIN LancamentoContabil lc ON lc.Id = p.IdLancamento
                 WHERE p.IdContaContabil = cu.IdContaDeReceita AND p.IdUnidadeDeNegocio = f.IdUnidadeDeNegocio
                   AND lc.IdAnoAgricola = l.IdAnoAgricola AND NOT p.IsPrevisao) AS ReceitaBrutaDaUnidadeDeNegocio,
                (SELECT SUM(CASE WHEN p.Natureza = 'DEVEDORA' THEN p.Valor ELSE -p.Valor END)
                 FROM PartidaContabil p JOIN LancamentoContabil lc ON lc.Id = p.IdLancamento JOIN ContaContabil c ON c.Id = p.IdContaContabil
                 WHERE c.GrupoDeOrcamentoAgricola = 'IMPOSTOS' AND lc.IdAnoAgricola = l.IdAnoAgricola AND NOT p.IsPrevisao
                   AND EXISTS (SELECT 1 FROM PartidaContabil pr WHERE pr.IdLancamento = lc.Id AND pr.IdContaContabil = cu.IdContaDeReceita
                                AND pr.IdUnidadeDeNegocio = f.IdUnidadeDeNegocio)) AS DeducoesDasReceitasDaUnidadeDeNegocio
            FROM Lavoura l
            JOIN AnoAgricola a ON a.Id = l.IdAnoAgricola
            JOIN Fazenda f ON f.Id = l.IdFazenda
            JOIN Talhao t ON t.Id = l.IdTalhao
            JOIN Cultura cu ON cu.Id = l.IdCultura
            LEFT JOIN Variedade v ON v.Id = l.IdVariedade";

        [Column] public int IdFazenda { get; set; }
        [Column] public string NomeDaFazenda { get; set; }
        [Column] public int IdUnidadeDeNegocio { get; set; }
        [Column] public string AnoAgricola { get; set; }
        [Column] public string Safra { get; set; }
        [Column] public string CodigoDoTalhao { get; set; }
        [Column] public string NomeDaCultura { get; set; }
        [Column] public string NomeDaVariedade { get; set; }
        [Column] public decimal AreaDaLavoura { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDePlantioInicial { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDePlantioFinal { get; set; }
        [Column] public System.Nullable<int> ProducaoDaLavoura { get; set; }
        [Column] public System.Nullable<int> ProducaoDaFazenda { get; set; }
        [Column] public System.Nullable<decimal> CustosFixos { get; set; }
        [Column] public System.Nullable<decimal> CustosVariaveis { get; set; }
        [Column] public System.Nullable<decimal> ReceitaBrutaDaUnidadeDeNegocio { get; set; }
        [Column] public System.Nullable<decimal> DeducoesDasReceitasDaUnidadeDeNegocio { get; set; }
    }
}
