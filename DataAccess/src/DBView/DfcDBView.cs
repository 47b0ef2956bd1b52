using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the DfcDBView view.
    /// </summary>
    [Table(Name = "DfcDBView")]
    public class DfcDBView
    {
        /// <summary>
        /// One row per entry of a movement's accounting entry (Origem "MovimentacaoFinanceira") that
        /// stands against the cash (credits of an inflow, ENTRADA, and debits of an outflow) on an
        /// account tied to a cash flow statement account; the entries beside the cash (a discount
        /// granted on a receipt) are no flow, so the movement's value is spread on the others.
        /// </summary>
        public const string Definicao = @"SELECT m.Id AS IdMovimentacao, m.IdEmpresa, m.IdContaCorrente, m.Data AS DataReferencia,
                c.IdContaDaDfc AS IdContaDaDfc, d.IdGrupo AS IdGrupoDaDfc, p.Natureza,
                m.Valor AS ValorDaMovimentacao,
                p.Valor AS ValorDaPartida
            FROM MovimentacaoFinanceira m
            JOIN LancamentoContabil l ON l.Origem = 'MovimentacaoFinanceira' AND l.IdOrigem = m.Id
            JOIN PartidaContabil p ON p.IdLancamento = l.Id
            JOIN ContaContabil c ON c.Id = p.IdContaContabil
            JOIN ContaDaDemonstracaoDeFluxoDeCaixa d ON d.Id = c.IdContaDaDfc
            WHERE p.Natureza = CASE m.Natureza WHEN 'ENTRADA' THEN 'CREDITO' ELSE 'DEBITO' END";

        [Column] public int IdMovimentacao { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdContaCorrente { get; set; }
        [Column] public System.DateTime DataReferencia { get; set; }
        [Column] public int IdContaDaDfc { get; set; }
        [Column] public int IdGrupoDaDfc { get; set; }
        [Column] public string Natureza { get; set; }
        [Column] public decimal ValorDaMovimentacao { get; set; }
        [Column] public decimal ValorDaPartida { get; set; }
    }
}
