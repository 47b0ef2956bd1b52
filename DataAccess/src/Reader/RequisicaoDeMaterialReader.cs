/*
 * Loads material requisitions as RequisicaoDeMaterialDTO, either one by Id or a filtered list, and
 * also lists the distinct requester names. Both lookups start from the shared header projection
 * QueryRequisicoes, narrow or order it, and load the headers. CarregaDetalhes then runs one query
 * each for items (joined to their lots), service-order links and stock movements across all the
 * given ids. It hands those rows out to each header in memory. Headers must load first, because
 * the detail queries are keyed by their ids.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the material requisitions with their items and service orders.
    /// </summary>
    public class RequisicaoDeMaterialReader : BasicReader
    {
        /// <summary>
        /// Each read returns a new projection. Callers add Where, OrderBy or FirstOrDefault to it,
        /// and those compose into the same query before anything is fetched.
        /// </summary>
        private IQueryable<RequisicaoDeMaterialDTO> QueryRequisicoes
        {
            get
            {
                return from requisicao in Db.GetTable<RequisicaoDeMaterialEntity>()
                       select new RequisicaoDeMaterialDTO
                       {
                           Id = requisicao.Id,
                           TimeStamp = requisicao.TimeStamp,
                           DataDeEmissao = requisicao.DataDeEmissao,
                           IdAnoAgricola = requisicao.IdAnoAgricola,
                           IdAprovador = requisicao.IdAprovador,
                           IdCentroDeCusto = requisicao.IdCentroDeCusto,
                           IdLocalDeArmazenagem = requisicao.IdLocalDeArmazenagem,
                           NomeRequisitante = requisicao.NomeRequisitante,
                           NumeroOS = requisicao.NumeroOS,
                           Observacao = requisicao.Observacao,
                           Origem = requisicao.Origem,
                           Situacao = requisicao.Situacao
                       };
            }
        }

        /// <summary>
        /// Fills the items (with their lots), the service orders and the stock movements of the given
        /// requisitions.
        /// </summary>
        private void CarregaDetalhes(List<RequisicaoDeMaterialDTO> requisicoes)
        {
            // An empty list returns at once, so callers can pass an empty result without running
            // the detail queries.
            var ids = requisicoes.Select(requisicao => requisicao.Id).ToList();
            if (ids.Count == 0)
                return;

            // A left join keeps items that have no matching lot. The DTO item travels with IdLote
            // and the lot number in an anonymous row, so the lot can be attached after loading.
            var itens = (from item in Db.GetTable<ItemDeRequisicaoDeMaterialEntity>()
                         join lote in Db.GetTable<LoteDeEstoqueEntity>() on item.IdLote equals lote.Id into lotes
                         from lote in lotes.DefaultIfEmpty()
                         where ids.Contains(item.IdRequisicaoDeMaterial)
                         orderby item.Id
                         select new
                         {
                             Item = new RequisicaoDeMaterialDTO.Item
                             {
                                 Id = item.Id,
                                 IdRequisicaoDeMaterial = item.IdRequisicaoDeMaterial,
                                 IdItemDeEstoque = item.IdItemDeEstoque,
                                 IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                                 Quantidade = item.Quantidade,
                                 Destino = item.Destino,
                                 IdItemDeImobilizado = item.IdItemDeImobilizado,
                                 LeituraHorimetro = item.LeituraHorimetro,
                                 Especialidade = item.Especialidade,
                                 IdContaDebito = item.IdContaDebito
                             },
                             IdLote = item.IdLote,
                             NumeroDoLote = lote.Numero
                         }).ToList();

            // Service-order links use the same id list. They are not ordered, so each Ordens list
            // follows the order the query returns.
            var ordens = Db.GetTable<OrdemDeRequisicaoDeMaterialEntity>()
                .Where(ordem => ids.Contains(ordem.IdRequisicaoDeMaterial))
                .Select(ordem => new RequisicaoDeMaterialDTO.Ordem
                {
                    Id = ordem.Id,
                    IdOrdemDeServico = ordem.IdOrdemDeServico,
                    IdRequisicaoDeMaterial = ordem.IdRequisicaoDeMaterial
                })
                .ToList();

            // Movements are asked of MovimentoDeEstoqueReader under the origin name
            // "RequisicaoDeMateriais" for these ids. Below, each movement's IdOrigem is matched to
            // a requisition.
            var movimentos = new MovimentoDeEstoqueReader().Lista("RequisicaoDeMateriais", ids);

            // Each list is filtered by requisition id in memory, so a loaded row lands on exactly
            // the requisition it belongs to. The cost grows with the number of requisitions times
            // the number of loaded rows.
            foreach (var requisicao in requisicoes)
            {
                requisicao.Movimentos = movimentos.Where(movimento => movimento.IdOrigem == requisicao.Id).ToList();
                requisicao.Itens = itens
                    .Where(linha => linha.Item.IdRequisicaoDeMaterial == requisicao.Id)
                    .Select(linha =>
                    {
                        // Lote is set only when the item has a lot id. It pairs that id with the
                        // number from the join, and items without IdLote keep Lote untouched.
                        if (linha.IdLote.HasValue)
                            linha.Item.Lote = new GenericoVO(linha.IdLote.Value, linha.NumeroDoLote);
                        return linha.Item;
                    })
                    .ToList();
                requisicao.Ordens = ordens.Where(ordem => ordem.IdRequisicaoDeMaterial == requisicao.Id).ToList();
            }
        }

        /// <summary>
        /// The requisition with the given Id, with its items and service orders, or null.
        /// </summary>
        public RequisicaoDeMaterialDTO ConsultaRequisicao(int idRequisicao)
        {
            // The Id filter composes onto the projection, so at most one header is read. Details
            // load only when that header exists.
            var requisicao = QueryRequisicoes.FirstOrDefault(r => r.Id == idRequisicao);
            if (requisicao != null)
                CarregaDetalhes(new List<RequisicaoDeMaterialDTO> { requisicao });
            return requisicao;
        }

        /// <summary>
        /// The requisitions issued in the filter's period whose status is among the chosen ones; a
        /// closed requisition counts as having nothing left to deliver. Newest first.
        /// </summary>
        public List<RequisicaoDeMaterialDTO> ListaRequisicoes(FiltroDeRequisicoesDeMateriaisDTO filtro)
        {
            var query = QueryRequisicoes;

            // Comparing against the start day's midnight includes every time on the first day.
            if (filtro.FiltrarDataInicial)
                query = query.Where(requisicao => requisicao.DataDeEmissao >= filtro.DataInicial.Date);
            if (filtro.FiltrarDataFinal)
            {
                // The end becomes an exclusive limit at the next midnight, so every emission time
                // on the final day counts. For example, a DataFinal of the 10th at 15:00 gives a
                // limit of the 11th at 00:00.
                var limite = filtro.DataFinal.Date.AddDays(1);
                query = query.Where(requisicao => requisicao.DataDeEmissao < limite);
            }

            // The status list is applied with no flag, so an empty Situacoes list yields no
            // requisitions.
            var situacoes = filtro.Situacoes;
            query = query.Where(requisicao => situacoes.Contains(requisicao.Situacao));

            var entregas = filtro.SituacoesDeEntrega;
            // The delivery choices act as a switch. With exactly one entry, true keeps only
            // Encerrada requisitions and false keeps all others. With none, an empty list returns
            // before any query runs. With two or more, delivery does not narrow the result.
            if (entregas.Count == 1)
            {
                var entregue = entregas[0];
                query = query.Where(requisicao => (requisicao.Situacao == "Encerrada") == entregue);
            }
            else if (entregas.Count == 0)
                return new List<RequisicaoDeMaterialDTO>();

            // Newest emission comes first, with the higher Id first on equal dates. Details are
            // loaded after sorting and keep this order.
            var requisicoes = query.OrderByDescending(requisicao => requisicao.DataDeEmissao).ThenByDescending(requisicao => requisicao.Id).ToList();
            CarregaDetalhes(requisicoes);
            return requisicoes;
        }

        /// <summary>
        /// The distinct names of those who requested material, in alphabetical order, blanks left out.
        /// </summary>
        public List<string> ListaNomesDeRequisitantes()
        {
            // Null and empty names are removed in the query, then duplicates are removed and the
            // names are sorted.
            return Db.GetTable<RequisicaoDeMaterialEntity>()
                .Where(requisicao => requisicao.NomeRequisitante != null && requisicao.NomeRequisitante != "")
                .Select(requisicao => requisicao.NomeRequisitante)
                .Distinct()
                .OrderBy(nome => nome)
                .ToList();
        }
    }
}
