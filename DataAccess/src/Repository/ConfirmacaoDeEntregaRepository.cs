/*
 * Loads and saves delivery confirmations as one aggregate: the confirmation, its items, each
 * item's grading readings and contract shares, and the confirmation's volumes. Lista fills whole
 * aggregates with one query per table, no matter how many confirmations are read. SalvaConfirmacao
 * makes the stored child rows match the BO by updating known rows, inserting the rest and deleting
 * leftovers. It also wires PropertyChanged handlers so that a generated parent Id is copied into
 * child foreign keys when the parent row raises it. Everything is only queued on the Db context
 * from RepositoryBase until the caller submits.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Delivery confirmations of sales invoices with their confirmed items. Saving queues the
    /// writes for the caller's SubmitChanges; the Id of a new confirmation reaches its items when
    /// it is inserted.
    /// </summary>
    public class ConfirmacaoDeEntregaRepository : RepositoryBase, IConfirmacaoDeEntregaRepository
    {
        /// <summary>
        /// Accepts any filter over confirmation rows and runs it once. It then loads the children
        /// of all the matching confirmations in four more queries, so reading one or a hundred
        /// confirmations costs the same five queries.
        /// </summary>
        private List<ConfirmacaoDeEntregaBO> Lista(IQueryable<ConfirmacaoDeEntregaEntity> query)
        {
            // Ordering by Id fixes the result order, which ConsultaConfirmacaoDaNota relies on to
            // pick the oldest confirmation of an invoice. The totals written by SalvaConfirmacao
            // are not projected here.
            var confirmacoes = (from c in query
                                orderby c.Id
                                select new ConfirmacaoDeEntregaBO
                                {
                                    Id = c.Id,
                                    TimeStamp = c.TimeStamp,
                                    IdNota = c.IdNota,
                                    DataDaEntrega = c.DataDaEntrega,
                                    NumeroNFEntrada = c.NumeroNFEntrada,
                                    NumeroRomaneioEntrada = c.NumeroRomaneioEntrada,
                                    NumeroTicketEntrada = c.NumeroTicketEntrada
                                }).ToList();
            // These ids become the filter for the item and volume queries. When no confirmation
            // matched, the list is empty and the child queries return nothing.
            var ids = confirmacoes.Select(c => c.Id).ToList();
            // ToList runs the query in the database before ToLookup groups the items in memory by
            // IdConfirmacao. Because the rows were ordered by Id, each group keeps that order too.
            var itens = (from i in Db.GetTable<ItemDeConfirmacaoDeEntregaEntity>()
                         where ids.Contains(i.IdConfirmacao)
                         orderby i.Id
                         select new ConfirmacaoDeEntregaBO.Item
                         {
                             Id = i.Id,
                             TimeStamp = i.TimeStamp,
                             IdNota = i.IdNota,
                             IdItemDeNota = i.IdItemDeNota,
                             PesoBruto = i.PesoBruto,
                             Tara = i.Tara,
                             PesoLiquido = i.PesoLiquido,
                             Quantidade = i.Quantidade,
                             ValorUnitario = i.ValorUnitario,
                             ValorTotal = i.ValorTotal,
                             IdTabelaDeClassificacao = i.IdTabelaDeClassificacao,
                             QuantidadeBaseClassificacao = i.QuantidadeBaseClassificacao,
                             IdConfirmacao = i.IdConfirmacao
                         }).ToList().ToLookup(i => i.IdConfirmacao);
            // The item ids of every loaded confirmation are flattened into one list, so gradings
            // and contract shares are fetched in one query each rather than one per item.
            var idsItens = itens.SelectMany(g => g).Select(i => i.Id).ToList();
            var classificacoes = (from c in Db.GetTable<ItemDeClassificacaoDeConfirmacaoDeEntregaEntity>()
                                  where idsItens.Contains(c.IdItemDeConfirmacaoDeEntrega)
                                  orderby c.Id
                                  select new ConfirmacaoDeEntregaBO.ItemDeClassificacao
                                  {
                                      Id = c.Id,
                                      TimeStamp = c.TimeStamp,
                                      IdVariavel = c.IdVariavel,
                                      QuantidadeBase = c.QuantidadeBase,
                                      Leitura = c.Leitura,
                                      PercentagemDesconto = c.PercentagemDesconto,
                                      QuantidadeDesconto = c.QuantidadeDesconto,
                                      IsDescontoFixado = c.IsDescontoFixado,
                                      IdItemDeConfirmacaoDeEntrega = c.IdItemDeConfirmacaoDeEntrega
                                  }).ToList().ToLookup(c => c.IdItemDeConfirmacaoDeEntrega);
            var apropriacoes = (from a in Db.GetTable<ApropriacaoDeConfirmacaoDeEntregaEntity>()
                                where idsItens.Contains(a.IdItemDeConfirmacaoDeEntrega)
                                orderby a.Id
                                select new ConfirmacaoDeEntregaBO.ApropriacaoPorContrato
                                {
                                    Id = a.Id,
                                    TimeStamp = a.TimeStamp,
                                    IdContrato = a.IdContrato,
                                    Quantidade = a.Quantidade,
                                    Percentagem = a.Percentagem,
                                    IdItemDeConfirmacaoDeEntrega = a.IdItemDeConfirmacaoDeEntrega
                                }).ToList().ToLookup(a => a.IdItemDeConfirmacaoDeEntrega);
            // Volumes hang directly off the confirmation, not off an item, so they are filtered by
            // the confirmation ids.
            var volumes = (from v in Db.GetTable<VolumeDeConfirmacaoDeEntregaEntity>()
                           where ids.Contains(v.IdConfirmacao)
                           orderby v.Id
                           select new ConfirmacaoDeEntregaBO.Volume
                           {
                               Id = v.Id,
                               TimeStamp = v.TimeStamp,
                               IdNota = v.IdNota,
                               IdVolumeDeNota = v.IdVolumeDeNota,
                               Quantidade = v.Quantidade,
                               PesoBruto = v.PesoBruto,
                               PesoLiquido = v.PesoLiquido,
                               IdConfirmacao = v.IdConfirmacao
                           }).ToList().ToLookup(v => v.IdConfirmacao);
            // A lookup returns an empty sequence for a missing key, so confirmations without items
            // or volumes, and items without gradings or shares, get empty collections instead of
            // an error.
            foreach (var confirmacao in confirmacoes)
            {
                confirmacao.AdicionaItens(itens[confirmacao.Id]);
                foreach (var item in confirmacao.Itens)
                {
                    item.AdicionaItensDeClassificacao(classificacoes[item.Id]);
                    item.AdicionaApropriacoes(apropriacoes[item.Id]);
                }
                confirmacao.AdicionaVolumes(volumes[confirmacao.Id]);
            }
            return confirmacoes;
        }

        /// <summary> Null when there is no such confirmation. </summary>
        public ConfirmacaoDeEntregaBO ConsultaConfirmacao(int idConfirmacao)
        {
            // The filter matches at most one row, and FirstOrDefault gives null when Lista found
            // nothing.
            return Lista(Db.GetTable<ConfirmacaoDeEntregaEntity>().Where(c => c.Id == idConfirmacao)).FirstOrDefault();
        }

        /// <summary> The confirmation of the sales invoice, or null when it has none. </summary>
        public ConfirmacaoDeEntregaBO ConsultaConfirmacaoDaNota(int id)
        {
            // If an invoice has several confirmations, Lista's Id ordering makes this return the
            // lowest Id.
            return Lista(Db.GetTable<ConfirmacaoDeEntregaEntity>().Where(c => c.IdNota == id)).FirstOrDefault();
        }

        /// <summary>
        /// An unknown id queues no deletes and raises no error.
        /// </summary>
        public void ExcluiConfirmacao(int idConfirmacao)
        {
            // The item ids are read before anything is deleted, because the grading and share rows
            // are found only through them.
            var idsItens = Db.GetTable<ItemDeConfirmacaoDeEntregaEntity>().Where(i => i.IdConfirmacao == idConfirmacao).Select(i => i.Id).ToList();
            var classificacoes = Db.GetTable<ItemDeClassificacaoDeConfirmacaoDeEntregaEntity>();
            // Deletes are queued from the leaves up: gradings and shares first, then volumes and
            // items, and the confirmation last.
            classificacoes.DeleteAllOnSubmit(classificacoes.Where(c => idsItens.Contains(c.IdItemDeConfirmacaoDeEntrega)).ToList());
            var apropriacoes = Db.GetTable<ApropriacaoDeConfirmacaoDeEntregaEntity>();
            apropriacoes.DeleteAllOnSubmit(apropriacoes.Where(a => idsItens.Contains(a.IdItemDeConfirmacaoDeEntrega)).ToList());
            var volumes = Db.GetTable<VolumeDeConfirmacaoDeEntregaEntity>();
            volumes.DeleteAllOnSubmit(volumes.Where(v => v.IdConfirmacao == idConfirmacao).ToList());
            var itens = Db.GetTable<ItemDeConfirmacaoDeEntregaEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdConfirmacao == idConfirmacao).ToList());
            var confirmacoes = Db.GetTable<ConfirmacaoDeEntregaEntity>();
            confirmacoes.DeleteAllOnSubmit(confirmacoes.Where(c => c.Id == idConfirmacao).ToList());
        }

        public List<ConfirmacaoDeEntregaBO> ListaConfirmacoesDasNotas(IEnumerable<int> idsNotasFiscais)
        {
            // Duplicate invoice ids are removed before they become the filter. Confirmations come
            // back in Id order, not grouped by the order of the ids given.
            var ids = idsNotasFiscais.Distinct().ToList();
            return Lista(Db.GetTable<ConfirmacaoDeEntregaEntity>().Where(c => ids.Contains(c.IdNota)));
        }

        /// <summary>
        /// Writes the confirmation with its totals and makes its stored items (with their gradings
        /// and contract shares) and volumes exactly the BO's: new rows are added, known ones
        /// updated and the others deleted.
        /// </summary>
        public void SalvaConfirmacao(ConfirmacaoDeEntregaBO confirmacao)
        {
            // Id 0 inserts a new confirmation row. Any other Id must already exist; if it does
            // not, an Exception is thrown before any child row is touched or queued.
            var confirmacoes = Db.GetTable<ConfirmacaoDeEntregaEntity>();
            ConfirmacaoDeEntregaEntity entity;
            if (confirmacao.Id == 0)
            {
                entity = new ConfirmacaoDeEntregaEntity();
                confirmacoes.InsertOnSubmit(entity);
            }
            else
            {
                entity = confirmacoes.FirstOrDefault(c => c.Id == confirmacao.Id);
                if (entity == null) throw new Exception("Confirmação de entrega não encontrada!");
            }
            entity.IdNota = confirmacao.IdNota;
            entity.DataDaEntrega = confirmacao.DataDaEntrega;
            entity.NumeroNFEntrada = confirmacao.NumeroNFEntrada;
            entity.NumeroRomaneioEntrada = confirmacao.NumeroRomaneioEntrada;
            entity.NumeroTicketEntrada = confirmacao.NumeroTicketEntrada;
            // The totals are taken as the BO reports them; they are not recomputed from the items
            // here.
            entity.ValorTotal = confirmacao.ValorTotal;
            entity.PesoBrutoTotal = confirmacao.PesoBrutoTotal;
            entity.PesoLiquidoTotal = confirmacao.PesoLiquidoTotal;
            entity.TaraTotal = confirmacao.TaraTotal;
            Copia(confirmacao.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += confirmacao.EntityChanged;

            var itens = Db.GetTable<ItemDeConfirmacaoDeEntregaEntity>();
            // A new confirmation has no stored items, so no query is run. Otherwise the stored
            // items are keyed by Id; whatever is still in this dictionary after the loop has no
            // matching BO item and gets deleted.
            var gravados = confirmacao.Id == 0 ? new Dictionary<int, ItemDeConfirmacaoDeEntregaEntity>() : itens.Where(i => i.IdConfirmacao == confirmacao.Id).ToDictionary(i => i.Id);
            var idsGravados = gravados.Keys.ToList();
            var classificacoes = Db.GetTable<ItemDeClassificacaoDeConfirmacaoDeEntregaEntity>();
            // Gradings and shares of all stored items are loaded up front, keyed by their own Id.
            // Matches are removed as the loop goes, and the leftovers are deleted.
            var classificacoesGravadas = classificacoes.Where(c => idsGravados.Contains(c.IdItemDeConfirmacaoDeEntrega)).ToDictionary(c => c.Id);
            var apropriacoes = Db.GetTable<ApropriacaoDeConfirmacaoDeEntregaEntity>();
            var apropriacoesGravadas = apropriacoes.Where(a => idsGravados.Contains(a.IdItemDeConfirmacaoDeEntrega)).ToDictionary(a => a.Id);
            foreach (var item in confirmacao.Itens)
            {
                ItemDeConfirmacaoDeEntregaEntity linha;
                // An item with Id 0, or with an Id not stored under this confirmation, becomes a
                // new row. A non-zero Id from elsewhere is inserted as new, never moved. Example:
                // stored items 5 and 7 against BO items 5 and 0 give an update of 5, an insert for
                // 0, and a delete of 7.
                if (item.Id == 0 || !gravados.TryGetValue(item.Id, out linha))
                {
                    linha = new ItemDeConfirmacaoDeEntregaEntity();
                    itens.InsertOnSubmit(linha);
                }
                else
                    gravados.Remove(item.Id);
                // For a new confirmation the BO's IdConfirmacao may not yet hold a real Id. The
                // handler attached below overwrites it when the confirmation raises its Id.
                linha.IdConfirmacao = item.IdConfirmacao;
                linha.IdNota = item.IdNota;
                linha.IdItemDeNota = item.IdItemDeNota;
                linha.PesoBruto = item.PesoBruto;
                linha.Tara = item.Tara;
                linha.PesoLiquido = item.PesoLiquido;
                linha.Quantidade = item.Quantidade;
                linha.ValorUnitario = item.ValorUnitario;
                linha.ValorTotal = item.ValorTotal;
                linha.IdTabelaDeClassificacao = item.IdTabelaDeClassificacao;
                linha.QuantidadeBaseClassificacao = item.QuantidadeBaseClassificacao;
                var registro = linha;
                // When the confirmation row raises PropertyChanged for Id, the new value is
                // written into this item's IdConfirmacao. The lambda captures registro, so each
                // handler updates its own item row.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdConfirmacao = entity.Id; };
                linha.PropertyChanged += item.EntityChanged;

                foreach (var classificacao in item.ItensDeClassificacao)
                {
                    ItemDeClassificacaoDeConfirmacaoDeEntregaEntity leitura;
                    // Gradings follow the same rule as items: an Id of 0 or one not stored under
                    // this confirmation's items means a new row, and a match is removed from the
                    // leftovers.
                    if (classificacao.Id == 0 || !classificacoesGravadas.TryGetValue(classificacao.Id, out leitura))
                    {
                        leitura = new ItemDeClassificacaoDeConfirmacaoDeEntregaEntity();
                        classificacoes.InsertOnSubmit(leitura);
                    }
                    else
                        classificacoesGravadas.Remove(classificacao.Id);
                    leitura.IdItemDeConfirmacaoDeEntrega = classificacao.IdItemDeConfirmacaoDeEntrega;
                    leitura.IdVariavel = classificacao.IdVariavel;
                    leitura.QuantidadeBase = classificacao.QuantidadeBase;
                    leitura.Leitura = classificacao.Leitura;
                    leitura.PercentagemDesconto = classificacao.PercentagemDesconto;
                    leitura.QuantidadeDesconto = classificacao.QuantidadeDesconto;
                    leitura.IsDescontoFixado = classificacao.IsDescontoFixado;
                    var registroDaLeitura = leitura;
                    // The item row passes its Id on to the grading the same way the confirmation
                    // passes its Id on to the item. A new confirmation, new item and new grading
                    // are linked in a chain once each raises its Id.
                    registro.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(registro.Id)) registroDaLeitura.IdItemDeConfirmacaoDeEntrega = registro.Id; };
                    leitura.PropertyChanged += classificacao.EntityChanged;
                }

                foreach (var apropriacao in item.ApropriacoesAContratos)
                {
                    ApropriacaoDeConfirmacaoDeEntregaEntity parte;
                    // Contract shares are matched, inserted and later pruned exactly like the
                    // gradings.
                    if (apropriacao.Id == 0 || !apropriacoesGravadas.TryGetValue(apropriacao.Id, out parte))
                    {
                        parte = new ApropriacaoDeConfirmacaoDeEntregaEntity();
                        apropriacoes.InsertOnSubmit(parte);
                    }
                    else
                        apropriacoesGravadas.Remove(apropriacao.Id);
                    parte.IdItemDeConfirmacaoDeEntrega = apropriacao.IdItemDeConfirmacaoDeEntrega;
                    parte.IdContrato = apropriacao.IdContrato;
                    parte.Quantidade = apropriacao.Quantidade;
                    parte.Percentagem = apropriacao.Percentagem;
                    var registroDaParte = parte;
                    // Copies the item's Id into the share's IdItemDeConfirmacaoDeEntrega when the
                    // item row raises it.
                    registro.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(registro.Id)) registroDaParte.IdItemDeConfirmacaoDeEntrega = registro.Id; };
                    parte.PropertyChanged += apropriacao.EntityChanged;
                }
            }
            // The gradings and shares of a dropped item were left in their dictionaries, so they
            // go with it.
            if (classificacoesGravadas.Any()) classificacoes.DeleteAllOnSubmit(classificacoesGravadas.Values);
            if (apropriacoesGravadas.Any()) apropriacoes.DeleteAllOnSubmit(apropriacoesGravadas.Values);
            // Dropped items are queued for deletion after their gradings and shares.
            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);

            var volumes = Db.GetTable<VolumeDeConfirmacaoDeEntregaEntity>();
            // Volumes are synchronised on their own. As with items, a new confirmation skips the
            // query, and stored volumes not matched by the BO are deleted after the loop.
            var volumesGravados = confirmacao.Id == 0 ? new Dictionary<int, VolumeDeConfirmacaoDeEntregaEntity>() : volumes.Where(v => v.IdConfirmacao == confirmacao.Id).ToDictionary(v => v.Id);
            foreach (var volume in confirmacao.Volumes)
            {
                VolumeDeConfirmacaoDeEntregaEntity linha;
                // An Id of 0, or an Id not stored under this confirmation, gives a new volume row;
                // a matched volume is removed from the leftovers.
                if (volume.Id == 0 || !volumesGravados.TryGetValue(volume.Id, out linha))
                {
                    linha = new VolumeDeConfirmacaoDeEntregaEntity();
                    volumes.InsertOnSubmit(linha);
                }
                else
                    volumesGravados.Remove(volume.Id);
                linha.IdConfirmacao = volume.IdConfirmacao;
                linha.IdNota = volume.IdNota;
                linha.IdVolumeDeNota = volume.IdVolumeDeNota;
                linha.Quantidade = volume.Quantidade;
                linha.PesoBruto = volume.PesoBruto;
                linha.PesoLiquido = volume.PesoLiquido;
                var registro = linha;
                // Like the items, each volume row takes the confirmation's Id when the
                // confirmation row raises it.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdConfirmacao = entity.Id; };
                linha.PropertyChanged += volume.EntityChanged;
            }
            // Only volumes of this confirmation that the BO no longer has are left here, so other
            // confirmations' volumes are never touched.
            if (volumesGravados.Any()) volumes.DeleteAllOnSubmit(volumesGravados.Values);
        }
    }
}
