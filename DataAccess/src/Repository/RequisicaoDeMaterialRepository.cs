/*
 * Reads and writes material requisitions, each with its item rows and its service-order rows,
 * through the LINQ to SQL tables on Db. ConsultaRequisicao assembles the BO from three separate
 * queries. SalvaRequisicao only queues inserts, updates and deletes, and wires PropertyChanged
 * handlers both ways between BO and rows; the deletion and status methods call Db.SubmitChanges
 * themselves. The status methods share consulta, which loads the tracked requisition row or
 * throws, so their assignments become updates on submit.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Material requisitions with their items and the service orders they serve. Saving queues
    /// the writes for the caller's SubmitChanges: a new requisition's Id reaches its items and
    /// orders through RequisicaoChanged, and from them the rows still waiting to be inserted.
    /// </summary>
    public class RequisicaoDeMaterialRepository : RepositoryBase, IRequisicaoDeMaterialRepository
    {
        /// <summary>
        /// The requisition with its items and orders; null when there is none.
        /// </summary>
        public RequisicaoDeMaterialBO ConsultaRequisicao(int id)
        {
            // The filter and the projection run in the database, so only the mapped columns are
            // read and FirstOrDefault returns at most one BO.
            var requisicao = (from r in Db.GetTable<RequisicaoDeMaterialEntity>()
                              where r.Id == id
                              select new RequisicaoDeMaterialBO
                              {
                                  Id = r.Id,
                                  TimeStamp = r.TimeStamp,
                                  IdLocalDeArmazenagem = r.IdLocalDeArmazenagem,
                                  IdCentroDeCusto = r.IdCentroDeCusto,
                                  NomeRequisitante = r.NomeRequisitante,
                                  NumeroOS = r.NumeroOS,
                                  IdAprovador = r.IdAprovador,
                                  IdAnoAgricola = r.IdAnoAgricola,
                                  DataDeEmissao = r.DataDeEmissao,
                                  Situacao = r.Situacao,
                                  Observacao = r.Observacao,
                                  Origem = r.Origem
                              }).FirstOrDefault();
            // Returning here means an unknown id never runs the item and order queries.
            if (requisicao == null) return null;

            // Items are read in their own query, ordered by ascending Id, and handed to
            // AdicionaItens as one list.
            requisicao.AdicionaItens((from i in Db.GetTable<ItemDeRequisicaoDeMaterialEntity>()
                                      where i.IdRequisicaoDeMaterial == id
                                      orderby i.Id
                                      select new RequisicaoDeMaterialBO.Item
                                      {
                                          Id = i.Id,
                                          TimeStamp = i.TimeStamp,
                                          IdRequisicaoDeMaterial = i.IdRequisicaoDeMaterial,
                                          IdItemDeEstoque = i.IdItemDeEstoque,
                                          IdLote = i.IdLote,
                                          IdUnidadeDeMedida = i.IdUnidadeDeMedida,
                                          Quantidade = i.Quantidade,
                                          Destino = i.Destino,
                                          IdItemDeImobilizado = i.IdItemDeImobilizado,
                                          LeituraHorimetro = i.LeituraHorimetro,
                                          Especialidade = i.Especialidade,
                                          IdContaDebito = i.IdContaDebito
                                      }).ToList());
            // Orders follow the same pattern as items: a separate query ordered by Id, passed as
            // one list to AdicionaOrdens.
            requisicao.AdicionaOrdens((from o in Db.GetTable<OrdemDeRequisicaoDeMaterialEntity>()
                                       where o.IdRequisicaoDeMaterial == id
                                       orderby o.Id
                                       select new RequisicaoDeMaterialBO.Ordem
                                       {
                                           Id = o.Id,
                                           TimeStamp = o.TimeStamp,
                                           IdRequisicaoDeMaterial = o.IdRequisicaoDeMaterial,
                                           IdOrdemDeServico = o.IdOrdemDeServico
                                       }).ToList());
            return requisicao;
        }

        /// <summary>
        /// Writes the requisition and makes its stored items and orders exactly the BO's: new ones
        /// are added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaRequisicao(RequisicaoDeMaterialBO bo)
        {
            var table = Db.GetTable<RequisicaoDeMaterialEntity>();
            RequisicaoDeMaterialEntity entity;

            // Id 0 marks a requisition not yet stored: a new entity is queued for insert, and
            // nothing is written until the caller submits.
            if (bo.Id == 0)
            {
                entity = new RequisicaoDeMaterialEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                // An existing requisition is loaded as a tracked entity, so the assignments below
                // become an update on submit; an unknown Id throws before this call queues
                // anything.
                entity = table.FirstOrDefault(r => r.Id == bo.Id);
                if (entity == null) throw new Exception("Requisição de material não encontrada!");
            }
            entity.IdLocalDeArmazenagem = bo.IdLocalDeArmazenagem;
            entity.IdCentroDeCusto = bo.IdCentroDeCusto;
            entity.NomeRequisitante = bo.NomeRequisitante;
            entity.NumeroOS = bo.NumeroOS;
            entity.IdAprovador = bo.IdAprovador;
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.Situacao = bo.Situacao;
            entity.Observacao = bo.Observacao;
            entity.Origem = bo.Origem;
            Copia(bo.TimeStamp, entity.TimeStamp);
            // From here on, changes the entity reports, including those made when the caller
            // submits, are passed to the BO's EntityChanged handler.
            entity.PropertyChanged += bo.EntityChanged;

            var itens = Db.GetTable<ItemDeRequisicaoDeMaterialEntity>();
            // For a new requisition there are no stored rows, so any item with a non-zero Id
            // throws below. Otherwise this holds every stored row, keyed by Id; rows matched by
            // the BO are removed from it, and whatever remains is deleted.
            var itensGravados = bo.Id == 0 ? new Dictionary<int, ItemDeRequisicaoDeMaterialEntity>() : itens.Where(i => i.IdRequisicaoDeMaterial == bo.Id).ToDictionary(i => i.Id);
            foreach (var item in bo.Itens)
            {
                ItemDeRequisicaoDeMaterialEntity linha;
                // An item with Id 0 becomes a newly inserted row; it is never matched against the
                // stored rows.
                if (item.Id == 0)
                {
                    linha = new ItemDeRequisicaoDeMaterialEntity();
                    itens.InsertOnSubmit(linha);
                }
                else
                {
                    // This also throws for a repeated Id in bo.Itens, because the first occurrence
                    // has already been removed from the dictionary.
                    if (!itensGravados.TryGetValue(item.Id, out linha)) throw new Exception(string.Format("Item {0} da requisição não encontrado!", item.Id));
                    itensGravados.Remove(item.Id);
                }
                // The row takes the item's own IdRequisicaoDeMaterial, not bo.Id, so for a new
                // requisition it holds whatever the item holds until the handler below copies a
                // later value.
                linha.IdRequisicaoDeMaterial = item.IdRequisicaoDeMaterial;
                linha.IdItemDeEstoque = item.IdItemDeEstoque;
                linha.IdLote = item.IdLote;
                linha.IdUnidadeDeMedida = item.IdUnidadeDeMedida;
                linha.Quantidade = item.Quantidade;
                linha.Destino = item.Destino;
                linha.IdItemDeImobilizado = item.IdItemDeImobilizado;
                linha.LeituraHorimetro = item.LeituraHorimetro;
                linha.Especialidade = item.Especialidade;
                linha.IdContaDebito = item.IdContaDebito;
                Copia(item.TimeStamp, linha.TimeStamp);

                var registro = linha;
                var itemDaRequisicao = item;
                // When the BO item reports a new IdRequisicaoDeMaterial, the value is copied into
                // this iteration's row, so a row still waiting to be inserted follows the change.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDaRequisicao.IdRequisicaoDeMaterial)) registro.IdRequisicaoDeMaterial = itemDaRequisicao.IdRequisicaoDeMaterial; };
                // In the other direction, changes the row reports go to the item's EntityChanged
                // handler.
                linha.PropertyChanged += item.EntityChanged;
            }
            // Example: stored items 5, 6 and 7, and a BO holding 5, 7 and one item with Id 0. Rows
            // 5 and 7 are updated, one row is inserted, and only 6 is left here to be deleted.
            if (itensGravados.Any()) itens.DeleteAllOnSubmit(itensGravados.Values);

            var ordens = Db.GetTable<OrdemDeRequisicaoDeMaterialEntity>();
            // Orders are reconciled exactly like items: the stored rows are keyed by Id, matched
            // ones are updated and removed, and the remainder is deleted.
            var ordensGravadas = bo.Id == 0 ? new Dictionary<int, OrdemDeRequisicaoDeMaterialEntity>() : ordens.Where(o => o.IdRequisicaoDeMaterial == bo.Id).ToDictionary(o => o.Id);
            foreach (var ordem in bo.Ordens)
            {
                OrdemDeRequisicaoDeMaterialEntity linha;
                if (ordem.Id == 0)
                {
                    linha = new OrdemDeRequisicaoDeMaterialEntity();
                    ordens.InsertOnSubmit(linha);
                }
                else
                {
                    // An unknown or repeated order Id throws, as it does for items.
                    if (!ordensGravadas.TryGetValue(ordem.Id, out linha)) throw new Exception(string.Format("Ordem {0} da requisição não encontrada!", ordem.Id));
                    ordensGravadas.Remove(ordem.Id);
                }
                linha.IdRequisicaoDeMaterial = ordem.IdRequisicaoDeMaterial;
                linha.IdOrdemDeServico = ordem.IdOrdemDeServico;
                Copia(ordem.TimeStamp, linha.TimeStamp);

                var registro = linha;
                var ordemDaRequisicao = ordem;
                // This keeps a pending order row's IdRequisicaoDeMaterial in step with the BO
                // order.
                ordem.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(ordemDaRequisicao.IdRequisicaoDeMaterial)) registro.IdRequisicaoDeMaterial = ordemDaRequisicao.IdRequisicaoDeMaterial; };
                linha.PropertyChanged += ordem.EntityChanged;
            }
            // The stored orders that the BO no longer lists are deleted when the caller submits.
            if (ordensGravadas.Any()) ordens.DeleteAllOnSubmit(ordensGravadas.Values);
        }

        /// <summary>
        /// Deletes the requisition with its items and service orders, and submits.
        /// </summary>
        public void ExcluiRequisicao(int idRequisicao)
        {
            var itens = Db.GetTable<ItemDeRequisicaoDeMaterialEntity>();
            // Each query is materialised with ToList before the rows are queued; an unknown
            // idRequisicao queues nothing and throws nothing.
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdRequisicaoDeMaterial == idRequisicao).ToList());
            var ordens = Db.GetTable<OrdemDeRequisicaoDeMaterialEntity>();
            ordens.DeleteAllOnSubmit(ordens.Where(o => o.IdRequisicaoDeMaterial == idRequisicao).ToList());
            var requisicoes = Db.GetTable<RequisicaoDeMaterialEntity>();
            requisicoes.DeleteAllOnSubmit(requisicoes.Where(r => r.Id == idRequisicao).ToList());
            // SubmitChanges sends every change pending on Db, not only the deletes queued here.
            Db.SubmitChanges();
        }

        /// <summary>
        /// Deletes the requisition's stock movements (withdrawals and returns) with the given Ids,
        /// and submits, so the balances can be checked right after.
        /// </summary>
        public void ExcluiMovimentos(IEnumerable<int> idsMovimentos)
        {
            // The ids are enumerated once, and the Contains below becomes a membership test
            // against this list inside the query.
            var ids = idsMovimentos.ToList();
            var movimentos = Db.GetTable<Domain.entity.MovimentoDeEstoque>();
            // Only rows whose Origem is "RequisicaoDeMateriais" are deleted; an id belonging to a
            // movement of any other origin is left untouched.
            movimentos.DeleteAllOnSubmit(movimentos.Where(m => ids.Contains(m.Id) && m.Origem == "RequisicaoDeMateriais").ToList());
            Db.SubmitChanges();
        }

        /// <summary>
        /// Marks the requisition approved by the given user, and submits.
        /// </summary>
        public void AprovaRequisicao(int idRequisicao, int idUsuario)
        {
            // The current Situacao is not checked, and any earlier IdAprovador is overwritten with
            // idUsuario.
            var requisicao = consulta(idRequisicao);
            requisicao.Situacao = "Aprovada";
            requisicao.IdAprovador = idUsuario;
            Db.SubmitChanges();
        }

        /// <summary>
        /// Closes the requisition: nothing more is to be delivered on it. Submits.
        /// </summary>
        public void EncerraRequisicao(int idRequisicao)
        {
            // The status is set whatever it was before; an unknown id throws from consulta.
            consulta(idRequisicao).Situacao = "Encerrada";
            Db.SubmitChanges();
        }

        /// <summary>
        /// Reopens a closed requisition: approved again when it had an approver, else awaiting
        /// approval. Submits.
        /// </summary>
        public void ReabreRequisicao(int idRequisicao)
        {
            var requisicao = consulta(idRequisicao);
            // Example: with IdAprovador 12 the status becomes "Aprovada"; with a null IdAprovador
            // it becomes "Aguardando aprovação". The current status is not checked.
            requisicao.Situacao = requisicao.IdAprovador.HasValue ? "Aprovada" : "Aguardando aprovação";
            Db.SubmitChanges();
        }

        /// <summary>
        /// Returns the row tracked by Db, so callers only assign fields and submit; an unknown id
        /// throws instead of returning null.
        /// </summary>
        private RequisicaoDeMaterialEntity consulta(int idRequisicao)
        {
            var requisicao = Db.GetTable<RequisicaoDeMaterialEntity>().FirstOrDefault(r => r.Id == idRequisicao);
            if (requisicao == null) throw new Exception("Requisição de material não encontrada!");
            return requisicao;
        }
    }
}
