/*
 * Maps the rows of a database view of pesticide applications for LINQ to SQL reading, with the
 * view's SQL kept in Definicao. Each property matches a column alias of that SELECT by name.
 * Renaming a property or an alias without the other breaks the mapping.
 */
using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the AplicacaoDeDefensivoDBView view.
    /// </summary>
    [Table(Name = "AplicacaoDeDefensivoDBView")]
    public class AplicacaoDeDefensivoDBView
    {
        /// <summary>
        /// The pesticides (items of a stock group of class 'Defensivos Agrícolas') that service
        /// orders took from stock, one row per order, item and field of the order: the first exit's
        /// movement and date, and the quantity taken net of returns, shared among the order's
        /// fields by their area.
        /// </summary>
        public const string Definicao = @"
            SELECT m.IdMovimento, l.IdEmpresa, os.Id AS IdOrdemDeServico, m.DataDaAplicacao, os.IdAnoAgricola, os.Safra,
                os.IdFazenda, f.Nome AS NomeDaFazenda, l.IdTalhao, t.Codigo AS CodigoDoTalhao, l.Id AS IdLavoura,
                os.IdCultura, cu.Nome AS NomeDaCultura, l.IdVariedade, v.Nome AS NomeDaVariedade,
                os.IdOperacaoAgricola AS IdOperacao, op.Nome AS NomeDaOperacao, g.Id AS IdGrupoDeEstoque, g.Nome AS NomeDoGrupoDeEstoque,
                i.Id AS IdItemDeEstoque, i.Nome AS NomeDoItemDeEstoque, u.Abreviatura AS AbreviaturaDaUnidadeDeMedida,
                lo.Area AS AreaDeAplicacao,
                CAST(CASE WHEN a.Area = 0 THEN m.Quantidade ELSE m.Quantidade * lo.Area / a.Area END AS DECIMAL(28,8)) AS QuantidadeAplicada,
                CAST(ROUND(os.QuantidadeDeAgua) AS INT) AS QuantidadeDeAgua
            FROM (SELECT mo.IdOrigem, mo.IdItem, MIN(mo.Id) AS IdMovimento,
                         MIN(CASE WHEN mo.Natureza = 'SAIDA' THEN mo.DataReferencia END) AS DataDaAplicacao,
                         SUM(CASE WHEN mo.Natureza = 'SAIDA' THEN mo.Quantidade ELSE -mo.Quantidade END) AS Quantidade
                  FROM MovimentoDeEstoque mo
                  WHERE mo.Origem = 'Ordem de serviço'
                  GROUP BY mo.IdOrigem, mo.IdItem
                  HAVING MIN(CASE WHEN mo.Natureza = 'SAIDA' THEN mo.DataReferencia END) IS NOT NULL) m
            JOIN OrdemDeServico os ON os.Id = m.IdOrigem
            JOIN (SELECT IdOrdemDeServico, SUM(Area) AS Area FROM LavouraDeOrdemDeServico GROUP BY IdOrdemDeServico) a ON a.IdOrdemDeServico = os.Id
            JOIN LavouraDeOrdemDeServico lo ON lo.IdOrdemDeServico = os.Id
            JOIN Lavoura l ON l.Id = lo.IdLavoura
            JOIN Talhao t ON t.Id = l.IdTalhao
            JOIN Fazenda f ON f.Id = os.IdFazenda
            JOIN Cultura cu ON cu.Id = os.IdCultura
            LEFT JOIN Variedade v ON v.Id = l.IdVariedade
            JOIN OperacaoAgricola op ON op.Id = os.IdOperacaoAgricola
            JOIN ItemDeEstoque i ON i.Id = m.IdItem
            JOIN GrupoDeEstoque g ON g.Id = i.IdGrupo AND g.Classe = 'Defensivos Agrícolas'
            LEFT JOIN UnidadeDeMedida u ON u.Id = i.IdUnidade";

        /// <summary>
        /// The lowest movement Id among the order's movements of this item, whatever their nature.
        /// </summary>
        [Column] public int IdMovimento { get; set; }
        /// <summary>
        /// Taken from the field (Lavoura), not from the service order.
        /// </summary>
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdOrdemDeServico { get; set; }
        /// <summary>
        /// The earliest reference date among exit movements only. Groups without any exit are
        /// dropped by the HAVING clause, so this column is never null.
        /// </summary>
        [Column] public System.DateTime DataDaAplicacao { get; set; }
        [Column] public int IdAnoAgricola { get; set; }
        [Column] public string Safra { get; set; }
        /// <summary>
        /// The farm comes from the order. The plot and the field below come from each field of the
        /// order.
        /// </summary>
        [Column] public int IdFazenda { get; set; }
        [Column] public string NomeDaFazenda { get; set; }
        [Column] public int IdTalhao { get; set; }
        [Column] public string CodigoDoTalhao { get; set; }
        /// <summary>
        /// One row for each field of the order: an order with three fields gives three rows per
        /// item.
        /// </summary>
        [Column] public int IdLavoura { get; set; }
        [Column] public int IdCultura { get; set; }
        [Column] public string NomeDaCultura { get; set; }
        /// <summary>
        /// Nullable because the variety is left-joined. NomeDaVariedade is then null as well.
        /// </summary>
        [Column] public System.Nullable<int> IdVariedade { get; set; }
        [Column] public string NomeDaVariedade { get; set; }
        [Column] public int IdOperacao { get; set; }
        [Column] public string NomeDaOperacao { get; set; }
        [Column] public int IdGrupoDeEstoque { get; set; }
        [Column] public string NomeDoGrupoDeEstoque { get; set; }
        [Column] public int IdItemDeEstoque { get; set; }
        [Column] public string NomeDoItemDeEstoque { get; set; }
        /// <summary>
        /// Left-joined, so it is null when the item has no unit.
        /// </summary>
        [Column] public string AbreviaturaDaUnidadeDeMedida { get; set; }
        /// <summary>
        /// The field's area on this order, from LavouraDeOrdemDeServico.
        /// </summary>
        [Column] public decimal AreaDeAplicacao { get; set; }
        /// <summary>
        /// The net quantity is exits minus all other movements, shared by area. For example, a net
        /// of 10 over fields of 30 and 10 gives 7.5 and 2.5. When the fields' total area is 0, each
        /// field gets the whole net quantity.
        /// </summary>
        [Column] public decimal QuantidadeAplicada { get; set; }
        /// <summary>
        /// The order's water quantity, cast to int. It is null when the order has none.
        /// </summary>
        [Column] public System.Nullable<int> QuantidadeDeAgua { get; set; }
    }
}
