/*
 * Builds listings of outgoing fiscal notes with per-note totals drawn from their items, invoices
 * (faturas) and receivables. Each ListaNotas overload applies its own filters to QueryNotas,
 * QueryItens, QueryFaturas and QueryContasAReceber. It groups the item, invoice and receivable
 * rows by note id with ToLookup, then fills derived fields on each loaded note in one loop. Only
 * after that loop does it call Normaliza and build the id-keyed dictionaries of products,
 * contracts and, in the first overload, storage locations from the same item rows. The notes must
 * be loaded before the loop, because the loop only reads lookups by note id.
 */
using System;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using DataAccess.Context;
using DataAccess.Entity;
using Domain.interfaces;

namespace DataAccess.Reader
{
  public partial class NotasFiscaisDeSaidaReader : BasicReader
  {
    #region Propriedades privadas

    /// <summary>
    /// Created with the reader and used only to fetch the ids of the companies the caller may see.
    /// </summary>
    private readonly IRepositorio repositorio = new Repositorio();

    #endregion

    #region Métodos públicos

    /// <summary>
    /// Filtered listing where each filter is switched on by its own flag in the filter object.
    /// Companies are always limited to the permitted set. This is the only overload that fills
    /// confirmed quantity, storage locations, receipt dates and the export registration protocol.
    /// </summary>
    public NotasFiscaisDeSaidaDTO ListaNotas(FiltroDeNotasFiscaisDeSaidaDTO filtro)
    {
      var dto = new NotasFiscaisDeSaidaDTO();

      var idsEmpresasPermitidas = repositorio.Empresas.ListaIdsDasEmpresasPermitidas();
      // With company filtering on, only the requested ids that are also permitted remain:
      // requested {1, 5} with permitted {1, 2} gives {1}. An empty result matches no rows, so the
      // listing comes back empty.
      var idsEmpresas = filtro.IsFiltrarEmpresas ? filtro.IdsEmpresas.Intersect(idsEmpresasPermitidas).ToList() : idsEmpresasPermitidas.ToList();

      // Each clause is true when its flag is off, so a disabled filter adds no restriction.
      // Emission timestamps are cut to the date, so a note issued late on the final day still
      // matches DataFinal.
      var queryNotas = QueryNotas
        .Where(nota =>
          idsEmpresas.Contains(nota.IdEmpresa) &&
          (!filtro.Periodo.ConsiderarDataInicial || nota.DataDeEmissao.Date >= filtro.Periodo.DataInicial) &&
          (!filtro.Periodo.ConsiderarDataFinal || nota.DataDeEmissao.Date <= filtro.Periodo.DataFinal) &&
          (!filtro.IsFiltrarInscricoesEstaduais || filtro.IdsInscricoesEstaduais.Contains(nota.IdInscricaoEstadual)) &&
          (!filtro.IsFiltrarClientes || filtro.IdsClientes.Contains(nota.IdCliente))
          );

      dto.Notas = queryNotas.ToList();

      // Item rows get the same filters as the notes. Because an item's state registration is
      // nullable, items without one drop out whenever that filter is on.
      var queryItens = QueryItens
        .Where(item =>
          idsEmpresas.Contains(item.IdEmpresa) &&
          (!filtro.Periodo.ConsiderarDataInicial || item.DataDeEmissao.Date >= filtro.Periodo.DataInicial) &&
          (!filtro.Periodo.ConsiderarDataFinal || item.DataDeEmissao.Date <= filtro.Periodo.DataFinal) &&
          (!filtro.IsFiltrarInscricoesEstaduais || (item.IdInscricaoEstadual != null && filtro.IdsInscricoesEstaduais.Contains(item.IdInscricaoEstadual.Value))) &&
          (!filtro.IsFiltrarClientes || filtro.IdsClientes.Contains(item.IdCliente))
          );

      // Materialized once because these rows feed both the per-note lookup and the three
      // dictionaries at the end, so the query runs only one time.
      var listaDeQueryItens = queryItens.ToList();

      // A lookup returns an empty sequence for a missing key, so a note with no items gets zero
      // sums, empty id lists and a null unit and quantity instead of an error.
      var itens = listaDeQueryItens.ToLookup(i => i.IdNota);

      // Invoices are limited by their exit date, not the note's emission date. An invoice whose
      // exit falls outside the period is therefore not counted, even when its note is listed.
      var queryFaturas = QueryFaturas
        .Where(fatura =>
          idsEmpresas.Contains(fatura.IdEmpresa) &&
          (!filtro.IsFiltrarClientes || filtro.IdsClientes.Contains(fatura.IdCliente)) &&
          (!filtro.IsFiltrarInscricoesEstaduais || filtro.IdsInscricoesEstaduais.Contains(fatura.IdInscricaoEstadual)) &&
          (!filtro.Periodo.ConsiderarDataInicial || fatura.DataDeSaida.Date >= filtro.Periodo.DataInicial) &&
          (!filtro.Periodo.ConsiderarDataFinal || fatura.DataDeSaida.Date <= filtro.Periodo.DataFinal)
          );

      var faturas = queryFaturas.ToLookup(f => f.IdNota);

      var queryContasAReceber = QueryContasAReceber
        .Where(contaAReceber =>
          idsEmpresas.Contains(contaAReceber.IdEmpresa) &&
          (!filtro.IsFiltrarClientes || filtro.IdsClientes.Contains(contaAReceber.IdCliente)) &&
          (!filtro.IsFiltrarInscricoesEstaduais || filtro.IdsInscricoesEstaduais.Contains(contaAReceber.IdInscricaoEstadual)) &&
          (!filtro.Periodo.ConsiderarDataInicial || contaAReceber.DataDeSaida.Date >= filtro.Periodo.DataInicial) &&
          (!filtro.Periodo.ConsiderarDataFinal || contaAReceber.DataDeSaida.Date <= filtro.Periodo.DataFinal)
          );

      var contasAReceber = queryContasAReceber.ToLookup(c => c.IdNota);

      // Joins notes to their events and keeps only export registration events, reducing each match
      // to the note id and protocol number. This starts from QueryNotas rather than the filtered
      // queryNotas. Only entries whose id matches a loaded note are read in the loop.
      var queryDaviAverbacao = QueryNotas
        .Join(
          Db.GetTable<EventoNotaFiscalDeSaidaEntity>(),
          nota => nota.Id,
          evento => evento.IdNota,
          (nota, evento) => new { nota, evento })
        .Where(h => h.evento.TipoDeEvento == TipoDeEventoNFeVO.AverbacaoDeExportacao.Codigo)
          .Select(a => new { a.evento.IdNota, a.evento.NumeroProtocolo });

      // A note can have several such events; the loop takes the first one that the lookup holds.
      var dacesAverbacao = queryDaviAverbacao.ToLookup(a => a.IdNota);

      foreach (var nota in dto.Notas)
      {
        var itensDaNota = itens[nota.Id];

        // Items without a confirmed value are skipped, and a note with none gets 0.
        nota.QuantidadeConfirmada = itensDaNota.Where(i => i.QuantidadeConfirmada.HasValue).Sum(i => i.QuantidadeConfirmada.Value);
        nota.ValorLiquidoConfirmado = itensDaNota.Where(i => i.ValorLiquidoConfirmado.HasValue).Sum(i => i.ValorLiquidoConfirmado.Value);
        nota.IdsProdutos = itensDaNota.Where(i => i.IdProduto.HasValue).Select(i => i.IdProduto.Value).Distinct().ToList();
        nota.IdsLocaisDeArmazenagem = itensDaNota.Where(i => i.IdLocalDeArmazenagem.HasValue).Select(i => i.IdLocalDeArmazenagem.Value).Distinct().ToList();

        // The unit is kept only when every item shares one abbreviation. For example, KG, KG gives
        // KG and the summed quantity, while KG, SC gives null for both. A note whose items all
        // have a null abbreviation also ends with a null quantity, since the single distinct value
        // is null.
        var abreviaturasDaUnidadeDeMedida = itensDaNota.Select(i => i.AbreviaturaDaUnidadeDeMedida).Distinct().ToList();
        nota.AbreviaturaDaUnidadeDeMedida = abreviaturasDaUnidadeDeMedida.Count == 1 ? abreviaturasDaUnidadeDeMedida.First() : null;
        nota.Quantidade = nota.AbreviaturaDaUnidadeDeMedida != null ? itensDaNota.Sum(i => i.Quantidade) : null;

        nota.IdsContratos = itensDaNota.Where(i => i.IdContrato.HasValue).Select(i => i.IdContrato.Value).Distinct().ToList();
        nota.Cfops = itensDaNota.Where(i => i.Cfop.HasValue).Select(i => i.Cfop.Value).Distinct().ToList();

        // Notes of the NotaFiscal type take their payment data from invoices; every other type
        // takes it from receivables.
        if (nota.NomeDoTipo == TipoDeNotaFiscalDeSaidaVO.NotaFiscal.Nome)
        {
          var faturasDaNota = faturas[nota.Id];
          // Exactly one invoice sets IdFatura, and several set IdsFaturas instead. With none,
          // neither field is assigned.
          if (faturasDaNota.Count() == 1)
            nota.IdFatura = faturasDaNota.First().IdFatura;
          else if (faturasDaNota.Count() > 1)
            nota.IdsFaturas = faturasDaNota.Select(f => f.IdFatura).ToList();
          // Latest receipt date among the note's invoices, or null when none has been received.
          nota.DataRecebimento = faturasDaNota.Any(f => f.DataRecebimento != null) ? faturasDaNota.Max(f => f.DataRecebimento) : null;
          // Sums over an empty group give 0, so a note without invoices shows nothing received and
          // a zero total.
          nota.ValorRecebido = faturasDaNota.Sum(f => f.ValorRecebido);
          nota.ValorTotalDasDuplicatas = faturasDaNota.Sum(f => f.ValorTotalLiquido);
        }
        else
        {
          var contasDaNota = contasAReceber[nota.Id];
          nota.DataRecebimento = contasDaNota.Any(c => c.DataRecebimento != null) ? contasDaNota.Max(c => c.DataRecebimento) : null;
          nota.ValorRecebido = contasDaNota.Sum(c => c.ValorRecebido);
          nota.ValorTotalDasDuplicatas = contasDaNota.Sum(c => c.ValorTotal);
        }

        // The null-conditional leaves the protocol null when the note has no export registration
        // event.
        nota.NumeroDoProtocoloDeAverbacao = dacesAverbacao[nota.Id].FirstOrDefault()?.NumeroProtocolo;
      }

      // Called after every note has its derived fields and before the dictionaries are built.
      dto.Normaliza();

      // One entry per product id. Grouping is by id and name together, so this requires each id to
      // come with a single name; a second name for the same id would repeat the key and make
      // ToDictionary throw.
      dto.Produtos = listaDeQueryItens
        .Where(item => item.IdProduto.HasValue)
        .GroupBy(item => new { item.IdProduto, item.NomeDoProduto })
        .Select(grupo => new NotasFiscaisDeSaidaDTO.Produto { Id = grupo.Key.IdProduto.Value, Nome = grupo.Key.NomeDoProduto })
        .ToDictionary(p => p.Id);

      dto.LocaisDeArmazenagem = listaDeQueryItens
        .Where(item => item.IdLocalDeArmazenagem.HasValue)
        .GroupBy(item => new { item.IdLocalDeArmazenagem, item.NomeDoLocalDeArmazenagem })
        .Select(grupo => new NotasFiscaisDeSaidaDTO.LocalDeArmazenagem { Id = grupo.Key.IdLocalDeArmazenagem.Value, Nome = grupo.Key.NomeDoLocalDeArmazenagem })
        .ToDictionary(p => p.Id);

      dto.Contratos = listaDeQueryItens
        .Where(item => item.IdContrato.HasValue)
        .GroupBy(item => new { item.IdContrato, item.NumeroDoContrato })
        .Select(grupo => new NotasFiscaisDeSaidaDTO.Contrato { Id = grupo.Key.IdContrato.Value, Numero = grupo.Key.NumeroDoContrato })
        .ToDictionary(c => c.Id);

      return dto;
    }

    /// <summary>
    /// Listing for one state registration and one client. Notes and items always use both period
    /// bounds and ignore the ConsiderarData flags. Receipt date, storage locations, confirmed
    /// quantity and protocol are not filled.
    /// </summary>
    public NotasFiscaisDeSaidaDTO ListaNotas(int idInscricaoEstadual, int idCliente, PeriodoDTO periodo)
    {
      var dto = new NotasFiscaisDeSaidaDTO();

      var queryNotas = QueryNotas.Where(n => n.IdInscricaoEstadual == idInscricaoEstadual);
      queryNotas = queryNotas.Where(n => n.IdCliente == idCliente);
      queryNotas = queryNotas.Where(n => n.DataDeEmissao.Date >= periodo.DataInicial.Date);
      // Keeping dates before the day after DataFinal includes the whole final day: DataFinal on
      // the 10th gives a bound of the 11th, so a note issued at 23:00 on the 10th matches.
      queryNotas = queryNotas.Where(n => n.DataDeEmissao.Date < periodo.DataFinal.AddDays(1).Date);
      // Notes with no NFe status are kept along with authorized ones.
      queryNotas = queryNotas.Where(n => n.SituacaoNFe == null || n.SituacaoNFe == "Autorizada");

      dto.Notas = queryNotas.ToList();

      var l = QueryItens.Where(i => i.IdInscricaoEstadual == idInscricaoEstadual);
      l = l.Where(n => n.IdCliente == idCliente);
      l = l.Where(n => n.DataDeEmissao >= periodo.DataInicial);
      l = l.Where(n => n.DataDeEmissao < periodo.DataFinal.AddDays(1));

      var listaDeQueryItens = l.ToList();

      var itens = listaDeQueryItens.ToLookup(i => i.IdNota);

      // Invoices honor the ConsiderarData flags and compare full timestamps, unlike the
      // receivables below, which always apply both bounds to the exit date.
      var queryFaturas = QueryFaturas.Where(fatura =>
        fatura.IdInscricaoEstadual == idInscricaoEstadual &&
        fatura.IdCliente == idCliente &&
        (!periodo.ConsiderarDataInicial || fatura.DataDeSaida >= periodo.DataInicial) &&
        (!periodo.ConsiderarDataFinal || fatura.DataDeSaida <= periodo.DataFinal)
      );

      var faturas = queryFaturas.ToLookup(f => f.IdNota);

      var queryContasAReceber = QueryContasAReceber.Where(contaAReceber =>
        contaAReceber.IdCliente == idCliente &&
        contaAReceber.IdInscricaoEstadual == idInscricaoEstadual && 
        contaAReceber.DataDeSaida.Date >= periodo.DataInicial && 
        contaAReceber.DataDeSaida.Date <= periodo.DataFinal
      );

      var contasAReceber = queryContasAReceber.ToLookup(c => c.IdNota);

      // Same per-note aggregation as the first overload, limited to the fields this listing
      // returns.
      foreach (var nota in dto.Notas)
      {
        var itensDaNota = itens[nota.Id];

        nota.ValorLiquidoConfirmado = itensDaNota.Where(i => i.ValorLiquidoConfirmado.HasValue).Sum(i => i.ValorLiquidoConfirmado.Value);
        nota.IdsProdutos = itensDaNota.Where(i => i.IdProduto.HasValue).Select(i => i.IdProduto.Value).Distinct().ToList();

        var abreviaturasDaUnidadeDeMedida = itensDaNota.Select(i => i.AbreviaturaDaUnidadeDeMedida).Distinct().ToList();
        nota.AbreviaturaDaUnidadeDeMedida = abreviaturasDaUnidadeDeMedida.Count == 1 ? abreviaturasDaUnidadeDeMedida.First() : null;
        nota.Quantidade = nota.AbreviaturaDaUnidadeDeMedida != null ? itensDaNota.Sum(i => i.Quantidade) : null;

        nota.IdsContratos = itensDaNota.Where(i => i.IdContrato.HasValue).Select(i => i.IdContrato.Value).Distinct().ToList();
        nota.Cfops = itensDaNota.Where(i => i.Cfop.HasValue).Select(i => i.Cfop.Value).Distinct().ToList();

        if (nota.NomeDoTipo == TipoDeNotaFiscalDeSaidaVO.NotaFiscal.Nome)
        {
          var faturasDaNota = faturas[nota.Id];
          if (faturasDaNota.Count() == 1)
            nota.IdFatura = faturasDaNota.First().IdFatura;
          else if (faturasDaNota.Count() > 1)
            nota.IdsFaturas = faturasDaNota.Select(f => f.IdFatura).ToList();
          nota.ValorRecebido = faturasDaNota.Sum(f => f.ValorRecebido);
          nota.ValorTotalDasDuplicatas = faturasDaNota.Sum(f => f.ValorTotalLiquido);
        }
        else
        {
          var contasDaNota = contasAReceber[nota.Id];
          nota.ValorRecebido = contasDaNota.Sum(c => c.ValorRecebido);
          nota.ValorTotalDasDuplicatas = contasDaNota.Sum(c => c.ValorTotal);
        }
      }

      dto.Normaliza();

      dto.Produtos = listaDeQueryItens
        .Where(item => item.IdProduto.HasValue)
        .GroupBy(item => new { item.IdProduto, item.NomeDoProduto })
        .Select(grupo => new NotasFiscaisDeSaidaDTO.Produto { Id = grupo.Key.IdProduto.Value, Nome = grupo.Key.NomeDoProduto })
        .ToDictionary(p => p.Id);

      dto.Contratos = listaDeQueryItens
        .Where(item => item.IdContrato.HasValue)
        .GroupBy(item => new { item.IdContrato, item.NumeroDoContrato })
        .Select(grupo => new NotasFiscaisDeSaidaDTO.Contrato { Id = grupo.Key.IdContrato.Value, Numero = grupo.Key.NumeroDoContrato })
        .ToDictionary(c => c.Id);

      return dto;
    }

    /// <summary>
    /// Listing for one state registration over an inclusive date range. Only notes with status
    /// "Autorizada" are kept, so notes with a null status are excluded here, unlike in the client
    /// overload.
    /// </summary>
    public NotasFiscaisDeSaidaDTO ListaNotas(int idInscricaoEstadual, PeriodoDTO periodo)
    {
      var dto = new NotasFiscaisDeSaidaDTO();

      var queryNotas = QueryNotas.Where(n => 
        n.IdInscricaoEstadual == idInscricaoEstadual &&
        n.DataDeEmissao.Date >= periodo.DataInicial.Date &&
        n.DataDeEmissao.Date <= periodo.DataFinal.Date && 
        n.SituacaoNFe == "Autorizada");

      dto.Notas = queryNotas.ToList();

      // Items use the same date-only bounds as the notes, so the item lookup lines up with the
      // loaded notes.
      var l = QueryItens.Where(i =>
        i.IdInscricaoEstadual == idInscricaoEstadual &&
        i.DataDeEmissao.Date >= periodo.DataInicial.Date &&
        i.DataDeEmissao.Date <= periodo.DataFinal.Date
      );

      var listaDeQueryItens = l.ToList();

      var itens = listaDeQueryItens.ToLookup(i => i.IdNota);

      // Invoices honor the ConsiderarData flags, while receivables always apply both bounds.
      var queryFaturas = QueryFaturas.Where(fatura =>
        fatura.IdInscricaoEstadual == idInscricaoEstadual &&
        (!periodo.ConsiderarDataInicial || fatura.DataDeSaida >= periodo.DataInicial) &&
        (!periodo.ConsiderarDataFinal || fatura.DataDeSaida <= periodo.DataFinal)
      );

      var faturas = queryFaturas.ToLookup(f => f.IdNota);

      var queryContasAReceber = QueryContasAReceber.Where(contaAReceber =>
        contaAReceber.IdInscricaoEstadual == idInscricaoEstadual && 
        contaAReceber.DataDeSaida.Date >= periodo.DataInicial && 
        contaAReceber.DataDeSaida.Date <= periodo.DataFinal
      );

      var contasAReceber = queryContasAReceber.ToLookup(c => c.IdNota);

      // Fills the same derived fields as the client overload, reading each note's rows from the
      // lookups built above.
      foreach (var nota in dto.Notas)
      {
        var itensDaNota = itens[nota.Id];

        nota.ValorLiquidoConfirmado = itensDaNota.Where(i => i.ValorLiquidoConfirmado.HasValue).Sum(i => i.ValorLiquidoConfirmado.Value);
        nota.IdsProdutos = itensDaNota.Where(i => i.IdProduto.HasValue).Select(i => i.IdProduto.Value).Distinct().ToList();

        var abreviaturasDaUnidadeDeMedida = itensDaNota.Select(i => i.AbreviaturaDaUnidadeDeMedida).Distinct().ToList();
        nota.AbreviaturaDaUnidadeDeMedida = abreviaturasDaUnidadeDeMedida.Count == 1 ? abreviaturasDaUnidadeDeMedida.First() : null;
        nota.Quantidade = nota.AbreviaturaDaUnidadeDeMedida != null ? itensDaNota.Sum(i => i.Quantidade) : null;

        nota.IdsContratos = itensDaNota.Where(i => i.IdContrato.HasValue).Select(i => i.IdContrato.Value).Distinct().ToList();
        nota.Cfops = itensDaNota.Where(i => i.Cfop.HasValue).Select(i => i.Cfop.Value).Distinct().ToList();

        if (nota.NomeDoTipo == TipoDeNotaFiscalDeSaidaVO.NotaFiscal.Nome)
        {
          var faturasDaNota = faturas[nota.Id];
          if (faturasDaNota.Count() == 1)
            nota.IdFatura = faturasDaNota.First().IdFatura;
          else if (faturasDaNota.Count() > 1)
            nota.IdsFaturas = faturasDaNota.Select(f => f.IdFatura).ToList();
          nota.ValorRecebido = faturasDaNota.Sum(f => f.ValorRecebido);
          nota.ValorTotalDasDuplicatas = faturasDaNota.Sum(f => f.ValorTotalLiquido);
        }
        else
        {
          var contasDaNota = contasAReceber[nota.Id];
          nota.ValorRecebido = contasDaNota.Sum(c => c.ValorRecebido);
          nota.ValorTotalDasDuplicatas = contasDaNota.Sum(c => c.ValorTotal);
        }
      }

      dto.Normaliza();

      dto.Produtos = listaDeQueryItens
        .Where(item => item.IdProduto.HasValue)
        .GroupBy(item => new { item.IdProduto, item.NomeDoProduto })
        .Select(grupo => new NotasFiscaisDeSaidaDTO.Produto { Id = grupo.Key.IdProduto.Value, Nome = grupo.Key.NomeDoProduto })
        .ToDictionary(p => p.Id);

      dto.Contratos = listaDeQueryItens
        .Where(item => item.IdContrato.HasValue)
        .GroupBy(item => new { item.IdContrato, item.NumeroDoContrato })
        .Select(grupo => new NotasFiscaisDeSaidaDTO.Contrato { Id = grupo.Key.IdContrato.Value, Numero = grupo.Key.NumeroDoContrato })
        .ToDictionary(c => c.Id);

      return dto;
    }

    #endregion

    #region Classes privadas

    /// <summary>
    /// One row per note item, carrying the note's keys for filtering. Nullable ids mark optional
    /// links; the aggregations skip those rows when collecting ids and confirmed values.
    /// </summary>
    private class Item
    {
      public int IdNota { get; set; }
      public int IdEmpresa { get; set; }
      public int? IdInscricaoEstadual { get; set; }
      public int IdCliente { get; set; }
      public DateTime DataDeEmissao { get; set; }
      public decimal? ValorLiquidoConfirmado { get; set; }
      public decimal Quantidade { get; set; }
      public decimal? QuantidadeConfirmada { get; set; }
      public string AbreviaturaDaUnidadeDeMedida { get; set; }
      public int? IdProduto { get; set; }
      public string NomeDoProduto { get; set; }
      public int? IdLocalDeArmazenagem { get; set; }
      public string NomeDoLocalDeArmazenagem { get; set; }
      public int? IdContrato { get; set; }
      public string NumeroDoContrato { get; set; }
      public int? Cfop { get; set; }
    }

    /// <summary>
    /// Invoice row linked to a note by IdNota. A note may have several, and their values are summed
    /// per note.
    /// </summary>
    private class Fatura
    {
      public int IdFatura { get; set; }
      public int IdNota { get; set; }
      public int IdEmpresa { get; set; }
      public int IdCliente { get; set; }
      public int IdInscricaoEstadual { get; set; }
      public DateTime DataDeSaida { get; set; }
      public decimal ValorTotalLiquido { get; set; }
      public decimal ValorRecebido { get; set; }
      public DateTime? DataRecebimento { get; set; }
    }

    /// <summary>
    /// Receivable row linked to a note by IdNota, used for note types other than NotaFiscal. Its
    /// ValorTotal plays the role that ValorTotalLiquido plays for invoices.
    /// </summary>
    private class ContaAReceberDeNotaFiscalFatura
    {
      public int IdNota { get; set; }
      public int IdContaAReceber { get; set; }
      public int IdEmpresa { get; set; }
      public int IdInscricaoEstadual { get; set; }
      public int IdCliente { get; set; }
      public DateTime DataDeSaida { get; set; }
      public decimal ValorTotal { get; set; }
      public decimal ValorRecebido { get; set; }
      public DateTime? DataRecebimento { get; set; }
    }

    #endregion
  }
}
