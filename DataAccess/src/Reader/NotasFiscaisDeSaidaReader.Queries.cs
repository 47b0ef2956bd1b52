/*
 * Defines the private base queries that NotasFiscaisDeSaidaReader builds on: outgoing invoices,
 * their items, their bills and their receivables. Each one reads a database view and projects it
 * field by field into a DTO or nested type. Each property getter composes a new IQueryable and
 * runs nothing. The SQL runs only when a caller adds filters and enumerates the query, so callers
 * can narrow it before any data is read.
 */
using System.Linq;
using DataTransfer.DTO;
using DataAccess.DBView;

namespace DataAccess.Reader
{
  public partial class NotasFiscaisDeSaidaReader
  {
    #region Consultas

    /// <summary>
    /// Outgoing invoices with the names the DTO normalises; the per-note totals are filled later.
    /// </summary>
    private IQueryable<NotasFiscaisDeSaidaDTO.Nota> QueryNotas
    {
      // A fresh query is built on each access. Only this one is ordered, by issue date and then
      // invoice number. The others leave ordering to the caller.
      get
      {
        return from nota in Db.GetTable<NotaFiscalDeSaidaDBView>()
               orderby nota.DataDeEmissao, nota.NumeroNotaFiscal
               select new NotasFiscaisDeSaidaDTO.Nota
               {
                 // Transportadora is created only when the view has a carrier id, and is null
                 // otherwise. Code using it must test for null, while IdTransportadora is still
                 // copied on its own.
                 Id = nota.Id,
                 IdEmpresa = nota.IdEmpresa,
                 NomeDaEmpresa = nota.NomeDaEmpresa,
                 NomeFantasiaDaEmpresa = nota.NomeFantasiaDaEmpresa,
                 NumeroNotaFiscal = nota.NumeroNotaFiscal,
                 SerieNotaFiscal = nota.SerieNotaFiscal,
                 IdInscricaoEstadual = nota.IdInscricaoEstadual,
                 NomeDaInscricaoEstadual = nota.NomeDaInscricaoEstadual,
                 DataDeCarregamento = nota.DataDeCarregamento,
                 DataDeEmissao = nota.DataDeEmissao,
                 DataDeSaida = nota.DataDeSaida,
                 NomeDaNaturezaDaOperacao = nota.NomeDaNaturezaDaOperacao,
                 IdCliente = nota.IdCliente,
                 NomeDoCliente = nota.NomeDoCliente,
                 CnpjCpfDoCliente = nota.CnpjCpfDoCliente,
                 IdMunicipioDoCliente = nota.IdMunicipioDoCliente,
                 NomeDoMunicipioDoCliente = nota.NomeDoMunicipioDoCliente,
                 CodigoIBGEDoMunicipioDoCliente = nota.CodigoIBGEDoMunicipioDoCliente,
                 ValorTotalDosProdutos = nota.ValorTotalDosProdutos,
                 ValorAcrescimosEDescontos = nota.ValorAcrescimosEDescontos,
                 ValorLiquido = nota.ValorLiquido,
                 DataDaConfirmacaoDeEntrega = nota.DataDaConfirmacaoDeEntrega,
                 NomeDoTipo = nota.NomeDoTipo,
                 DispensaConfirmacao = nota.DispensaConfirmacao,
                 SituacaoNFe = nota.SituacaoNFe,
                 ChaveDeAcesso = nota.ChaveDeAcesso,
                 IdConhecimentoDeTransporte = nota.IdConhecimentoDeTransporte,
                 ValorTotalLiquidoDoFrete = nota.ValorTotalLiquidoDoFrete,
                 IdPedido = nota.IdPedido,
                 NumeroDoPedido = nota.NumeroDoPedido,
                 IdMDFe = nota.IdMDFe,
                 AnoAgricola = nota.AnoAgricola,
                 PlacaDoVeiculo = nota.PlacaDoVeiculo,
                 IdTransportadora = nota.IdTransportadora,
                 Transportadora = nota.IdTransportadora == null ? null : new NotasFiscaisDeSaidaDTO.TransportadoraDTO { Id = nota.IdTransportadora.Value, Nome = nota.NomeDaTransportadora }
               };
      }
    }

    /// <summary>
    /// Item rows carry the invoice's company, state registration, customer and issue date. Callers
    /// can therefore filter items by those keys without joining the invoice view.
    /// </summary>
    private IQueryable<Item> QueryItens
    {
      get
      {
        return from item in Db.GetTable<ItemDeNotaFiscalDeSaidaDBView>()
               select new Item
               {
                 // A plain copy of the view's columns, with no filter and no ordering.
                 IdNota = item.IdNota,
                 IdEmpresa = item.IdEmpresa,
                 IdInscricaoEstadual = item.IdInscricaoEstadual,
                 IdCliente = item.IdCliente,
                 DataDeEmissao = item.DataDeEmissao,
                 ValorLiquidoConfirmado = item.ValorLiquidoConfirmado,
                 Quantidade = item.Quantidade,
                 QuantidadeConfirmada = item.QuantidadeConfirmada,
                 AbreviaturaDaUnidadeDeMedida = item.AbreviaturaDaUnidadeDeMedida,
                 IdProduto = item.IdProduto,
                 NomeDoProduto = item.NomeDoProduto,
                 IdLocalDeArmazenagem = item.IdLocalDeArmazenagem,
                 NomeDoLocalDeArmazenagem = item.NomeDoLocalDeArmazenagem,
                 IdContrato = item.IdContrato,
                 NumeroDoContrato = item.NumeroDoContrato,
                 Cfop = item.Cfop
               };
      }
    }

    /// <summary>
    /// One row per bill and invoice as the view returns it. The received amount and date are copied
    /// unchanged, so an unpaid bill keeps whatever the view holds.
    /// </summary>
    private IQueryable<Fatura> QueryFaturas
    {
      get
      {
        return from fatura in Db.GetTable<FaturaDeNotaFiscalDeSaidaDBView>()
               select new Fatura
               {
                 IdFatura = fatura.IdFatura,
                 IdNota = fatura.IdNota,
                 IdEmpresa = fatura.IdEmpresa,
                 IdCliente = fatura.IdCliente,
                 IdInscricaoEstadual = fatura.IdInscricaoEstadual,
                 DataDeSaida = fatura.DataDeSaida,
                 ValorTotalLiquido = fatura.ValorTotalLiquido,
                 ValorRecebido = fatura.ValorRecebido,
                 DataRecebimento = fatura.DataRecebimento
               };
      }
    }

    /// <summary>
    /// Receivable rows also carry company, registration, customer and outgoing date. Callers can
    /// filter them by those keys just like bills.
    /// </summary>
    private IQueryable<ContaAReceberDeNotaFiscalFatura> QueryContasAReceber
    {
      get
      {
        return from conta in Db.GetTable<ContaAReceberDeNotaFiscalDeSaidaDBView>()
               select new ContaAReceberDeNotaFiscalFatura
               {
                 // A field-by-field copy of the view with no filter. Several receivables of one
                 // invoice come out as separate rows with the same IdNota.
                 IdNota = conta.IdNota,
                 IdContaAReceber = conta.IdContaAReceber,
                 IdEmpresa = conta.IdEmpresa,
                 IdInscricaoEstadual = conta.IdInscricaoEstadual,
                 IdCliente = conta.IdCliente,
                 DataDeSaida = conta.DataDeSaida,
                 ValorTotal = conta.ValorTotal,
                 ValorRecebido = conta.ValorRecebido,
                 DataRecebimento = conta.DataRecebimento
               };
      }
    }

    #endregion
  }
}
