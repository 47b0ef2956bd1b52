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
        [Column] public int Id { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public string NomeDaEmpresa { get; set; }
        [Column] public string NomeFantasiaDaEmpresa { get; set; }
        [Column] public string NumeroNotaFiscal { get; set; }
        [Column] public string SerieNotaFiscal { get; set; }
        [Column] public int IdInscricaoEstadual { get; set; }
        [Column] public string NomeDaInscricaoEstadual { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDeCarregamento { get; set; }
        [Column] public System.DateTime DataDeEmissao { get; set; }
        [Column] public System.DateTime DataDeSaida { get; set; }
        [Column] public string NomeDaNaturezaDaOperacao { get; set; }
        [Column] public int IdCliente { get; set; }
        [Column] public string NomeDoCliente { get; set; }
        [Column] public string CnpjCpfDoCliente { get; set; }
        [Column] public int IdMunicipioDoCliente { get; set; }
        [Column] public string NomeDoMunicipioDoCliente { get; set; }
        [Column] public string CodigoIBGEDoMunicipioDoCliente { get; set; }
        [Column] public decimal ValorTotalDosProdutos { get; set; }
        [Column] public decimal ValorAcrescimosEDescontos { get; set; }
        [Column] public decimal ValorLiquido { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDaConfirmacaoDeEntrega { get; set; }
        [Column] public string NomeDoTipo { get; set; }
        [Column] public bool DispensaConfirmacao { get; set; }
        [Column] public string SituacaoNFe { get; set; }
        [Column] public string ChaveDeAcesso { get; set; }
        [Column] public System.Nullable<int> IdConhecimentoDeTransporte { get; set; }
        [Column] public System.Nullable<decimal> ValorTotalLiquidoDoFrete { get; set; }
        [Column] public System.Nullable<int> IdPedido { get; set; }
        [Column] public string NumeroDoPedido { get; set; }
        [Column] public System.Nullable<int> IdMDFe { get; set; }
        [Column] public string AnoAgricola { get; set; }
        [Column] public string PlacaDoVeiculo { get; set; }
        [Column] public System.Nullable<int> IdTransportadora { get; set; }
        [Column] public string NomeDaTransportadora { get; set; }
    }
}
