/*
 * Reads purchase requisitions to list requester names, to show one requisition with all of its
 * items, and to list a company's open requisitions with only their open items. Each method builds
 * RequisicaoDeCompraDTO and its nested Item inside the query's projection. Items are loaded by a
 * second query and attached to the headers afterwards. An item is open while its requested
 * quantity is greater than the summed quantities of the purchase-order item origins that point at
 * it. That same open-item query both picks the requisitions and supplies their items.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the purchase requisitions.
    /// </summary>
    public class RequisicaoDeCompraReader : BasicReader
    {
        /// <summary>
        /// The distinct names of those who asked for purchases, in alphabetical order, blanks left out.
        /// </summary>
        public List<string> ListaNomesDeSolicitantes()
        {
            // Null and empty names are both removed in the query, so a blank requester never shows
            // up as an entry. Duplicates are then removed and the remaining names are sorted.
            return Db.GetTable<RequisicaoDeCompraEntity>()
                .Where(requisicao => requisicao.NomeDoSolicitante != null && requisicao.NomeDoSolicitante != "")
                .Select(requisicao => requisicao.NomeDoSolicitante)
                .Distinct()
                .OrderBy(nome => nome)
                .ToList();
        }

        /// <summary>
        /// The requisition with the given Id and its items, or null.
        /// </summary>
        public RequisicaoDeCompraDTO ConsultaRequisicao(int idRequisicao)
        {
            // The header is projected straight into the DTO. FirstOrDefault gives null when no row
            // has this Id.
            var requisicao = Db.GetTable<RequisicaoDeCompraEntity>()
                .Where(r => r.Id == idRequisicao)
                .Select(r => new RequisicaoDeCompraDTO
                {
                    Id = r.Id,
                    Data = r.Data,
                    IdEmpresa = r.IdEmpresa,
                    IdUsuario = r.IdUsuario,
                    NomeDoSolicitante = r.NomeDoSolicitante,
                    Titulo = r.Titulo,
                    SituacaoDaRequisicao = r.SituacaoDaRequisicao,
                    ComentariosDoAvaliador = r.ComentariosDoAvaliador,
                    IsCompraEncerradaManualmente = r.IsCompraEncerradaManualmente,
                    IsAlteracaoPermitidaAposAprovacao = r.IsAlteracaoPermitidaAposAprovacao
                })
                .FirstOrDefault();
            // With no header, the method returns early and the item query never runs.
            if (requisicao == null) return null;

            // IsCancelada and IsReprovada are not read from the row. They are derived here by
            // exact comparison with the status text, so any other status, including null, leaves
            // both false.
            requisicao.IsCancelada = requisicao.SituacaoDaRequisicao == "Cancelada";
            requisicao.IsReprovada = requisicao.SituacaoDaRequisicao == "Reprovada";
            // Items are read by their requisition id in a separate query, in ascending Id order. A
            // requisition without items gets an empty list rather than null.
            requisicao.Itens = Db.GetTable<ItemDeRequisicaoDeCompraEntity>()
                .Where(item => item.IdRequisicaoDeCompra == idRequisicao)
                .OrderBy(item => item.Id)
                .Select(item => new RequisicaoDeCompraDTO.Item
                {
                    Id = item.Id,
                    IdRequisicaoDeCompra = item.IdRequisicaoDeCompra,
                    IdItemDeEstoque = item.IdItemDeEstoque,
                    NomeDoItem = item.NomeDoItem,
                    IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                    Quantidade = item.Quantidade,
                    Prioridade = item.Prioridade,
                    Referencia = item.Referencia,
                    ReferenciaAlternativa = item.ReferenciaAlternativa,
                    Observacoes = item.Observacoes,
                    Aplicacao = item.Aplicacao,
                    Destino = item.Destino,
                    IdItemDeImobilizado = item.IdItemDeImobilizado
                })
                .ToList();
            return requisicao;
        }

        /// <summary>
        /// The company's approved requisitions, not closed by hand, that still have an item with
        /// a quantity not yet taken into purchase orders; with their items, oldest first.
        /// </summary>
        public List<RequisicaoDeCompraDTO> ListaRequisicoesEmAberto(int idEmpresa)
        {
            // This is only a query definition, not loaded rows. It is composed into the item
            // filter below, so the sum is worked out per item as part of that query.
            var origens = Db.GetTable<OrigemDeItemDeOrdemDeCompraEntity>();
            // The cast to decimal? makes Sum give null for an item that no order has used, and ??
            // 0 turns that into zero. So an item of 10 with origins of 4 and 6 is closed, while an
            // item of 10 with no origins is open.
            var itensEmAberto = Db.GetTable<ItemDeRequisicaoDeCompraEntity>()
                .Where(item => item.Quantidade > (origens.Where(o => o.IdItemDeRequisicao == item.Id).Sum(o => (decimal?)o.Quantidade) ?? 0));

            // A requisition qualifies only if it belongs to the company, is approved, was not
            // closed by hand, and has at least one open item. Oldest date comes first, and Id
            // breaks ties between requisitions of the same date.
            var requisicoes = Db.GetTable<RequisicaoDeCompraEntity>()
                .Where(requisicao => requisicao.IdEmpresa == idEmpresa
                    && requisicao.SituacaoDaRequisicao == "Aprovada"
                    && !requisicao.IsCompraEncerradaManualmente
                    && itensEmAberto.Any(item => item.IdRequisicaoDeCompra == requisicao.Id))
                .OrderBy(requisicao => requisicao.Data).ThenBy(requisicao => requisicao.Id)
                .Select(requisicao => new RequisicaoDeCompraDTO
                {
                    Id = requisicao.Id,
                    Data = requisicao.Data,
                    IdEmpresa = requisicao.IdEmpresa,
                    IdUsuario = requisicao.IdUsuario,
                    NomeDoSolicitante = requisicao.NomeDoSolicitante,
                    Titulo = requisicao.Titulo,
                    SituacaoDaRequisicao = requisicao.SituacaoDaRequisicao,
                    ComentariosDoAvaliador = requisicao.ComentariosDoAvaliador,
                    IsCompraEncerradaManualmente = requisicao.IsCompraEncerradaManualmente,
                    IsAlteracaoPermitidaAposAprovacao = requisicao.IsAlteracaoPermitidaAposAprovacao
                })
                .ToList();

            // The ids of the chosen headers limit the item query, so all open items load in one
            // query instead of one query per requisition.
            var ids = requisicoes.Select(requisicao => requisicao.Id).ToList();
            // The items are loaded and then grouped in memory by requisition. Items already fully
            // ordered are left out, so unlike ConsultaRequisicao this holds only quantities still
            // to be bought.
            var itens = itensEmAberto
                .Where(item => ids.Contains(item.IdRequisicaoDeCompra))
                .OrderBy(item => item.Id)
                .Select(item => new RequisicaoDeCompraDTO.Item
                {
                    Id = item.Id,
                    IdRequisicaoDeCompra = item.IdRequisicaoDeCompra,
                    IdItemDeEstoque = item.IdItemDeEstoque,
                    NomeDoItem = item.NomeDoItem,
                    IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                    Quantidade = item.Quantidade,
                    Prioridade = item.Prioridade,
                    Referencia = item.Referencia,
                    ReferenciaAlternativa = item.ReferenciaAlternativa,
                    Observacoes = item.Observacoes,
                    Aplicacao = item.Aplicacao,
                    Destino = item.Destino,
                    IdItemDeImobilizado = item.IdItemDeImobilizado
                })
                .ToList()
                .ToLookup(item => item.IdRequisicaoDeCompra);

            // Indexing a lookup with a key it lacks gives an empty sequence, so every requisition
            // receives a non-null list.
            foreach (var requisicao in requisicoes)
                requisicao.Itens = itens[requisicao.Id].ToList();

            return requisicoes;
        }
    }
}
