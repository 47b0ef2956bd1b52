using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the TaxaReferencialDBView view.
    /// </summary>
    [Table(Name = "TaxaReferencialDBView")]
    public class TaxaReferencialDBView
    {
        /// <summary>
        /// Each reference rate with its last value: the value of its latest reference date (the last
        /// id on a tie). A rate with no value yet gets DateTime.MinValue and 0.
        /// </summary>
        public const string Definicao = @"SELECT t.Id AS IdTaxa, t.Nome, t.IsAtiva,
                COALESCE((SELECT MAX(v.DataDeReferencia) FROM ValorDeTaxaReferencial v WHERE v.IdTaxa = t.Id), CAST('0001-01-01' AS DATETIME)) AS UltimaDataDeReferencia,
                COALESCE((SELECT v.Valor FROM ValorDeTaxaReferencial v WHERE v.IdTaxa = t.Id ORDER BY v.DataDeReferencia DESC, v.Id DESC LIMIT 1), 0) AS UltimoValor
            FROM TaxaReferencial t";

        [Column] public int IdTaxa { get; set; }
        [Column] public string Nome { get; set; }
        [Column] public bool IsAtiva { get; set; }
        [Column] public System.DateTime UltimaDataDeReferencia { get; set; }
        [Column] public decimal UltimoValor { get; set; }
    }
}
