/*
 * Reads outgoing invoices as DTOs. Each lookup fetches the matching invoice entities into memory
 * and hands them to monta, which loads the items and events of all of them in two queries and
 * builds the DTOs. Events come out sorted by date and items by Id. Other methods read only the
 * stored XML, or follow invoice items through accounting entries to find the account last credited
 * for a CFOP.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads outgoing invoices (NotaFiscalDeSaida) with their items and events, and their stored XML files.
    /// </summary>
    public class NotaFiscalDeSaidaReader : BasicReader
    {
        /// <summary>
        /// A null or empty id list returns an empty list without querying.
        /// </summary>
        public List<NotaFiscalDeSaidaDTO> Lista(IEnumerable<int> idsNotas)
        {
            var ids = (idsNotas ?? Enumerable.Empty<int>()).ToList();
            if (!ids.Any()) return new List<NotaFiscalDeSaidaDTO>();
            return monta(Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => ids.Contains(n.Id)).ToList());
        }

        public NotaFiscalDeSaidaDTO Consulta(int idNota)
        {
            // Null when no invoice has this id.
            return monta(Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => n.Id == idNota).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The note with the access key or, when no key is given, the company's note with that number and series.
        /// </summary>
        public NotaFiscalDeSaidaDTO Consulta(string chaveDeAcesso, int idEmpresa, string numeroDaNota, string serieDaNota)
        {
            // AsQueryable gives the variable the IQueryable type, so the filtered query below can
            // be assigned back to it.
            var notas = Db.GetTable<NotaFiscalDeSaidaEntity>().AsQueryable();
            notas = string.IsNullOrWhiteSpace(chaveDeAcesso)
                ? notas.Where(n => n.IdEmpresa == idEmpresa && n.NumeroNotaFiscal == numeroDaNota && n.SerieNotaFiscal == serieDaNota)
                : notas.Where(n => n.ChaveDeAcesso == chaveDeAcesso);
            // When several invoices match, the highest Id wins. Take(1) runs before monta, so only
            // that one invoice's items and events are loaded.
            return monta(notas.OrderByDescending(n => n.Id).Take(1).ToList()).FirstOrDefault();
        }

        public NotaFiscalDeSaidaDTO Consulta(string numeroReciboSefaz)
        {
            // Same rule as the lookup above: the highest Id among invoices with this receipt
            // number, or null when none has it.
            return monta(Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => n.NumeroReciboSefaz == numeroReciboSefaz)
                .OrderByDescending(n => n.Id).Take(1).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The account credited by the accounting entry of the latest sales invoice that has an
        /// item of this CFOP, or null when there is none.
        /// </summary>
        public int? ConsultaUltimaClassificacaoContabilDoCfop(int idCfop)
        {
            // Goes from the CFOP's items to their invoice, then to the accounting entries whose
            // IdOrigem is that invoice and whose origin is the outgoing invoice, then to their
            // credit lines. Sorting by issue date and Id, both descending, puts the latest invoice
            // first. If that entry has several credit lines, the order does not fix which one
            // comes back. The cast to int? makes no match return null rather than 0.
            return (from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                    join nota in Db.GetTable<NotaFiscalDeSaidaEntity>() on item.IdNota equals nota.Id
                    join lancamento in Db.GetTable<LancamentoContabilEntity>() on nota.Id equals lancamento.IdOrigem
                    join partida in Db.GetTable<PartidaContabilEntity>() on lancamento.Id equals partida.IdLancamento
                    where item.CfopSaida == idCfop
                          && lancamento.Origem == Constants.Constants.OrigensDeLancamentosContabeis.NotaFiscalDeSaida
                          && partida.Natureza == "CREDITO"
                    orderby nota.DataDeEmissao descending, nota.Id descending
                    select (int?)partida.IdContaContabil).FirstOrDefault();
        }

        public string ConsultaArquivoXml(int idNota)
        {
            // Null both when the invoice does not exist and when it has no stored XML; the caller
            // cannot tell these apart.
            return Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => n.Id == idNota).Select(n => n.ArquivoXml).FirstOrDefault();
        }

        public ArquivosXmlDeNotasFiscaisDeSaidaDTO ListArquivosXml(IEnumerable<int> idsNotas)
        {
            // A null id sequence is treated as empty.
            var ids = (idsNotas ?? Enumerable.Empty<int>()).ToList();
            var dto = new ArquivosXmlDeNotasFiscaisDeSaidaDTO();
            // Returns before querying, with Arquivos left unassigned by this method.
            if (!ids.Any()) return dto;
            // Invoices with no stored XML are left out, so the list can be shorter than the ids
            // given.
            dto.Arquivos = Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => ids.Contains(n.Id) && n.ArquivoXml != null)
                .Select(n => new ArquivosXmlDeNotasFiscaisDeSaidaDTO.Arquivo { IdNota = n.Id, ChaveDeAcesso = n.ChaveDeAcesso, ArquivoXml = n.ArquivoXml })
                .ToList();
            return dto;
        }

        /// <summary>
        /// Keeps the order of the list it receives. The item and event queries are skipped when the
        /// list is empty, and are then matched to each invoice in memory.
        /// </summary>
        private List<NotaFiscalDeSaidaDTO> monta(List<NotaFiscalDeSaidaEntity> notas)
        {
            var ids = notas.Select(n => n.Id).ToList();
            var itens = ids.Any() ? Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>().Where(i => ids.Contains(i.IdNota)).ToList() : new List<ItemDeNotaFiscalDeSaidaEntity>();
            var eventos = ids.Any() ? Db.GetTable<EventoNotaFiscalDeSaidaEntity>().Where(e => ids.Contains(e.IdNota)).ToList() : new List<EventoNotaFiscalDeSaidaEntity>();
            // A null item CfopSaida becomes 0. IdItem and IdLote are wrapped in GenericoVO
            // carrying only the Id, or null when absent. Each accounting coding is built only when
            // its account id is set; otherwise that coding is null.
            return notas.Select(n => new NotaFiscalDeSaidaDTO
            {
                Id = n.Id,
                TimeStamp = n.TimeStamp,
                ChaveDeAcesso = n.ChaveDeAcesso,
                CodigoSituacaoSefaz = n.CodigoSituacaoSefaz,
                DataDeCarregamento = n.DataDeCarregamento,
                DataDeEmissao = n.DataDeEmissao,
                DataDeSaida = n.DataDeSaida,
                DispensaConfirmacao = n.DispensaConfirmacao,
                Finalidade = n.Finalidade,
                IdAnoAgricola = n.IdAnoAgricola,
                IdCliente = n.IdCliente,
                IdEmpresa = n.IdEmpresa,
                IdInscricaoEstadual = n.IdInscricaoEstadual,
                IdLocalDeEntrega = n.IdLocalDeEntrega,
                IdNaturezaDeOperacao = n.IdNaturezaDeOperacao,
                IdPedido = n.IdPedido,
                IdPesagem = n.IdPesagem,
                IdTransportadora = n.IdTransportadora,
                IdUnidadeDaFederacaoDoReboque = n.IdUnidadeDaFederacaoDoReboque,
                IdUnidadeDaFederacaoDoVeiculo = n.IdUnidadeDaFederacaoDoVeiculo,
                InformacoesAdicionaisFisco = n.InformacoesAdicionaisFisco,
                InformacoesComplementares = n.InformacoesComplementares,
                IsConsumidorFinal = n.IsConsumidorFinal,
                ModalidadeFrete = n.ModalidadeFrete,
                MotivoRejeicaoSefaz = n.MotivoRejeicaoSefaz,
                NumeroNotaFiscal = n.NumeroNotaFiscal,
                NumeroReciboSefaz = n.NumeroReciboSefaz,
                Observacoes = n.Observacoes,
                PlacaDoReboque = n.PlacaDoReboque,
                PlacaDoVeiculo = n.PlacaDoVeiculo,
                SerieNotaFiscal = n.SerieNotaFiscal,
                SituacaoNFe = n.SituacaoNFe,
                TipoDeNotaFiscal = n.TipoDeNotaFiscal,
                ValorAcrescimosEDescontos = n.ValorAcrescimosEDescontos,
                ValorLiquido = n.ValorLiquido,
                ValorTotalDosProdutos = n.ValorTotalDosProdutos,
                Eventos = eventos.Where(e => e.IdNota == n.Id).OrderBy(e => e.DataDoEvento).Select(e => new NotaFiscalDeSaidaDTO.Evento
                {
                    Id = e.Id,
                    IdNota = e.IdNota,
                    ChaveDeAcesso = n.ChaveDeAcesso,
                    NomeEvento = e.TipoDeEvento,
                    NumeroProtocolo = e.NumeroProtocolo,
                    DataEHora = e.DataDoEvento
                }).ToList(),
                Itens = itens.Where(i => i.IdNota == n.Id).OrderBy(i => i.Id).Select(i => new NotaFiscalDeSaidaDTO.Item
                {
                    Id = i.Id,
                    IdNota = i.IdNota,
                    TimeStamp = i.TimeStamp,
                    ItemDeEstoque = i.IdItem.HasValue ? new Constants.VO.GenericoVO { Id = i.IdItem.Value } : null,
                    Lote = i.IdLote.HasValue ? new Constants.VO.GenericoVO { Id = i.IdLote.Value } : null,
                    IdUnidadeDeMedida = i.IdUnidadeDeMedida,
                    IdLocalDeArmazenagem = i.IdLocalDeArmazenagem,
                    IdContratoDeVendaDeGraos = i.IdContratoDeVendaDeGraos,
                    IdContratoDeServicos = i.IdContratoDeServicos,
                    IdRomaneio = i.IdRomaneio,
                    IdImovelRural = i.IdImovelRural,
                    CfopSaida = i.CfopSaida ?? 0,
                    Especificacoes = i.Especificacoes,
                    InformacoesAdicionais = i.InformacoesAdicionais,
                    IsIsentoDeRetencoes = i.IsIsentoDeRetencoes,
                    Quantidade = i.Quantidade,
                    ValorUnitario = i.ValorUnitario,
                    ValorTotal = i.ValorTotal,
                    ValorDesconto = i.ValorDesconto,
                    ValorFrete = i.ValorFrete,
                    ValorSeguro = i.ValorSeguro,
                    ValorOutrasDespesas = i.ValorOutrasDespesas,
                    ValorAcrescimosEDescontos = i.ValorAcrescimosEDescontos,
                    ValorLiquido = i.ValorLiquido,
                    CstIcms = i.CstIcms,
                    CstPis = i.CstPis,
                    CstCofins = i.CstCofins,
                    CstIpi = i.CstIpi,
                    CEnqIpi = i.CEnqIpi,
                    Csosn = i.Csosn,
                    ModalidadeBcIcms = i.ModalidadeBcIcms,
                    ModalidadeBcIcmsSt = i.ModalidadeBcIcmsSt,
                    MotivoDesoneracaoIcms = i.MotivoDesoneracaoIcms,
                    CodigoBeneficioFiscalUF = i.CodigoBeneficioFiscalUF,
                    PercDiferimentoIcms = i.PercDiferimentoIcms,
                    PercReducaoBcIcms = i.PercReducaoBcIcms,
                    ValorBcIcms = i.ValorBcIcms,
                    ValorBcIcmsSt = i.ValorBcIcmsSt,
                    ValorBcIcmsDesonerado = i.ValorBcIcmsDesonerado,
                    ValorBcPis = i.ValorBcPis,
                    ValorBcPisSt = i.ValorBcPisSt,
                    ValorBcCofins = i.ValorBcCofins,
                    ValorBcCofinsSt = i.ValorBcCofinsSt,
                    AliquotaIcms = i.AliquotaIcms,
                    AliquotaIcmsSt = i.AliquotaIcmsSt,
                    AliquotaIcmsDesonerado = i.AliquotaIcmsDesonerado,
                    AliquotaPis = i.AliquotaPis,
                    AliquotaPisSt = i.AliquotaPisSt,
                    AliquotaCofins = i.AliquotaCofins,
                    AliquotaCofinsSt = i.AliquotaCofinsSt,
                    AliquotaIpi = i.AliquotaIpi,
                    ValorIcms = i.ValorIcms,
                    ValorIcmsSt = i.ValorIcmsSt,
                    ValorIcmsDesonerado = i.ValorIcmsDesonerado,
                    ValorPis = i.ValorPis,
                    ValorPisSt = i.ValorPisSt,
                    ValorCofins = i.ValorCofins,
                    ValorCofinsSt = i.ValorCofinsSt,
                    ValorIpi = i.ValorIpi,
                    CodificacaoDoCredito = i.IdContaContabilDoCredito == null ? null : new CodificacaoContabilDTO { IdContaContabil = i.IdContaContabilDoCredito.Value, IdCentroDeCusto = i.IdCentroDeCustoDoCredito, IdUnidadeDeNegocio = i.IdUnidadeDeNegocioDoCredito },
                    CodificacaoDoDebito = i.IdContaContabilDoDebito == null ? null : new CodificacaoContabilDTO { IdContaContabil = i.IdContaContabilDoDebito.Value, IdCentroDeCusto = i.IdCentroDeCustoDoDebito, IdUnidadeDeNegocio = i.IdUnidadeDeNegocioDoDebito }
                }).ToList()
            }).ToList();
        }
    }
}
