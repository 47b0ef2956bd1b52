/*
 * Loads and saves purchase invoices together with their item rows and their referenced-invoice
 * rows through the shared Db context. Every loader ends in monta, which reads the items and
 * referenced invoices of all the given invoices in two batched queries and builds one BO per
 * entity. CarregaUnidadesDeMedidaDaOrdemDeCompra can then fill in each linked item's
 * purchase-order unit. SalvaNota and ExcluiNota only queue changes and never submit. Items and
 * referenced invoices follow one reconcile pattern: Id 0 inserts, a known Id updates, and stored
 * rows left unmatched are deleted.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Supplier invoices with their items and referenced invoices. Saving queues the writes for the caller's
    /// SubmitChanges: a new invoice's Id reaches its items through the change events.
    /// </summary>
    public class NotaFiscalDeCompraRepository : RepositoryBase, INotaFiscalDeCompraRepository
    {
        /// <summary>
        /// Gives each item linked to a purchase order item the unit of measure of that order item.
        /// </summary>
        public void CarregaUnidadesDeMedidaDaOrdemDeCompra(NotaFiscalDeCompraBO nota)
        {
            // Only items linked to an order item take part, and Distinct keeps one id per order
            // item so the list sent to the database has no repeats.
            var ids = nota.Itens.Where(i => i.IdItemDeOrdemDeCompra.HasValue).Select(i => i.IdItemDeOrdemDeCompra.Value).Distinct().ToList();
            // Returning here skips the database query when no item is linked.
            if (!ids.Any()) return;
            // A single query fetches the unit for every linked order item, keyed by the order
            // item's Id.
            var unidades = Db.GetTable<ItemDeOrdemDeCompraEntity>().Where(i => ids.Contains(i.Id))
                .Select(i => new { i.Id, i.IdUnidadeDeMedida }).ToDictionary(i => i.Id, i => i.IdUnidadeDeMedida);
            foreach (var item in nota.Itens.Where(i => i.IdItemDeOrdemDeCompra.HasValue))
            {
                int idUnidade;
                // If an order item is no longer found, the invoice item's
                // IdUnidadeDeMedidaDaOrdemDeCompra keeps whatever value it already had.
                if (unidades.TryGetValue(item.IdItemDeOrdemDeCompra.Value, out idUnidade)) item.IdUnidadeDeMedidaDaOrdemDeCompra = idUnidade;
            }
        }

        /// <summary>
        /// The invoice with its items, working with the given repository; null when there is none.
        /// </summary>
        public NotaFiscalDeCompraBO ConsultaNota(int idNota, IRepositorio repositorio)
        {
            // The entity is read first, so an unknown id returns null without running monta's
            // child queries.
            var entity = Db.GetTable<NotaFiscalDeCompraEntity>().FirstOrDefault(n => n.Id == idNota);
            if (entity == null) return null;
            // monta returns one BO per entity in the same order, so First is the invoice just
            // read.
            return monta(new List<NotaFiscalDeCompraEntity> { entity }, repositorio).First();
        }

        /// <summary>
        /// Deletes the invoice with its items and referenced invoices, and unlinks the receipts it covered.
        /// </summary>
        public void ExcluiNota(int idNota)
        {
            // There is no check that the invoice exists: with an unknown id, every Where below
            // matches nothing and no exception is thrown.
            var itens = Db.GetTable<ItemDeNotaFiscalDeCompraEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdNota == idNota).ToList());
            var referenciadas = Db.GetTable<NotaReferenciadaEntity>();
            referenciadas.DeleteAllOnSubmit(referenciadas.Where(r => r.IdNota == idNota).ToList());
            // Invoices whose IdNotaMae points at this one are kept but detached, by clearing
            // IdNotaMae on their tracked entities.
            foreach (var cupom in Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.IdNotaMae == idNota).ToList())
                cupom.IdNotaMae = null;
            var notas = Db.GetTable<NotaFiscalDeCompraEntity>();
            // The invoice row is queued after its items and referenced rows, all in the same
            // pending change set.
            notas.DeleteAllOnSubmit(notas.Where(n => n.Id == idNota).ToList());
        }

        /// <summary>
        /// The receipts (invoices) covered by the invoice with this id.
        /// </summary>
        public List<NotaFiscalDeCompraBO> ListaCuponsFiscaisAcobertados(int id)
        {
            // No repository is passed, so Repositorio is left unset on these BOs.
            return monta(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.IdNotaMae == id).ToList(), null);
        }

        public List<NotaFiscalDeCompraBO> ListaNotas(IEnumerable<int> ids)
        {
            // The ids are materialised once for the Contains below. Results come in the order the
            // database returns them, with one BO per stored invoice however often its id is
            // repeated.
            var lista = ids.ToList();
            return monta(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => lista.Contains(n.Id)).ToList(), null);
        }

        /// <summary>
        /// Writes the invoice and makes its stored items exactly the BO's items: new items are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaNota(NotaFiscalDeCompraBO nota)
        {
            var table = Db.GetTable<NotaFiscalDeCompraEntity>();
            NotaFiscalDeCompraEntity entity;
            // Id 0 means a new invoice. The row is only queued here, so nota.Id stays 0 until the
            // caller submits.
            if (nota.Id == 0)
            {
                entity = new NotaFiscalDeCompraEntity();
                adapta(nota, entity);
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(n => n.Id == nota.Id);
                if (entity == null) throw new Exception("Nota fiscal não encontrada!");
                adapta(nota, entity);
            }
            // The handler is attached after adapta in both branches, so copying the BO onto the
            // entity doesn't echo back into the BO.
            entity.PropertyChanged += nota.EntityChanged;

            var itens = Db.GetTable<ItemDeNotaFiscalDeCompraEntity>();
            // A new invoice has no stored items, so the query is skipped; for an existing one, the
            // stored items are keyed by Id for the matching below.
            var gravados = nota.Id == 0 ? new Dictionary<int, ItemDeNotaFiscalDeCompraEntity>() : itens.Where(i => i.IdNota == nota.Id).ToDictionary(i => i.Id);
            foreach (var item in nota.Itens)
            {
                // For a new invoice this is 0; the handler added below replaces it once the
                // invoice gets its key.
                item.IdNota = nota.Id;
                ItemDeNotaFiscalDeCompraEntity itemEntity;
                if (item.Id == 0)
                {
                    itemEntity = new ItemDeNotaFiscalDeCompraEntity();
                    itens.InsertOnSubmit(itemEntity);
                }
                else
                {
                    // A non-zero item Id must belong to this invoice's stored items, or the save
                    // fails; on a new invoice, any non-zero item Id fails here.
                    if (!gravados.TryGetValue(item.Id, out itemEntity)) throw new Exception(string.Format("Item {0} da nota fiscal não encontrado!", item.Id));
                    // Removing the matched row means whatever remains in gravados after the loop
                    // is no longer in the BO. A BO that lists the same item Id twice throws on the
                    // second occurrence.
                    gravados.Remove(item.Id);
                }
                adapta(item, itemEntity);

                // A new invoice's Id goes from the invoice to the item rows still waiting to be
                // inserted.
                var linha = itemEntity;
                // Each row gets its own handler on the BO that captures linha, and only a
                // PropertyChanged named Id rewrites that row's IdNota; for an existing invoice the
                // Id never changes, so the handler never acts.
                nota.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(nota.Id)) linha.IdNota = nota.Id; };
                // Later changes to the item row are passed on to the item BO's EntityChanged.
                itemEntity.PropertyChanged += item.EntityChanged;
            }
            // Stored items that were not matched are deleted. For example, stored items 7, 8 and 9
            // against BO items 7, 9 and one with Id 0 updates 7 and 9, inserts one row and deletes
            // 8.
            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);

            // The referenced invoices likewise become exactly the BO's.
            var referenciadas = Db.GetTable<NotaReferenciadaEntity>();
            // Reconciled the same way as the items: the query is skipped for a new invoice, and
            // otherwise the stored referenced rows are keyed by Id.
            var referenciadasGravadas = nota.Id == 0 ? new Dictionary<int, NotaReferenciadaEntity>() : referenciadas.Where(r => r.IdNota == nota.Id).ToDictionary(r => r.Id);
            foreach (var referenciada in nota.NotasReferenciadas)
            {
                NotaReferenciadaEntity registro;
                if (referenciada.Id == 0)
                {
                    registro = new NotaReferenciadaEntity();
                    referenciadas.InsertOnSubmit(registro);
                }
                else
                {
                    // As with the items, an unknown non-zero Id throws, and a matched row is
                    // removed from the dictionary so the leftovers can be deleted.
                    if (!referenciadasGravadas.TryGetValue(referenciada.Id, out registro)) throw new Exception(string.Format("Nota referenciada {0} da nota fiscal não encontrada!", referenciada.Id));
                    referenciadasGravadas.Remove(referenciada.Id);
                }
                // The fields are copied inline here rather than through an adapta overload; IdNota
                // is 0 for a new invoice until the handler below sets it.
                registro.IdNota = nota.Id;
                registro.IdNotaDeSaidaReferenciada = referenciada.IdNotaDeSaidaReferenciada;
                registro.IdNotaDeFornecedorReferenciada = referenciada.IdNotaDeFornecedorReferenciada;
                Copia(referenciada.TimeStamp, registro.TimeStamp);

                var linha = registro;
                // Uses the same per-row Id handler as the items, so a queued referenced row also
                // receives the new invoice's key.
                nota.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(nota.Id)) linha.IdNota = nota.Id; };
                registro.PropertyChanged += referenciada.EntityChanged;
            }
            // Referenced rows that the BO no longer lists are deleted.
            if (referenciadasGravadas.Any()) referenciadas.DeleteAllOnSubmit(referenciadasGravadas.Values);
        }

        /// <summary>
        /// Turns invoice entities into BOs and loads the children for all of them at once, so a
        /// list of n invoices costs two extra queries rather than 2n.
        /// </summary>
        private List<NotaFiscalDeCompraBO> monta(List<NotaFiscalDeCompraEntity> entities, IRepositorio repositorio)
        {
            var ids = entities.Select(n => n.Id).ToList();
            // With no ids, the queries are skipped and an empty lookup is used instead. ToList
            // before ToLookup groups the rows in memory, in Id order.
            var itens = ids.Any()
                ? Db.GetTable<ItemDeNotaFiscalDeCompraEntity>().Where(i => ids.Contains(i.IdNota)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdNota)
                : Enumerable.Empty<ItemDeNotaFiscalDeCompraEntity>().ToLookup(i => i.IdNota);
            var referenciadas = ids.Any()
                ? Db.GetTable<NotaReferenciadaEntity>().Where(r => ids.Contains(r.IdNota)).OrderBy(r => r.Id).ToList().ToLookup(r => r.IdNota)
                : Enumerable.Empty<NotaReferenciadaEntity>().ToLookup(r => r.IdNota);
            var notas = new List<NotaFiscalDeCompraBO>();
            foreach (var entity in entities)
            {
                var nota = new NotaFiscalDeCompraBO();
                nota.Id = entity.Id;
                nota.TimeStamp = entity.TimeStamp;
                nota.IdEmpresa = entity.IdEmpresa;
                nota.IdInscricaoEstadual = entity.IdInscricaoEstadual;
                nota.IdFornecedor = entity.IdFornecedor;
                nota.IdNotaDeDebito = entity.IdNotaDeDebito;
                nota.IdUnidadeDeNegocio = entity.IdUnidadeDeNegocio;
                nota.IdPesagem = entity.IdPesagem;
                nota.IdAnoAgricola = entity.IdAnoAgricola;
                nota.IdTipoDeEntrada = entity.IdTipoDeEntrada;
                nota.DataDeEntrada = entity.DataDeEntrada;
                nota.DataDeEmissao = entity.DataDeEmissao;
                nota.DataDeVencimento = entity.DataDeVencimento;
                nota.NumeroNotaFiscal = entity.NumeroNotaFiscal;
                nota.SerieNotaFiscal = entity.SerieNotaFiscal;
                nota.ValorLiquido = entity.ValorLiquido;
                nota.Observacao = entity.Observacao;
                nota.InformacoesComplementares = entity.InformacoesComplementares;
                nota.ValorTotalDosProdutos = entity.ValorTotalDosProdutos;
                nota.ChaveDeAcesso = entity.ChaveDeAcesso;
                nota.NaturezaDaOperacao = entity.NaturezaDaOperacao;
                nota.SiglaDoEstadoDeOrigem = entity.SiglaDoEstadoDeOrigem;
                nota.SiglaDoEstadoDeDestino = entity.SiglaDoEstadoDeDestino;
                nota.TipoDeOperacao = entity.TipoDeOperacao;
                nota.ValorImpostosARecuperar = entity.ValorImpostosARecuperar;
                nota.ValorDoDesconto = entity.ValorDoDesconto;
                nota.Tag1 = entity.Tag1;
                nota.ValorTotalDasRetencoesPersistidas = entity.ValorTotalDasRetencoesPersistidas;
                nota.IdArquivoPdf = entity.IdArquivoPdf;
                nota.IdArquivoXml = entity.IdArquivoXml;
                nota.IdArquivoRSE = entity.IdArquivoRSE;
                nota.CodigoDocumentoFiscalIcms = entity.CodigoDocumentoFiscalIcms;
                nota.ModalidadeFrete = entity.ModalidadeFrete;
                nota.IdRemetente = entity.IdRemetente;
                nota.DataDoPrimeiroVencimento = entity.DataDoPrimeiroVencimento;
                nota.IdNotaMae = entity.IdNotaMae;
                nota.SituacaoDeCompraSemOrdem = entity.SituacaoDeCompraSemOrdem;
                // Repositorio is set only when a repository is passed, as ConsultaNota does; the
                // list methods pass null.
                if (repositorio != null) nota.Repositorio = repositorio;
                // An invoice without items gets an empty group from the lookup; the method group
                // resolves to the static monta overload that takes an item entity.
                nota.AdicionaItens(itens[entity.Id].Select(monta).ToList());
                // Referenced rows are converted inline into NotaReferenciada BOs, keeping their Id
                // and TimeStamp so a later SalvaNota can match them.
                nota.AdicionaNotasReferenciadas(referenciadas[entity.Id].Select(r => new NotaFiscalDeCompraBO.NotaReferenciada { Id = r.Id, TimeStamp = r.TimeStamp, IdNota = r.IdNota, IdNotaDeSaidaReferenciada = r.IdNotaDeSaidaReferenciada, IdNotaDeFornecedorReferenciada = r.IdNotaDeFornecedorReferenciada }).ToList());
                notas.Add(nota);
            }
            return notas;
        }

        /// <summary>
        /// Copies the item row's columns one by one. IdUnidadeDeMedidaDaOrdemDeCompra isn't among
        /// them; it is filled in by CarregaUnidadesDeMedidaDaOrdemDeCompra.
        /// </summary>
        private static NotaFiscalDeCompraBO.Item monta(ItemDeNotaFiscalDeCompraEntity e)
        {
            return new NotaFiscalDeCompraBO.Item
            {
                Id = e.Id,
                TimeStamp = e.TimeStamp,
                IdNota = e.IdNota,
                IdItem = e.IdItem,
                IdLote = e.IdLote,
                IdUnidade = e.IdUnidade,
                Quantidade = e.Quantidade,
                QuantidadeDescontos = e.QuantidadeDescontos,
                QuantidadeLiquida = e.QuantidadeLiquida,
                Valor = e.Valor,
                ValorUnitario = e.ValorUnitario,
                IdItemDeOrdemDeCompra = e.IdItemDeOrdemDeCompra,
                IdLocalDeArmazenagemDeOrigem = e.IdLocalDeArmazenagemDeOrigem,
                IdLocalDeArmazenagem = e.IdLocalDeArmazenagem,
                IdClassificaoDeProduto = e.IdClassificaoDeProduto,
                Especificacoes = e.Especificacoes,
                ValorDesconto = e.ValorDesconto,
                ValorLiquido = e.ValorLiquido,
                Destino = e.Destino,
                ValorFinalLiquido = e.ValorFinalLiquido,
                ValorRateioFrete = e.ValorRateioFrete,
                IdItemDeImobilizado = e.IdItemDeImobilizado,
                LeituraHorimetro = e.LeituraHorimetro,
                Especialidade = e.Especialidade,
                ValorIcms = e.ValorIcms,
                ValorIcmsSt = e.ValorIcmsSt,
                ValorIpi = e.ValorIpi,
                ValorFrete = e.ValorFrete,
                ValorSeguro = e.ValorSeguro,
                ValorOutrasDespesas = e.ValorOutrasDespesas,
                ValorAcrescimosEDescontos = e.ValorAcrescimosEDescontos,
                CfopSaida = e.CfopSaida,
                CfopEntrada = e.CfopEntrada,
                GeraCreditoIcms = e.GeraCreditoIcms,
                GeraCreditoIcmsSt = e.GeraCreditoIcmsSt,
                GeraCreditoIpi = e.GeraCreditoIpi,
                ValorLiquidoEmMoedaEstrangeira = e.ValorLiquidoEmMoedaEstrangeira,
                IdCliente = e.IdCliente,
                ValorNaoReembolsavel = e.ValorNaoReembolsavel,
                ValorPis = e.ValorPis,
                ValorPisSt = e.ValorPisSt,
                ValorCofins = e.ValorCofins,
                ValorCofinsSt = e.ValorCofinsSt,
                CstIcmsOrigem = e.CstIcmsOrigem,
                CstIcmsDestino = e.CstIcmsDestino,
                CstPis = e.CstPis,
                CstCofins = e.CstCofins,
                ValorBcIcms = e.ValorBcIcms,
                ValorBcIcmsSt = e.ValorBcIcmsSt,
                ValorBcPis = e.ValorBcPis,
                ValorBcPisSt = e.ValorBcPisSt,
                ValorBcCofins = e.ValorBcCofins,
                ValorBcCofinsSt = e.ValorBcCofinsSt,
                AliquotaIcms = e.AliquotaIcms,
                AliquotaIcmsSt = e.AliquotaIcmsSt,
                AliquotaPis = e.AliquotaPis,
                AliquotaPisSt = e.AliquotaPisSt,
                AliquotaCofins = e.AliquotaCofins,
                AliquotaCofinsSt = e.AliquotaCofinsSt,
                CodigoDoProduto = e.CodigoDoProduto
            };
        }

        /// <summary>
        /// Copies the BO's fields onto the invoice row; Id is not written, so an updated row keeps
        /// its key.
        /// </summary>
        private static void adapta(NotaFiscalDeCompraBO bo, NotaFiscalDeCompraEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdInscricaoEstadual = bo.IdInscricaoEstadual;
            entity.IdFornecedor = bo.IdFornecedor;
            entity.IdNotaDeDebito = bo.IdNotaDeDebito;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.IdPesagem = bo.IdPesagem;
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.IdTipoDeEntrada = bo.IdTipoDeEntrada;
            entity.DataDeEntrada = bo.DataDeEntrada;
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.DataDeVencimento = bo.DataDeVencimento;
            entity.NumeroNotaFiscal = bo.NumeroNotaFiscal;
            entity.SerieNotaFiscal = bo.SerieNotaFiscal;
            entity.ValorLiquido = bo.ValorLiquido;
            entity.Observacao = bo.Observacao;
            entity.InformacoesComplementares = bo.InformacoesComplementares;
            entity.ValorTotalDosProdutos = bo.ValorTotalDosProdutos;
            entity.ChaveDeAcesso = bo.ChaveDeAcesso;
            entity.NaturezaDaOperacao = bo.NaturezaDaOperacao;
            entity.SiglaDoEstadoDeOrigem = bo.SiglaDoEstadoDeOrigem;
            entity.SiglaDoEstadoDeDestino = bo.SiglaDoEstadoDeDestino;
            entity.TipoDeOperacao = bo.TipoDeOperacao;
            entity.ValorImpostosARecuperar = bo.ValorImpostosARecuperar;
            entity.ValorDoDesconto = bo.ValorDoDesconto;
            entity.Tag1 = bo.Tag1;
            entity.ValorTotalDasRetencoesPersistidas = bo.ValorTotalDasRetencoesPersistidas;
            entity.IdArquivoPdf = bo.IdArquivoPdf;
            entity.IdArquivoXml = bo.IdArquivoXml;
            entity.IdArquivoRSE = bo.IdArquivoRSE;
            entity.CodigoDocumentoFiscalIcms = bo.CodigoDocumentoFiscalIcms;
            entity.ModalidadeFrete = bo.ModalidadeFrete;
            entity.IdRemetente = bo.IdRemetente;
            entity.DataDoPrimeiroVencimento = bo.DataDoPrimeiroVencimento;
            entity.IdNotaMae = bo.IdNotaMae;
            entity.SituacaoDeCompraSemOrdem = bo.SituacaoDeCompraSemOrdem;
        }

        /// <summary>
        /// IdNota comes from the BO item, which is why SalvaNota sets item.IdNota before calling
        /// this.
        /// </summary>
        private static void adapta(NotaFiscalDeCompraBO.Item bo, ItemDeNotaFiscalDeCompraEntity entity)
        {
            entity.IdNota = bo.IdNota;
            entity.IdItem = bo.IdItem;
            entity.IdLote = bo.IdLote;
            entity.IdUnidade = bo.IdUnidade;
            entity.Quantidade = bo.Quantidade;
            entity.QuantidadeDescontos = bo.QuantidadeDescontos;
            entity.QuantidadeLiquida = bo.QuantidadeLiquida;
            entity.Valor = bo.Valor;
            entity.ValorUnitario = bo.ValorUnitario;
            entity.IdItemDeOrdemDeCompra = bo.IdItemDeOrdemDeCompra;
            entity.IdLocalDeArmazenagemDeOrigem = bo.IdLocalDeArmazenagemDeOrigem;
            entity.IdLocalDeArmazenagem = bo.IdLocalDeArmazenagem;
            entity.IdClassificaoDeProduto = bo.IdClassificaoDeProduto;
            entity.Especificacoes = bo.Especificacoes;
            entity.ValorDesconto = bo.ValorDesconto;
            entity.ValorLiquido = bo.ValorLiquido;
            entity.Destino = bo.Destino;
            entity.ValorFinalLiquido = bo.ValorFinalLiquido;
            entity.ValorRateioFrete = bo.ValorRateioFrete;
            entity.IdItemDeImobilizado = bo.IdItemDeImobilizado;
            entity.LeituraHorimetro = bo.LeituraHorimetro;
            entity.Especialidade = bo.Especialidade;
            entity.ValorIcms = bo.ValorIcms;
            entity.ValorIcmsSt = bo.ValorIcmsSt;
            entity.ValorIpi = bo.ValorIpi;
            entity.ValorFrete = bo.ValorFrete;
            entity.ValorSeguro = bo.ValorSeguro;
            entity.ValorOutrasDespesas = bo.ValorOutrasDespesas;
            entity.ValorAcrescimosEDescontos = bo.ValorAcrescimosEDescontos;
            entity.CfopSaida = bo.CfopSaida;
            entity.CfopEntrada = bo.CfopEntrada;
            entity.GeraCreditoIcms = bo.GeraCreditoIcms;
            entity.GeraCreditoIcmsSt = bo.GeraCreditoIcmsSt;
            entity.GeraCreditoIpi = bo.GeraCreditoIpi;
            entity.ValorLiquidoEmMoedaEstrangeira = bo.ValorLiquidoEmMoedaEstrangeira;
            entity.IdCliente = bo.IdCliente;
            entity.ValorNaoReembolsavel = bo.ValorNaoReembolsavel;
            entity.ValorPis = bo.ValorPis;
            entity.ValorPisSt = bo.ValorPisSt;
            entity.ValorCofins = bo.ValorCofins;
            entity.ValorCofinsSt = bo.ValorCofinsSt;
            entity.CstIcmsOrigem = bo.CstIcmsOrigem;
            entity.CstIcmsDestino = bo.CstIcmsDestino;
            entity.CstPis = bo.CstPis;
            entity.CstCofins = bo.CstCofins;
            entity.ValorBcIcms = bo.ValorBcIcms;
            entity.ValorBcIcmsSt = bo.ValorBcIcmsSt;
            entity.ValorBcPis = bo.ValorBcPis;
            entity.ValorBcPisSt = bo.ValorBcPisSt;
            entity.ValorBcCofins = bo.ValorBcCofins;
            entity.ValorBcCofinsSt = bo.ValorBcCofinsSt;
            entity.AliquotaIcms = bo.AliquotaIcms;
            entity.AliquotaIcmsSt = bo.AliquotaIcmsSt;
            entity.AliquotaPis = bo.AliquotaPis;
            entity.AliquotaPisSt = bo.AliquotaPisSt;
            entity.AliquotaCofins = bo.AliquotaCofins;
            entity.AliquotaCofinsSt = bo.AliquotaCofinsSt;
            entity.CodigoDoProduto = bo.CodigoDoProduto;
        }
    }
}
