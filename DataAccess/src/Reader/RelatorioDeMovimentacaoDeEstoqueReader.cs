/*
 * Loads the period's movements with item, group and place through inner joins, and unit and lot
 * through left joins. A second pass, carregaRequisicoes, enriches the movements that came from
 * requisitions, reading requisitions and their items only for the ids present. The movement
 * objects are changed in place, so the list put into the DTO already holds that data when
 * Normaliza is called.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The stock movements of a period with their item, group, place and unit; a withdrawal or
    /// return of a material requisition also carries the requisition's requester and cost centre
    /// and its item's fixed asset and hour-meter reading.
    /// </summary>
    public class RelatorioDeMovimentacaoDeEstoqueReader : BasicReader
    {
        /// <summary>
        /// The movements dated in the period (each bound only when the period considers it), in
        /// date order, normalized for sending.
        /// </summary>
        public RelatorioDeMovimentacaoDeEstoqueDTO Consulta(PeriodoDTO periodo)
        {
            // With a flag off, that bound is dropped. The end limit is the start of the day after
            // DataFinal, so the whole last day counts.
            var considerarInicio = periodo.ConsiderarDataInicial;
            var considerarFim = periodo.ConsiderarDataFinal;
            var inicio = periodo.DataInicial.Date;
            var limite = periodo.DataFinal.Date.AddDays(1);

            // Movements whose item, group or place is missing are left out; a missing unit or lot
            // only leaves its field empty.
            var itens = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                         join item in Db.GetTable<ItemDeEstoqueEntity>() on movimento.IdItem equals item.Id
                         join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id
                         join local in Db.GetTable<LocalDeArmazenagemEntity>() on movimento.IdLocal equals local.Id
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on movimento.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join lote in Db.GetTable<LoteDeEstoqueEntity>() on movimento.IdLote equals lote.Id into lotes
                         from lote in lotes.DefaultIfEmpty()
                         where (!considerarInicio || movimento.DataReferencia >= inicio) && (!considerarFim || movimento.DataReferencia < limite)
                         orderby movimento.DataReferencia, movimento.Id
                         select new RelatorioDeMovimentacaoDeEstoqueDTO.Item
                         {
                             Id = movimento.Id,
                             DataReferencia = movimento.DataReferencia,
                             Natureza = movimento.Natureza,
                             IdItem = movimento.IdItem,
                             NomeDoItemDeEstoque = item.Nome,
                             IdGrupo = item.IdGrupo,
                             NomeDoGrupoDeEstoque = grupo.Nome,
                             IdLocal = movimento.IdLocal,
                             NomeDoLocalDeArmazenagem = local.Nome,
                             IdUnidadeDeMedida = movimento.IdUnidadeDeMedida,
                             AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                             NumeroDoLote = lote.Numero,
                             Origem = movimento.Origem,
                             IdOrigem = movimento.IdOrigem,
                             NumeroDocumento = movimento.NumeroDocumento,
                             Historico = movimento.Historico,
                             Quantidade = movimento.Quantidade,
                             CustoMedio = movimento.CustoMedio,
                             Valor = movimento.Valor
                         }).ToList();

            // Runs before Normaliza, so the normalizing sees the requisition fields already
            // filled.
            carregaRequisicoes(itens);

            var relatorio = new RelatorioDeMovimentacaoDeEstoqueDTO { Itens = itens };
            relatorio.Normaliza();
            return relatorio;
        }

        /// <summary>
        /// Fills the requisition data of the movements that came from material requisitions; the
        /// movement's item is matched to the requisition item of the same stock item.
        /// </summary>
        private void carregaRequisicoes(List<RelatorioDeMovimentacaoDeEstoqueDTO.Item> itens)
        {
            // Only movements whose Origem is exactly "RequisicaoDeMateriais" are enriched; any
            // other movement is untouched.
            var daRequisicao = itens.Where(i => i.Origem == "RequisicaoDeMateriais").ToList();
            // With no such movements, no requisition query is run.
            if (!daRequisicao.Any())
                return;

            // For these movements, IdOrigem holds the requisition id.
            var idsRequisicoes = daRequisicao.Select(i => i.IdOrigem).Distinct().ToList();
            // The cost centre is a left join, so a requisition without one is still found, with a
            // null centre name.
            var requisicoes = (from requisicao in Db.GetTable<RequisicaoDeMaterialEntity>()
                               join centro in Db.GetTable<CentroDeCustoEntity>() on requisicao.IdCentroDeCusto equals centro.Id into centros
                               from centro in centros.DefaultIfEmpty()
                               where idsRequisicoes.Contains(requisicao.Id)
                               select new { requisicao.Id, requisicao.NomeRequisitante, requisicao.IdCentroDeCusto, NomeDoCentroDeCusto = centro.Nome }).ToList().ToDictionary(r => r.Id);
            // Ordering by item id makes the FirstOrDefault below pick the lowest-id line when a
            // requisition lists the same stock item more than once.
            var itensDasRequisicoes = (from item in Db.GetTable<ItemDeRequisicaoDeMaterialEntity>()
                                       join imobilizado in Db.GetTable<ItemDeImobilizadoEntity>() on item.IdItemDeImobilizado equals imobilizado.Id into imobilizados
                                       from imobilizado in imobilizados.DefaultIfEmpty()
                                       where idsRequisicoes.Contains(item.IdRequisicaoDeMaterial)
                                       orderby item.Id
                                       select new { item.IdRequisicaoDeMaterial, item.IdItemDeEstoque, item.IdItemDeImobilizado, item.LeituraHorimetro, imobilizado.CodigoDeFrota, imobilizado.Descricao }).ToList();

            foreach (var item in daRequisicao)
            {
                // A requisition not found leaves the requester and cost centre fields unset.
                if (requisicoes.TryGetValue(item.IdOrigem, out var requisicao))
                {
                    item.NomeDoRequisitante = requisicao.NomeRequisitante;
                    item.IdCentroDeCustoRequisicao = requisicao.IdCentroDeCusto;
                    item.NomeDoCentroDeCustoDeRequisicao = requisicao.NomeDoCentroDeCusto;
                }
                // Matches on both requisition and stock item, searching the loaded list for each
                // movement.
                var itemDaRequisicao = itensDasRequisicoes.FirstOrDefault(i => i.IdRequisicaoDeMaterial == item.IdOrigem && i.IdItemDeEstoque == item.IdItem);
                // With no matching requisition item, the hour-meter and fixed asset fields stay
                // unset.
                if (itemDaRequisicao != null)
                {
                    item.LeituraHorimetro = itemDaRequisicao.LeituraHorimetro;
                    item.IdItemDeImobilizado = itemDaRequisicao.IdItemDeImobilizado;
                    item.CodigoDeFrotaDoItemDeImobilizado = itemDaRequisicao.CodigoDeFrota;
                    item.DescricaoDoItemDeImobilizado = itemDaRequisicao.Descricao;
                }
            }
        }
    }
}
