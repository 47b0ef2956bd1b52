/*
 * Maps each row of the NotaFiscalDeSaidaDBView view through LINQ to SQL Table and Column
 * attributes, and keeps in Definicao the SQL that builds it. The SQL starts from NotaFiscalDeSaida
 * and inner joins its company and customer, so a note that lacks either gives no row. It left
 * joins the optional records, whose names are null when they are absent. Subqueries add figures
 * per note from its bills of lading and MDF-e links.
 */
using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the NotaFiscalDeSaidaDBView view: one outgoing invoice with the names of
    /// its company, customer, state registration, operation, municipality and carrier.
    /// </summary>
    [Table(Name = "NotaFiscalDeSaidaDBView")]
    public class NotaFiscalDeSaidaDBView
    {
        /// <summary>
        /// NomeDoTipo is the name TipoDeNotaFiscalDeSaidaVO gives IdTipo; the freight is that of the
        /// bills of lading of origin "Nota Fiscal de Saída" for the note, the MDF-e the last one
        /// listing it. The company has one name, given as both names.
        /// </summary>
        public const string Definicao = @"SELECT n.Id, n.IdEmpresa, e.Nome AS NomeDaEmpresa, e.Nome AS NomeFantasiaDaEmpresa,
                n.NumeroNotaFiscal, n.SerieNotaFiscal,
                COALESCE(n.IdInscricaoEstadual, 0) AS IdInscricaoEstadual, ie.Nome AS NomeDaInscricaoEstadual,
                n.DataDeCarregamento, n.DataDeEmissao, n.DataDeSaida, nat.Descricao AS NomeDaNaturezaDaOperacao,
                n.IdCliente, cli.Nome AS NomeDoCliente, CASE WHEN cli.Juridica THEN cli.Cnpj ELSE cli.Cpf END AS CnpjCpfDoCliente,
                cli.IdMunicipio AS IdMunicipioDoCliente, mu.Nome AS NomeDoMunicipioDoCliente, mu.CodigoIBGE AS CodigoIBGEDoMunicipioDoCliente,
                n.ValorTotalDosProdutos, n.ValorAcrescimosEDescontos, n.ValorLiquido, n.DataDaConfirmacaoDeEntrega,
                CASE n.IdTipo WHEN 1 THEN 'Nota fiscal-fatura' WHEN 2 THEN 'Nota fiscal' END AS NomeDoTipo,
                n.DispensaConfirmacao, n.SituacaoNFe, n.ChaveDeAcesso,
                (SELECT MAX(ct.Id) FROM ConhecimentoDeTransporte ct WHERE ct.Origem = 'Nota Fiscal de Saída' AND ct.IdOrigem = n.Id) AS IdConhecimentoDeTransporte,
                (SELECT SUM(ct.ValorTotalLiquido) FROM ConhecimentoDeTransporte ct WHERE ct.Origem = 'Nota Fiscal de Saída' AND ct.IdOrigem = n.Id) AS ValorTotalLiquidoDoFrete,
                n.IdPedido, pv.NumeroDoPedido,
                (SELECT MAX(nm.IdMDFe) FROM NotaFiscalDeMDFe nm WHERE nm.IdNotaFiscalDeSaida = n.Id) AS IdMDFe,
                aa.AnoFormatado AS AnoAgricola, n.PlacaDoVeiculo, n.IdTransportadora, tr.Nome AS NomeDaTransportadora
            FROM NotaFiscalDeSaida n
            JOIN Empresa e ON e.Id = n.IdEmpresa
            JOIN ClienteFornecedor cli ON cli.Id = n.IdCliente
            LEFT JOIN InscricaoEstadual ie ON ie.Id = n.IdInscricaoEstadual
            LEFT JOIN NaturezaDeOperacao nat ON nat.Id = n.IdNaturezaDeOperacao
            LEFT JOIN Municipio mu ON mu.Id = cli.IdMunicipio
            LEFT JOIN PedidoDeVenda pv ON pv.Id = n.IdPedido
            LEFT JOIN AnoAgricola aa ON aa.Id = n.IdAnoAgricola
            LEFT JOIN ClienteFornecedor tr ON tr.Id = n.IdTransportadora";

        [Column] public int Id { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public string NomeDaEmpresa { get; set; }
        [Column] public string NomeFantasiaDaEmpresa { get; set; }
        [Column] public string NumeroNotaFiscal { get; set; }
        [Column] public string SerieNotaFiscal { get; set; }
        /// <summary>
        /// COALESCE turns a missing registration into 0, so the int never holds null.
        /// NomeDaInscricaoEstadual is then null, since the LEFT JOIN on a NULL id matches nothing.
        /// </summary>
        [Column] public int IdInscricaoEstadual { get; set; }
        [Column] public string NomeDaInscricaoEstadual { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDeCarregamento { get; set; }
        [Column] public System.DateTime DataDeEmissao { get; set; }
        [Column] public System.DateTime DataDeSaida { get; set; }
        [Column] public string NomeDaNaturezaDaOperacao { get; set; }
        [Column] public int IdCliente { get; set; }
        [Column] public string NomeDoCliente { get; set; }
        /// <summary>
        /// Holds cli.Cnpj when the customer's Juridica flag is true, and cli.Cpf otherwise.
        /// </summary>
        [Column] public string CnpjCpfDoCliente { get; set; }
        [Column] public int IdMunicipioDoCliente { get; set; }
        /// <summary>
        /// The name and IBGE code come through a LEFT JOIN on Municipio, so they are null when the
        /// customer's municipality has no row there.
        /// </summary>
        [Column] public string NomeDoMunicipioDoCliente { get; set; }
        [Column] public string CodigoIBGEDoMunicipioDoCliente { get; set; }
        [Column] public decimal ValorTotalDosProdutos { get; set; }
        [Column] public decimal ValorAcrescimosEDescontos { get; set; }
        [Column] public decimal ValorLiquido { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDaConfirmacaoDeEntrega { get; set; }
        /// <summary>
        /// The CASE has no ELSE, so an IdTipo other than 1 or 2 leaves it null.
        /// </summary>
        [Column] public string NomeDoTipo { get; set; }
        [Column] public bool DispensaConfirmacao { get; set; }
        [Column] public string SituacaoNFe { get; set; }
        [Column] public string ChaveDeAcesso { get; set; }
        /// <summary>
        /// Both come from the bills of lading of origin 'Nota Fiscal de Saída' that point at the
        /// note: the id is the highest one and the value is the sum of all of them, and both are
        /// null when there are none. Bills worth 120 and 80 give 200.
        /// </summary>
        [Column] public System.Nullable<int> IdConhecimentoDeTransporte { get; set; }
        [Column] public System.Nullable<decimal> ValorTotalLiquidoDoFrete { get; set; }
        [Column] public System.Nullable<int> IdPedido { get; set; }
        /// <summary>
        /// Null when the note has no matching PedidoDeVenda.
        /// </summary>
        [Column] public string NumeroDoPedido { get; set; }
        /// <summary>
        /// Null when no NotaFiscalDeMDFe row names the note.
        /// </summary>
        [Column] public System.Nullable<int> IdMDFe { get; set; }
        /// <summary>
        /// The formatted year of the note's AnoAgricola row, or null when there is none.
        /// </summary>
        [Column] public string AnoAgricola { get; set; }
        [Column] public string PlacaDoVeiculo { get; set; }
        [Column] public System.Nullable<int> IdTransportadora { get; set; }
        /// <summary>
        /// The carrier's name is read from ClienteFornecedor, the same table the customer comes
        /// from, under a second alias.
        /// </summary>
        [Column] public string NomeDaTransportadora { get; set; }
    }
}
