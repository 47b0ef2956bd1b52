/*
 * Maps the rows of the CargaPorLavouraDBView view through LINQ to SQL Table and Column attributes,
 * and keeps in Definicao the SQL that builds it. That SQL joins two branches with UNION ALL. The
 * first gives one row per RomaneioDeEntrada of a field. The second gives one row per
 * NotaFiscalDeSaida whose weighing has no cancellation time and names a field. The second branch's
 * columns take, in order, the names the first branch gives them.
 */
using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the CargaPorLavouraDBView view.
    /// </summary>
    [Table(Name = "CargaPorLavouraDBView")]
    public class CargaPorLavouraDBView
    {
        /// <summary>
        /// The harvest loads of each field: receptions of its production (romaneios de entrada of
        /// the field) and invoices whose weighing names the field.
        /// </summary>
        public const string Definicao = @"
            SELECT l.IdEmpresa, e.Nome AS NomeDaEmpresa, l.IdAnoAgricola, a.AnoFormatado AS AnoAgricola, l.Safra, l.IdCultura,
                f.Nome AS Fazenda, t.Codigo AS Talhao, v.Nome AS Variedade, l.Area, r.DataDaEntrada AS Data,
                'Romaneio' AS TipoDeDocumento, r.Id AS IdDocumento, r.NumeroRomaneioOrigem AS NumeroRomaneio,
                r.NumeroNotaFiscalOrigem AS NotaFiscal, la.Nome AS Destino, p.PrimeiraPlaca AS PlacaDoVeiculo, r.NomeDoMotorista,
                r.PesoLiquido, r.PesoDesconto AS PesoDescontado, r.PesoLimpoESeco AS PesoLimpoSeco
            FROM RomaneioDeEntrada r
            JOIN Lavoura l ON l.Id = r.IdLavoura
            JOIN AnoAgricola a ON a.Id = l.IdAnoAgricola
            JOIN Fazenda f ON f.Id = l.IdFazenda
            JOIN Talhao t ON t.Id = l.IdTalhao
            LEFT JOIN Variedade v ON v.Id = l.IdVariedade
            LEFT JOIN Empresa e ON e.Id = l.IdEmpresa
            LEFT JOIN LocalDeArmazenagem la ON la.Id = r.IdLocalDeArmazenagem
            LEFT JOIN Pesagem p ON p.Id = r.IdPesagem
            UNION ALL
            SELECT l.IdEmpresa, e.Nome, l.IdAnoAgricola, a.AnoFormatado, l.Safra, l.IdCultura,
                f.Nome, t.Codigo, v.Nome, l.Area, n.DataDeEmissao,
                'Nota fiscal', n.Id, NULL,
                n.NumeroNotaFiscal, c.Nome, COALESCE(n.PlacaDoVeiculo, p.PrimeiraPlaca), p.NomeDoMotorista,
                p.PesoLiquido, NULL, p.PesoLiquido
            FROM NotaFiscalDeSaida n
            JOIN Pesagem p ON p.Id = n.IdPesagem AND p.DataEHoraDoCancelamento IS NULL
            JOIN Lavoura l ON l.Id = p.IdLavoura
            JOIN AnoAgricola a ON a.Id = l.IdAnoAgricola
            JOIN Fazenda f ON f.Id = l.IdFazenda
            JOIN Talhao t ON t.Id = l.IdTalhao
            LEFT JOIN Variedade v ON v.Id = l.IdVariedade
            LEFT JOIN Empresa e ON e.Id = l.IdEmpresa
            LEFT JOIN ClienteFornecedor c ON c.Id = n.IdCliente";

        [Column] public System.Nullable<int> IdEmpresa { get; set; }
        /// <summary>
        /// Filled through a LEFT JOIN on Empresa, so it is null when no company matches the field's
        /// IdEmpresa; Variedade and Destino come from LEFT JOINs in the same way.
        /// </summary>
        [Column] public string NomeDaEmpresa { get; set; }
        [Column] public int IdAnoAgricola { get; set; }
        [Column] public string AnoAgricola { get; set; }
        [Column] public string Safra { get; set; }
        [Column] public int IdCultura { get; set; }
        [Column] public string Fazenda { get; set; }
        [Column] public string Talhao { get; set; }
        [Column] public string Variedade { get; set; }
        [Column] public decimal Area { get; set; }
        /// <summary>
        /// The reception's entry date on a Romaneio row, and the note's issue date on a Nota fiscal
        /// row.
        /// </summary>
        [Column] public System.DateTime Data { get; set; }
        /// <summary>
        /// Either 'Romaneio' or 'Nota fiscal', which tells whether IdDocumento is a
        /// RomaneioDeEntrada Id or a NotaFiscalDeSaida Id.
        /// </summary>
        [Column] public string TipoDeDocumento { get; set; }
        [Column] public int IdDocumento { get; set; }
        /// <summary>
        /// Null on every Nota fiscal row, because that branch selects NULL for this column.
        /// </summary>
        [Column] public System.Nullable<int> NumeroRomaneio { get; set; }
        [Column] public string NotaFiscal { get; set; }
        [Column] public string Destino { get; set; }
        /// <summary>
        /// For a reception, the first plate of its weighing, or null when it has no weighing; for a
        /// note, its own plate, or the weighing's first plate when the note has none.
        /// </summary>
        [Column] public string PlacaDoVeiculo { get; set; }
        [Column] public string NomeDoMotorista { get; set; }
        /// <summary>
        /// On a note row the weighing's net weight fills both PesoLiquido and PesoLimpoSeco, and
        /// PesoDescontado is null: a weighing of 30000 net gives 30000, null and 30000.
        /// </summary>
        [Column] public System.Nullable<int> PesoLiquido { get; set; }
        [Column] public System.Nullable<int> PesoDescontado { get; set; }
        [Column] public System.Nullable<int> PesoLimpoSeco { get; set; }
    }
}
