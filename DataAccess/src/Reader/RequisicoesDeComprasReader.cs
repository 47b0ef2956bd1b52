/*
 * Builds a purchase requisition listing for one filter by running a fixed sequence of steps over
 * two shared fields: the stored filter and the result DTO whose Itens every step reads or
 * rewrites. The items are enriched with company and user names, the latest order and delivery
 * dates, and the approval and last alteration data. Each item is then given a purchase situation
 * and a delivery situation label. When the filter asks for it, items are dropped by those labels
 * before the fixed-asset links and the final normalisation run. The labels must exist before
 * filtering, and every lookup runs on the unfiltered list.
 */
using DataAccess.Context;
using Domain.interfaces;
using System.Linq;
using DataTransfer.DTO;
using DataAccess.DBView;
using Domain.entity;
using Domain.ContabilidadeGerencial;
using Domain.Administracao;

namespace DataAccess.Reader
{
    public partial class RequisicoesDeComprasReader : BasicReader
    {
        /// <summary>
        /// Repository used only for the company and user name lookups; the other data comes from Db
        /// tables.
        /// </summary>
        private readonly IRepositorio repositorio = new Repositorio();

        /// <summary>
        /// Stored by ListaRequisicoes so the private steps can read the filter flags without taking
        /// parameters.
        /// </summary>
        private FiltroDeRequisicoesDeComprasDTO filtro;
        /// <summary>
        /// Created once per reader instance, so every call to ListaRequisicoes works on this same
        /// DTO; the filter steps replace its Itens list.
        /// </summary>
        private readonly RequisicoesDeComprasDTO requisicoes = new RequisicoesDeComprasDTO();


        public RequisicoesDeComprasDTO ListaRequisicoes(FiltroDeRequisicoesDeComprasDTO filtro)
        {
            this.filtro = filtro;
            carregaRequisicoes();
            carregaEmpresas();
            carregaUsuarios();
            carregaOrdensDeCompra();
            carregaEntregas();
            carregaDatasDeAprovacaoAlteracao();
            atribuiSituacaoDaCompra();
            atribuiSituacaoDaEntrega();
            // Both filters compare the label strings set just above, so they must run after the
            // two atribui steps; when both run, an item has to pass both.
            if (filtro.IsFiltrarSituacoesDasCompras) filtraRequisicoesPorSituacaoDaCompra();
            if (filtro.IsFiltrarSituacoesDasEntregas) filtraRequisicoesPorSituacaoDaEntrega();
            carregaItensDeImobilizadoVinculados();
            requisicoes.Normaliza();
            return requisicoes;
        }


        private void carregaEmpresas()
        {
            // ToDictionary throws if two companies share an Id; an item whose IdEmpresa has no
            // match keeps its current NomeDaEmpresa.
            var empresas = repositorio.Empresas.ListaEmpresas().ToDictionary(e => e.Id);
            foreach (var item in requisicoes.Itens)
            {
                if (!empresas.ContainsKey(item.IdEmpresa)) continue;
                item.NomeDaEmpresa = empresas[item.IdEmpresa].Nome;
            }
        }

        private void carregaUsuarios()
        {
            // Same pattern as the companies: duplicate user Ids throw, and unmatched items keep
            // their current NomeDoUsuario.
            var usuarios = repositorio.Usuarios.ListaUsuarios().ToDictionary(u => u.Id);
            foreach (var item in requisicoes.Itens)
            {
                if (!usuarios.ContainsKey(item.IdUsuario)) continue;
                item.NomeDoUsuario = usuarios[item.IdUsuario].Nome;
            }
        }

        private void carregaOrdensDeCompra()
        {
            // Min and Max throw on an empty sequence, so this step and the two date loaders after
            // it return early when carregaRequisicoes left no items. The view is fetched over the
            // whole id range, which can include requisitions outside the list; unmatched rows are
            // simply ignored.
            if (!requisicoes.Itens.Any()) return;
            var menorIdRequisicao = requisicoes.Itens.Min(i => i.IdRequisicao);
            var maiorIdRequisicao = requisicoes.Itens.Max(i => i.IdRequisicao);
            // ToDictionary requires at most one view row per requisition id in the range,
            // otherwise it throws.
            var ultimaOrdemPorRequisicao = Db.GetTable<UltimaOrdemDeCompraPorRequisicaoDBView>()
                .Where(ultimaOrdem => ultimaOrdem.IdRequisicaoDeCompra >= menorIdRequisicao && ultimaOrdem.IdRequisicaoDeCompra <= maiorIdRequisicao)
                .ToDictionary(e => e.IdRequisicaoDeCompra);
            foreach (var item in requisicoes.Itens)
            {
                if (!ultimaOrdemPorRequisicao.ContainsKey(item.IdRequisicao)) continue;
                item.DataDaUltimaOrdem = ultimaOrdemPorRequisicao[item.IdRequisicao].DataDeElaboracao;
            }
        }

        private void carregaEntregas()
        {
            if (!requisicoes.Itens.Any()) return;
            var menorIdRequisicao = requisicoes.Itens.Min(i => i.IdRequisicao);
            var maiorIdRequisicao = requisicoes.Itens.Max(i => i.IdRequisicao);
            // Same range fetch as the orders, but over the last delivery view, and it copies
            // DataDeEntrega.
            var ultimaEntregaPorRequisicao = Db.GetTable<UltimaEntregaDeCompraPorRequisicaoDBView>()
                .Where(ultimaEntrega => ultimaEntrega.IdRequisicaoDeCompra >= menorIdRequisicao && ultimaEntrega.IdRequisicaoDeCompra <= maiorIdRequisicao)
                .ToDictionary(e => e.IdRequisicaoDeCompra);
            foreach (var item in requisicoes.Itens)
            {
                if (!ultimaEntregaPorRequisicao.ContainsKey(item.IdRequisicao)) continue;
                item.DataDaUltimaEntrega = ultimaEntregaPorRequisicao[item.IdRequisicao].DataDeEntrega;
            }
        }

        private void carregaDatasDeAprovacaoAlteracao()
        {
            if (!requisicoes.Itens.Any()) return;
            var menorIdRequisicao = requisicoes.Itens.Min(i => i.IdRequisicao);
            var maiorIdRequisicao = requisicoes.Itens.Max(i => i.IdRequisicao);
            // The screen and transaction names must match the stored text exactly, accents
            // included, or no dates are found.
            var transacoesRealizadas = Db.GetTable<TransacaoRealizada>()
                .Where(transacaoRealizada => transacaoRealizada.Tela == "REQUISIÇÕES DE COMPRAS"
                         && (transacaoRealizada.Transacao == "APROVAÇÃO" || transacaoRealizada.Transacao == "ALTERAÇÃO")
                         && transacaoRealizada.IdOrigem >= menorIdRequisicao && transacaoRealizada.IdOrigem <= maiorIdRequisicao)
                .Select(transacaoRealizada => new
                {
                    IdOrigem = transacaoRealizada.IdOrigem.Value,
                    IsAprovacao = transacaoRealizada.Transacao == "APROVAÇÃO",
                    IsAlteracao = transacaoRealizada.Transacao == "ALTERAÇÃO",
                    transacaoRealizada.DataEHora,
                    transacaoRealizada.NomeDoUsuario
                })
                .ToLookup(t => t.IdOrigem);
            // A lookup yields an empty sequence for a missing key, so a requisition with no
            // transactions gets null approval date, approver and alteration date.
            foreach (var item in requisicoes.Itens)
            {
                var transacoesDaRequisicao = transacoesRealizadas[item.IdRequisicao].OrderBy(t => t.DataEHora);
                // The earliest approval wins: with approvals at 09:00 and 11:00, the 09:00 time
                // and its user are used, while the alteration taken is the latest one.
                var transacaoDeAprovacao = transacoesDaRequisicao.FirstOrDefault(t => t.IsAprovacao);
                item.DataAprovacao = transacaoDeAprovacao?.DataEHora;
                item.NomeDoUsuarioAprovador = transacaoDeAprovacao?.NomeDoUsuario;
                item.DataUltimaAlteracao = transacoesDaRequisicao.LastOrDefault(t => t.IsAlteracao)?.DataEHora;
            }
        }


        /// <summary>
        /// The checks are ordered, so a manual closure overrides the counts. With NumeroDeItens 5,
        /// a requisition with 5 unapproved items is Não iniciada, one with 5 fully approved items
        /// is Concluída, and any other mix is Em andamento. A requisition with 0 items matches the
        /// second check and becomes Não iniciada.
        /// </summary>
        private void atribuiSituacaoDaCompra()
        {
            foreach (var item in requisicoes.Itens)
            {
                if (item.IsCompraEncerradaManualmente) item.SituacaoDaCompra = "Encerrada";
                else if (item.NumeroDeItensNaoAprovados == item.NumeroDeItens) item.SituacaoDaCompra = "Não iniciada";
                else if (item.NumeroDeItensTotalmenteAprovados == item.NumeroDeItens) item.SituacaoDaCompra = "Concluída";
                else item.SituacaoDaCompra = "Em andamento";
            }
        }

        /// <summary>
        /// Same precedence as the purchase situation, but it uses the not received and fully
        /// received counts.
        /// </summary>
        private void atribuiSituacaoDaEntrega()
        {
            foreach (var item in requisicoes.Itens)
            {
                if (item.IsCompraEncerradaManualmente) item.SituacaoDaEntrega = "Encerrada";
                else if (item.NumeroDeItensNaoRecebidos == item.NumeroDeItens) item.SituacaoDaEntrega = "Não iniciada";
                else if (item.NumeroDeItensTotalmenteRecebidos == item.NumeroDeItens) item.SituacaoDaEntrega = "Concluída";
                else item.SituacaoDaEntrega = "Em andamento";
            }
        }

        /// <summary>
        /// Keeps an item only when its label matches one of the flags that is set, so with all four
        /// flags off the list becomes empty.
        /// </summary>
        private void filtraRequisicoesPorSituacaoDaCompra()
        {
            var requisicoesFiltradas = requisicoes.Itens.Where(item =>
                ((filtro.IsConsiderarComprasNaoIniciadas && item.SituacaoDaCompra == "Não iniciada")
                    || (filtro.IsConsiderarComprasEmAndamento && item.SituacaoDaCompra == "Em andamento")
                    || (filtro.IsConsiderarComprasConcluidas && item.SituacaoDaCompra == "Concluída")
                    || (filtro.IsConsiderarComprasEncerradas && item.SituacaoDaCompra == "Encerrada")));
            requisicoes.Itens = requisicoesFiltradas.ToList();
        }

        /// <summary>
        /// Mirrors the purchase filter, using the delivery label and the four delivery flags.
        /// </summary>
        private void filtraRequisicoesPorSituacaoDaEntrega()
        {
            var requisicoesFiltradas = requisicoes.Itens.Where(item =>
                ((filtro.IsConsiderarEntregasNaoIniciadas && item.SituacaoDaEntrega == "Não iniciada")
                    || (filtro.IsConsiderarEntregasEmAndamento && item.SituacaoDaEntrega == "Em andamento")
                    || (filtro.IsConsiderarEntregasConcluidas && item.SituacaoDaEntrega == "Concluída")
                    || (filtro.IsConsiderarEntregasEncerradas && item.SituacaoDaEntrega == "Encerrada")));
            requisicoes.Itens = requisicoesFiltradas.ToList();
        }
    }
}
