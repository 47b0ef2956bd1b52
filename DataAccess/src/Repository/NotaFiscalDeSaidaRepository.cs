/*
 * Reads outgoing invoices into NotaFiscalDeSaidaBO objects with their items, and writes them back
 * by queuing inserts, updates and deletes on Db for the caller's SubmitChanges. Reads go through
 * monta, which loads the items of all requested invoices in one query and attaches them by invoice
 * id. Writes go through the two adapta methods, which copy BO fields onto entities. Salva and
 * SalvaEvento pass each entity's PropertyChanged to the BO's EntityChanged. Salva also ties each
 * item row to the invoice BO's Id change, so an Id the invoice receives later can reach rows still
 * waiting to be inserted. The flag methods and Exclui only queue changes as well.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Outgoing invoices with their items. Saving queues the writes for the caller's
    /// SubmitChanges: a new invoice's Id reaches its items through the change events.
    /// </summary>
    public class NotaFiscalDeSaidaRepository : RepositoryBase, INotaFiscalDeSaidaRepository
    {
        /// <summary>
        /// Clears the delivery confirmation waiver on the invoice. An unknown id changes nothing,
        /// and the change waits for the caller's SubmitChanges.
        /// </summary>
        public void CancelaDispensaDeConfirmacaoDeEntrega(int idNota)
        {
            // Reading the row first lets the change be tracked as an update; the loop also copes
            // with zero rows.
            foreach (var entity in Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => n.Id == idNota).ToList())
                entity.DispensaConfirmacao = false;
        }

        /// <summary>
        /// The invoice with this id and its items; null when there is none.
        /// </summary>
        public NotaFiscalDeSaidaBO Consulta(int idOrigem)
        {
            // Reuses the list path, so a single invoice is built the same way, items included. The
            // filter on the key gives zero or one row.
            return monta(Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => n.Id == idOrigem).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The highest invoice number issued under the state registration; 0 when it has none.
        /// </summary>
        public int ConsultaNumeroDaUltimaNota(int idInscricaoEstadual)
        {
            // The number is kept as text, so the greatest one is found by value, not by text order.
            var numeros = Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => n.IdInscricaoEstadual == idInscricaoEstadual)
                .Select(n => n.NumeroNotaFiscal).ToList();
            // One out variable serves every parse. Max runs the lambdas one after another, so they
            // never use it at the same time.
            int numero;
            // Numbers that don't parse count as 0, and DefaultIfEmpty keeps Max from throwing when
            // the registration has no invoices. Example: "9", "10" and "A1" give 9, 10 and 0, so
            // the result is 10.
            return numeros.Select(n => int.TryParse(n, out numero) ? numero : 0).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Sets the delivery confirmation waiver on every listed invoice. Ids with no row are
        /// ignored, and nothing is written until the caller submits.
        /// </summary>
        public void DispensaConfirmacaoDeEntrega(IEnumerable<int> idsNotas)
        {
            // Materializing the ids enumerates the argument once and gives the query a list it can
            // turn into an IN condition.
            var ids = idsNotas.ToList();
            // Each row is loaded and changed on its tracked entity, so each one becomes a separate
            // queued update.
            foreach (var entity in Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => ids.Contains(n.Id)).ToList())
                entity.DispensaConfirmacao = true;
        }

        /// <summary>
        /// Deletes the invoice with its items and events.
        /// </summary>
        public void Exclui(int idNota)
        {
            // Items and events are queued for deletion before the invoice row. Each set is read
            // into a list first, so DeleteAllOnSubmit receives tracked rows. An unknown id queues
            // nothing, and nothing is removed until the caller submits.
            var itens = Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdNota == idNota).ToList());
            var eventos = Db.GetTable<EventoNotaFiscalDeSaidaEntity>();
            eventos.DeleteAllOnSubmit(eventos.Where(e => e.IdNota == idNota).ToList());
            var notas = Db.GetTable<NotaFiscalDeSaidaEntity>();
            notas.DeleteAllOnSubmit(notas.Where(n => n.Id == idNota).ToList());
        }

        /// <summary>
        /// Invoices for the given ids with their items, in the order the database returns them.
        /// Repeated ids still yield one invoice each.
        /// </summary>
        public List<NotaFiscalDeSaidaBO> Lista(IEnumerable<int> idsNotasFiscaisDeSaida)
        {
            var ids = idsNotasFiscaisDeSaida.ToList();
            // An empty argument returns an empty list without querying.
            if (!ids.Any()) return new List<NotaFiscalDeSaidaBO>();
            return monta(Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => ids.Contains(n.Id)).ToList());
        }

        /// <summary>
        /// Same as the id overload but matches access keys. A key with no invoice is simply absent
        /// from the result, and an empty argument skips the query.
        /// </summary>
        public List<NotaFiscalDeSaidaBO> Lista(IEnumerable<string> chavesDeAcesso)
        {
            var chaves = chavesDeAcesso.ToList();
            if (!chaves.Any()) return new List<NotaFiscalDeSaidaBO>();
            return monta(Db.GetTable<NotaFiscalDeSaidaEntity>().Where(n => chaves.Contains(n.ChaveDeAcesso)).ToList());
        }

        /// <summary>
        /// Writes the invoice and makes its stored items exactly the BO's items: new items are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void Salva(NotaFiscalDeSaidaBO nf)
        {
            var table = Db.GetTable<NotaFiscalDeSaidaEntity>();
            NotaFiscalDeSaidaEntity entity;
            // Id 0 marks a new invoice: its entity is filled and queued for insert. A known Id
            // must exist, or the save stops with an exception before any item is touched.
            if (nf.Id == 0)
            {
                entity = new NotaFiscalDeSaidaEntity();
                adapta(nf, entity);
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(n => n.Id == nf.Id);
                if (entity == null) throw new Exception("Nota fiscal não encontrada!");
                adapta(nf, entity);
            }
            // Every later PropertyChanged of the invoice entity is handed to nf.EntityChanged.
            entity.PropertyChanged += nf.EntityChanged;

            var itens = Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>();
            // A new invoice has no stored items to match, so the query is skipped. Otherwise the
            // stored items are keyed by Id, so each BO item can claim its own row.
            var gravados = nf.Id == 0 ? new Dictionary<int, ItemDeNotaFiscalDeSaidaEntity>() : itens.Where(i => i.IdNota == nf.Id).ToDictionary(i => i.Id);
            foreach (var item in nf.Itens)
            {
                // For a new invoice this is still 0; the handler added below replaces it once nf
                // reports its Id.
                item.IdNota = nf.Id;
                ItemDeNotaFiscalDeSaidaEntity itemEntity;
                // Id 0 means a new row. A known Id must be among this invoice's stored items. It
                // is removed from gravados once claimed, so a second BO item with the same Id also
                // throws.
                if (item.Id == 0)
                {
                    itemEntity = new ItemDeNotaFiscalDeSaidaEntity();
                    itens.InsertOnSubmit(itemEntity);
                }
                else
                {
                    if (!gravados.TryGetValue(item.Id, out itemEntity)) throw new Exception(string.Format("Item {0} da nota fiscal não encontrado!", item.Id));
                    gravados.Remove(item.Id);
                }
                // Also copies IdNota, so the row starts with the value set just above.
                adapta(item, itemEntity);

                // A new invoice's Id goes from the invoice to the item rows still waiting to be
                // inserted.
                var linha = itemEntity;
                // The handler acts only on a change named Id, and writes nf's Id at that moment
                // onto this row.
                nf.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(nf.Id)) linha.IdNota = nf.Id; };
                // Each item row reports its own later changes to its BO item.
                itemEntity.PropertyChanged += item.EntityChanged;
            }
            // Stored rows that no BO item claimed are queued for deletion. Example: stored items
            // 5, 6 and 7, and BO items 5, 7 and one with Id 0. Items 5 and 7 are updated, one row
            // is inserted and 6 is deleted.
            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);
        }

        /// <summary>
        /// Queues the insert of a new event of the invoice, or the update of a known one.
        /// </summary>
        public void SalvaEvento(NotaFiscalDeSaidaBO.Evento eventoBO)
        {
            var table = Db.GetTable<EventoNotaFiscalDeSaidaEntity>();
            EventoNotaFiscalDeSaidaEntity entity;
            // Id 0 queues a new row. Otherwise the event must exist, or an exception is thrown
            // before any field is set. The same field copy serves both cases, and nothing is
            // written until the caller submits.
            if (eventoBO.Id == 0)
            {
                entity = new EventoNotaFiscalDeSaidaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == eventoBO.Id);
                if (entity == null) throw new Exception("Evento da nota fiscal não encontrado!");
            }
            entity.IdNota = eventoBO.IdNota;
            entity.TipoDeEvento = eventoBO.TipoDeEvento;
            entity.NumeroProtocolo = eventoBO.NumeroProtocolo;
            // The BO's DataEHora is stored in the DataDoEvento column.
            entity.DataDoEvento = eventoBO.DataEHora;
            // Later changes of the event row go to the event BO.
            entity.PropertyChanged += eventoBO.EntityChanged;
        }

        /// <summary>
        /// Builds one BO per entity, in the entities' own order.
        /// </summary>
        private List<NotaFiscalDeSaidaBO> monta(List<NotaFiscalDeSaidaEntity> entities)
        {
            var ids = entities.Select(n => n.Id).ToList();
            // The items of every invoice come from a single query ordered by Id. The query runs
            // with ToList before ToLookup, so grouping happens in memory and each invoice keeps
            // its items in Id order. With no entities the query is skipped and an empty lookup
            // stands in.
            var itens = ids.Any()
                ? Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>().Where(i => ids.Contains(i.IdNota)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdNota)
                : Enumerable.Empty<ItemDeNotaFiscalDeSaidaEntity>().ToLookup(i => i.IdNota);
            var notas = new List<NotaFiscalDeSaidaBO>();
            foreach (var entity in entities)
            {
                var nota = new NotaFiscalDeSaidaBO();
                nota.Id = entity.Id;
                nota.TimeStamp = entity.TimeStamp;
                nota.DataDeCarregamento = entity.DataDeCarregamento;
                nota.DataDeEmissao = entity.DataDeEmissao;
                nota.DataDeSaida = entity.DataDeSaida;
                nota.NumeroNotaFiscal = entity.NumeroNotaFiscal;
                nota.SerieNotaFiscal = entity.SerieNotaFiscal;
                nota.IdEmpresa = entity.IdEmpresa;
                nota.IdCliente = entity.IdCliente;
                nota.ValorTotalDosProdutos = entity.ValorTotalDosProdutos;
                nota.ValorAcrescimosEDescontos = entity.ValorAcrescimosEDescontos;
                nota.ValorLiquido = entity.ValorLiquido;
                nota.ChaveDeAcesso = entity.ChaveDeAcesso;
                nota.IdNaturezaDeOperacao = entity.IdNaturezaDeOperacao;
                nota.Observacoes = entity.Observacoes;
                nota.IdAnoAgricola = entity.IdAnoAgricola;
                nota.IdInscricaoEstadual = entity.IdInscricaoEstadual;
                nota.IdPesagem = entity.IdPesagem;
                nota.IdTipo = entity.IdTipo;
                nota.DispensaConfirmacao = entity.DispensaConfirmacao;
                nota.ArquivoXml = entity.ArquivoXml;
                nota.NumeroReciboSefaz = entity.NumeroReciboSefaz;
                nota.CodigoSituacaoSefaz = entity.CodigoSituacaoSefaz;
                nota.MotivoRejeicaoSefaz = entity.MotivoRejeicaoSefaz;
                nota.TipoDeNotaFiscal = entity.TipoDeNotaFiscal;
                nota.Finalidade = entity.Finalidade;
                nota.IsConsumidorFinal = entity.IsConsumidorFinal;
                nota.InformacoesAdicionaisFisco = entity.InformacoesAdicionaisFisco;
                nota.InformacoesComplementares = entity.InformacoesComplementares;
                nota.IdTransportadora = entity.IdTransportadora;
                nota.PlacaDoVeiculo = entity.PlacaDoVeiculo;
                nota.IdUnidadeDaFederacaoDoVeiculo = entity.IdUnidadeDaFederacaoDoVeiculo;
                nota.PlacaDoReboque = entity.PlacaDoReboque;
                nota.IdUnidadeDaFederacaoDoReboque = entity.IdUnidadeDaFederacaoDoReboque;
                nota.ModalidadeFrete = entity.ModalidadeFrete;
                nota.SituacaoNFe = entity.SituacaoNFe;
                nota.IdPedido = entity.IdPedido;
                nota.IdLocalDeEntrega = entity.IdLocalDeEntrega;
                // A lookup returns an empty sequence for a key it lacks, so an invoice without
                // items gets an empty item list rather than an error.
                nota.AdicionaItens(itens[entity.Id].Select(monta).ToList());
                notas.Add(nota);
            }
            return notas;
        }

        /// <summary>
        /// Rebuilds the two accounting codings from their flat columns. A coding exists only when
        /// its account id is set, so a cost center or business unit stored without an account is
        /// not carried into the BO.
        /// </summary>
        private static NotaFiscalDeSaidaBO.Item monta(ItemDeNotaFiscalDeSaidaEntity e)
        {
            return new NotaFiscalDeSaidaBO.Item
            {
                Id = e.Id,
                TimeStamp = e.TimeStamp,
                IdNota = e.IdNota,
                IdItem = e.IdItem,
                IdLote = e.IdLote,
                IdUnidadeDeMedida = e.IdUnidadeDeMedida,
                IdLocalDeArmazenagem = e.IdLocalDeArmazenagem,
                IdContratoDeVendaDeGraos = e.IdContratoDeVendaDeGraos,
                Quantidade = e.Quantidade,
                ValorUnitario = e.ValorUnitario,
                ValorTotal = e.ValorTotal,
                ValorDesconto = e.ValorDesconto,
                ValorIcms = e.ValorIcms,
                ValorIcmsSt = e.ValorIcmsSt,
                ValorIcmsDesonerado = e.ValorIcmsDesonerado,
                ValorIpi = e.ValorIpi,
                ValorPis = e.ValorPis,
                ValorPisSt = e.ValorPisSt,
                ValorCofins = e.ValorCofins,
                ValorCofinsSt = e.ValorCofinsSt,
                ValorFrete = e.ValorFrete,
                ValorSeguro = e.ValorSeguro,
                ValorOutrasDespesas = e.ValorOutrasDespesas,
                ValorAcrescimosEDescontos = e.ValorAcrescimosEDescontos,
                ValorLiquido = e.ValorLiquido,
                IdContratoDeServicos = e.IdContratoDeServicos,
                IdRomaneio = e.IdRomaneio,
                CfopSaida = e.CfopSaida,
                Especificacoes = e.Especificacoes,
                InformacoesAdicionais = e.InformacoesAdicionais,
                CstIcms = e.CstIcms,
                CstPis = e.CstPis,
                CstCofins = e.CstCofins,
                Csosn = e.Csosn,
                ModalidadeBcIcms = e.ModalidadeBcIcms,
                ModalidadeBcIcmsSt = e.ModalidadeBcIcmsSt,
                ValorBcIcms = e.ValorBcIcms,
                ValorBcIcmsSt = e.ValorBcIcmsSt,
                ValorBcIcmsDesonerado = e.ValorBcIcmsDesonerado,
                ValorBcPis = e.ValorBcPis,
                ValorBcPisSt = e.ValorBcPisSt,
                ValorBcCofins = e.ValorBcCofins,
                ValorBcCofinsSt = e.ValorBcCofinsSt,
                AliquotaIcms = e.AliquotaIcms,
                AliquotaIcmsSt = e.AliquotaIcmsSt,
                AliquotaIcmsDesonerado = e.AliquotaIcmsDesonerado,
                AliquotaPis = e.AliquotaPis,
                AliquotaPisSt = e.AliquotaPisSt,
                AliquotaCofins = e.AliquotaCofins,
                AliquotaCofinsSt = e.AliquotaCofinsSt,
                MotivoDesoneracaoIcms = e.MotivoDesoneracaoIcms,
                PercDiferimentoIcms = e.PercDiferimentoIcms,
                CodigoBeneficioFiscalUF = e.CodigoBeneficioFiscalUF,
                IdImovelRural = e.IdImovelRural,
                IsIsentoDeRetencoes = e.IsIsentoDeRetencoes,
                PercReducaoBcIcms = e.PercReducaoBcIcms,
                CEnqIpi = e.CEnqIpi,
                CstIpi = e.CstIpi,
                AliquotaIpi = e.AliquotaIpi,
                CodificacaoDoCredito = e.IdContaContabilDoCredito == null ? null : new CodificacaoContabilBO { IdContaContabil = e.IdContaContabilDoCredito.Value, IdCentroDeCusto = e.IdCentroDeCustoDoCredito, IdUnidadeDeNegocio = e.IdUnidadeDeNegocioDoCredito },
                CodificacaoDoDebito = e.IdContaContabilDoDebito == null ? null : new CodificacaoContabilBO { IdContaContabil = e.IdContaContabilDoDebito.Value, IdCentroDeCusto = e.IdCentroDeCustoDoDebito, IdUnidadeDeNegocio = e.IdUnidadeDeNegocioDoDebito }
            };
        }

        /// <summary>
        /// Copies every header field onto the entity except Id and TimeStamp, which stay as the
        /// entity has them. Salva uses it both for new and for loaded entities.
        /// </summary>
        private static void adapta(NotaFiscalDeSaidaBO bo, NotaFiscalDeSaidaEntity entity)
        {
            entity.DataDeCarregamento = bo.DataDeCarregamento;
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.DataDeSaida = bo.DataDeSaida;
            entity.NumeroNotaFiscal = bo.NumeroNotaFiscal;
            entity.SerieNotaFiscal = bo.SerieNotaFiscal;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdCliente = bo.IdCliente;
            entity.ValorTotalDosProdutos = bo.ValorTotalDosProdutos;
            entity.ValorAcrescimosEDescontos = bo.ValorAcrescimosEDescontos;
            entity.ValorLiquido = bo.ValorLiquido;
            entity.ChaveDeAcesso = bo.ChaveDeAcesso;
            entity.IdNaturezaDeOperacao = bo.IdNaturezaDeOperacao;
            entity.Observacoes = bo.Observacoes;
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.IdInscricaoEstadual = bo.IdInscricaoEstadual;
            entity.IdPesagem = bo.IdPesagem;
            entity.IdTipo = bo.IdTipo;
            entity.DispensaConfirmacao = bo.DispensaConfirmacao;
            entity.ArquivoXml = bo.ArquivoXml;
            entity.NumeroReciboSefaz = bo.NumeroReciboSefaz;
            entity.CodigoSituacaoSefaz = bo.CodigoSituacaoSefaz;
            entity.MotivoRejeicaoSefaz = bo.MotivoRejeicaoSefaz;
            entity.TipoDeNotaFiscal = bo.TipoDeNotaFiscal;
            entity.Finalidade = bo.Finalidade;
            entity.IsConsumidorFinal = bo.IsConsumidorFinal;
            entity.InformacoesAdicionaisFisco = bo.InformacoesAdicionaisFisco;
            entity.InformacoesComplementares = bo.InformacoesComplementares;
            entity.IdTransportadora = bo.IdTransportadora;
            entity.PlacaDoVeiculo = bo.PlacaDoVeiculo;
            entity.IdUnidadeDaFederacaoDoVeiculo = bo.IdUnidadeDaFederacaoDoVeiculo;
            entity.PlacaDoReboque = bo.PlacaDoReboque;
            entity.IdUnidadeDaFederacaoDoReboque = bo.IdUnidadeDaFederacaoDoReboque;
            entity.ModalidadeFrete = bo.ModalidadeFrete;
            entity.SituacaoNFe = bo.SituacaoNFe;
            entity.IdPedido = bo.IdPedido;
            entity.IdLocalDeEntrega = bo.IdLocalDeEntrega;
        }

        /// <summary>
        /// Copies every item field, IdNota included. A null coding clears its account, cost center
        /// and business unit columns together, which matches how monta rebuilds a coding only from
        /// a set account.
        /// </summary>
        private static void adapta(NotaFiscalDeSaidaBO.Item bo, ItemDeNotaFiscalDeSaidaEntity entity)
        {
            entity.IdNota = bo.IdNota;
            entity.IdItem = bo.IdItem;
            entity.IdLote = bo.IdLote;
            entity.IdUnidadeDeMedida = bo.IdUnidadeDeMedida;
            entity.IdLocalDeArmazenagem = bo.IdLocalDeArmazenagem;
            entity.IdContratoDeVendaDeGraos = bo.IdContratoDeVendaDeGraos;
            entity.Quantidade = bo.Quantidade;
            entity.ValorUnitario = bo.ValorUnitario;
            entity.ValorTotal = bo.ValorTotal;
            entity.ValorDesconto = bo.ValorDesconto;
            entity.ValorIcms = bo.ValorIcms;
            entity.ValorIcmsSt = bo.ValorIcmsSt;
            entity.ValorIcmsDesonerado = bo.ValorIcmsDesonerado;
            entity.ValorIpi = bo.ValorIpi;
            entity.ValorPis = bo.ValorPis;
            entity.ValorPisSt = bo.ValorPisSt;
            entity.ValorCofins = bo.ValorCofins;
            entity.ValorCofinsSt = bo.ValorCofinsSt;
            entity.ValorFrete = bo.ValorFrete;
            entity.ValorSeguro = bo.ValorSeguro;
            entity.ValorOutrasDespesas = bo.ValorOutrasDespesas;
            entity.ValorAcrescimosEDescontos = bo.ValorAcrescimosEDescontos;
            entity.ValorLiquido = bo.ValorLiquido;
            entity.IdContratoDeServicos = bo.IdContratoDeServicos;
            entity.IdRomaneio = bo.IdRomaneio;
            entity.CfopSaida = bo.CfopSaida;
            entity.Especificacoes = bo.Especificacoes;
            entity.InformacoesAdicionais = bo.InformacoesAdicionais;
            entity.CstIcms = bo.CstIcms;
            entity.CstPis = bo.CstPis;
            entity.CstCofins = bo.CstCofins;
            entity.Csosn = bo.Csosn;
            entity.ModalidadeBcIcms = bo.ModalidadeBcIcms;
            entity.ModalidadeBcIcmsSt = bo.ModalidadeBcIcmsSt;
            entity.ValorBcIcms = bo.ValorBcIcms;
            entity.ValorBcIcmsSt = bo.ValorBcIcmsSt;
            entity.ValorBcIcmsDesonerado = bo.ValorBcIcmsDesonerado;
            entity.ValorBcPis = bo.ValorBcPis;
            entity.ValorBcPisSt = bo.ValorBcPisSt;
            entity.ValorBcCofins = bo.ValorBcCofins;
            entity.ValorBcCofinsSt = bo.ValorBcCofinsSt;
            entity.AliquotaIcms = bo.AliquotaIcms;
            entity.AliquotaIcmsSt = bo.AliquotaIcmsSt;
            entity.AliquotaIcmsDesonerado = bo.AliquotaIcmsDesonerado;
            entity.AliquotaPis = bo.AliquotaPis;
            entity.AliquotaPisSt = bo.AliquotaPisSt;
            entity.AliquotaCofins = bo.AliquotaCofins;
            entity.AliquotaCofinsSt = bo.AliquotaCofinsSt;
            entity.MotivoDesoneracaoIcms = bo.MotivoDesoneracaoIcms;
            entity.PercDiferimentoIcms = bo.PercDiferimentoIcms;
            entity.CodigoBeneficioFiscalUF = bo.CodigoBeneficioFiscalUF;
            entity.IdImovelRural = bo.IdImovelRural;
            entity.IsIsentoDeRetencoes = bo.IsIsentoDeRetencoes;
            entity.PercReducaoBcIcms = bo.PercReducaoBcIcms;
            entity.CEnqIpi = bo.CEnqIpi;
            entity.CstIpi = bo.CstIpi;
            entity.AliquotaIpi = bo.AliquotaIpi;
            entity.IdContaContabilDoCredito = bo.CodificacaoDoCredito?.IdContaContabil;
            entity.IdCentroDeCustoDoCredito = bo.CodificacaoDoCredito?.IdCentroDeCusto;
            entity.IdUnidadeDeNegocioDoCredito = bo.CodificacaoDoCredito?.IdUnidadeDeNegocio;
            entity.IdContaContabilDoDebito = bo.CodificacaoDoDebito?.IdContaContabil;
            entity.IdCentroDeCustoDoDebito = bo.CodificacaoDoDebito?.IdCentroDeCusto;
            entity.IdUnidadeDeNegocioDoDebito = bo.CodificacaoDoDebito?.IdUnidadeDeNegocio;
        }
    }
}
