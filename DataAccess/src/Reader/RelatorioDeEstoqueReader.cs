using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The stock report at a date: per item of the chosen groups, the balance summed from the
    /// stock movements of the chosen storage places up to the end of that day and, when asked,
    /// what approved purchase orders still have to deliver.
    /// </summary>
    public class RelatorioDeEstoqueReader : BasicReader
    {
        /// <summary>
        /// No place or group chosen means all of them. Items without a balance are listed only
        /// when the filter asks for them (then every active item of the groups). The report names
        /// its place when exactly one is chosen.
        /// </summary>
        public RelatorioDeEstoqueDTO Consulta(FiltroDoRelatorioDeEstoqueDTO filtro)
        {
            var limite = filtro.DataReferencia.Date.AddDays(1);
            var idsLocais = filtro.IdsLocaisDeArmazenagem ?? new System.Collections.Generic.List<int>();
            var idsGrupos = filtro.IdsGruposDeEstoque ?? new System.Collections.Generic.List<int>();
            var todosOsLocais = idsLocais.Count == 0;
            var todosOsGrupos = idsGrupos.Count == 0;

            var saldos = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          where movimento.DataReferencia < limite && (todosOsLocais || idsLocais.Contains(movimento.IdLocal))
                          group movimento by movimento.IdItem into g
                          select new
                          {
                              IdItem = g.Key,
                              Quantidade = g.Sum(m => m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade),
                              Valor = g.Sum(m => m.Natureza == "ENTRADA" ? m.Valor : -m.Valor)
                          }).ToList().ToDictionary(s => s.IdItem);

            // What approved purchase orders still have to deliver, per item, when the filter asks
            // for it.
            var aReceber = new System.Collections.Generic.Dictionary<int, decimal>();
            if (filtro.IsIncluirComprasAReceber)
            {
                var aprovada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.APROVADA;
                var entregas = Db.GetTable<EntregaDeCompraEntity>();
                aReceber = (from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                            join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                            where ordem.Situacao == aprovada && item.IdItemDeEstoque != null
                            let recebida = entregas.Where(e => e.IdItemDeOrdemDeCompra == item.Id).Sum(e => (decimal?)e.Quantidade) ?? 0
                            where item.Quantidade > recebida
                            select new { IdItem = item.IdItemDeEstoque.Value, Saldo = item.Quantidade - recebida }).ToList()
                           .GroupBy(i => i.IdItem).ToDictionary(g => g.Key, g => g.Sum(i => i.Saldo));
            }

            var itens = (from item in Db.GetTable<ItemDeEstoqueEntity>()
                         join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         where todosOsGrupos || idsGrupos.Contains(item.IdGrupo)
                         orderby grupo.Nome, item.Nome
                         select new { item.Id, item.Nome, item.Ativo, item.IdTipo, item.EstoqueMinimo, IdGrupo = grupo.Id, NomeDoGrupo = grupo.Nome, unidade.Abreviatura }).ToList();

            var relatorio = new RelatorioDeEstoqueDTO { IdLocalDeArmazenagem = idsLocais.Count == 1 ? idsLocais[0] : null };
            foreach (var item in itens)
            {
                var temSaldo = saldos.TryGetValue(item.Id, out var saldo) && (saldo.Quantidade != 0 || saldo.Valor != 0);
                aReceber.TryGetValue(item.Id, out var quantidadeAReceber);
                if (!temSaldo && quantidadeAReceber == 0 && !(filtro.IsListarItensSemSaldo && item.Ativo))
                    continue;

                var quantidade = temSaldo ? saldo.Quantidade : 0m;
                var valor = temSaldo ? saldo.Valor : 0m;
                relatorio.Detalhes.Add(new RelatorioDeEstoqueDTO.Detalhe
                {
                    IdItemDeEstoque = item.Id,
                    NomeDoItemDeEstoque = item.Nome,
                    IdGrupoDeEstoque = item.IdGrupo,
                    NomeDoGrupoDeEstoque = item.NomeDoGrupo,
                    Unidade = item.Abreviatura,
                    IdTipo = item.IdTipo,
                    EstoqueMinimo = item.EstoqueMinimo,
                    Quantidade = quantidade,
                    QuantidadeAReceber = quantidadeAReceber,
                    Valor = valor,
                    CustoMedio = quantidade == 0 ? 0 : Math.Round(valor / quantidade, 4)
                });
            }
            return relatorio;
        }
    }
}
