/*
 * Holds a filter made of five IsFiltrar switches, a company id list, an emission period and twelve
 * IsConsiderar flags in three groups of four. Each Situacoes property turns one group of flags
 * into a newly built list of status strings on every read. Copia assigns all nineteen settable
 * properties from one instance to another, and Clona builds a fresh instance through Copia.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDeRequisicoesDeComprasDTO
    {
        public bool IsFiltrarEmpresas { get; set; }
        public bool IsFiltrarPeriodoDeEmissao { get; set; }
        public bool IsFiltrarSituacoesDasRequisicoes { get; set; }
        public bool IsFiltrarSituacoesDasCompras { get; set; }
        public bool IsFiltrarSituacoesDasEntregas { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public BasicPeriodoDTO PeriodoDeEmissao { get; set; }

        public bool IsConsiderarAguardandoAprovacao { get; set; }
        public bool IsConsiderarAprovadas { get; set; }
        public bool IsConsiderarReprovadas { get; set; }
        public bool IsConsiderarCanceladas { get; set; }

        public bool IsConsiderarComprasNaoIniciadas { get; set; }
        public bool IsConsiderarComprasEmAndamento { get; set; }
        public bool IsConsiderarComprasConcluidas { get; set; }
        public bool IsConsiderarComprasEncerradas { get; set; }

        public bool IsConsiderarEntregasNaoIniciadas { get; set; }
        public bool IsConsiderarEntregasEmAndamento { get; set; }
        public bool IsConsiderarEntregasConcluidas { get; set; }
        public bool IsConsiderarEntregasEncerradas { get; set; }

        /// <summary>
        /// Builds a new list on each read, in a fixed order. For example, with Aprovadas and
        /// Canceladas set, it returns ["Aprovada", "Cancelada"]; with no flags set, it returns an
        /// empty list, not null. It does not look at IsFiltrarSituacoesDasRequisicoes, so flagged
        /// strings come back even when that switch is off.
        /// </summary>
        public List<string> SituacoesDasRequisicoes
        {
            get
            {
                List<string> situacoes = new List<string>();
                if(IsConsiderarAguardandoAprovacao) situacoes.Add("Aguardando aprovação");
                if(IsConsiderarAprovadas) situacoes.Add("Aprovada");
                if(IsConsiderarReprovadas) situacoes.Add("Reprovada");
                if(IsConsiderarCanceladas) situacoes.Add("Cancelada");
                return situacoes;
            }
        }
        /// <summary>
        /// Uses the same strings as SituacoesDasEntregas, so a value alone does not show which
        /// group it came from.
        /// </summary>
        public List<string> SituacoesDasCompras
        {
            get
            {
                List<string> situacoes = new List<string>();
                if(IsConsiderarComprasNaoIniciadas) situacoes.Add("Não iniciada");
                if(IsConsiderarComprasEmAndamento) situacoes.Add("Em andamento");
                if(IsConsiderarComprasConcluidas) situacoes.Add("Concluída");
                if(IsConsiderarComprasEncerradas) situacoes.Add("Encerrada");
                return situacoes;
            }
        }
        /// <summary>
        /// Editing the returned list does not change the flags, because each read builds a new
        /// list.
        /// </summary>
        public List<string> SituacoesDasEntregas
        {
            get
            {
                List<string> situacoes = new List<string>();
                if(IsConsiderarEntregasNaoIniciadas) situacoes.Add("Não iniciada");
                if(IsConsiderarEntregasEmAndamento) situacoes.Add("Em andamento");
                if(IsConsiderarEntregasConcluidas) situacoes.Add("Concluída");
                if(IsConsiderarEntregasEncerradas) situacoes.Add("Encerrada");
                return situacoes;
            }
        }

        /// <summary>
        /// origem, destino, origem.IdsEmpresas and origem.PeriodoDeEmissao must be non-null. ToList
        /// throws ArgumentNullException on a null list, and Clone on a null period throws
        /// NullReferenceException. In either case, destino already has the five IsFiltrar switches
        /// overwritten. The Situacoes lists need no copying because they are computed from the
        /// flags.
        /// </summary>
        public static void Copia(FiltroDeRequisicoesDeComprasDTO origem, FiltroDeRequisicoesDeComprasDTO destino)
        {
            destino.IsFiltrarEmpresas = origem.IsFiltrarEmpresas;
            destino.IsFiltrarPeriodoDeEmissao = origem.IsFiltrarPeriodoDeEmissao;
            destino.IsFiltrarSituacoesDasCompras = origem.IsFiltrarSituacoesDasCompras;
            destino.IsFiltrarSituacoesDasEntregas = origem.IsFiltrarSituacoesDasEntregas;
            destino.IsFiltrarSituacoesDasRequisicoes = origem.IsFiltrarSituacoesDasRequisicoes;
            // ToList gives destino its own list, so adding or removing ids on one side does not
            // show up in the other.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.PeriodoDeEmissao = origem.PeriodoDeEmissao.Clone();
            destino.IsConsiderarAguardandoAprovacao = origem.IsConsiderarAguardandoAprovacao;
            destino.IsConsiderarAprovadas = origem.IsConsiderarAprovadas;
            destino.IsConsiderarReprovadas = origem.IsConsiderarReprovadas;
            destino.IsConsiderarCanceladas = origem.IsConsiderarCanceladas;
            destino.IsConsiderarComprasConcluidas = origem.IsConsiderarComprasConcluidas;
            destino.IsConsiderarComprasEmAndamento = origem.IsConsiderarComprasEmAndamento;
            destino.IsConsiderarComprasNaoIniciadas = origem.IsConsiderarComprasNaoIniciadas;
            destino.IsConsiderarComprasEncerradas = origem.IsConsiderarComprasEncerradas;
            destino.IsConsiderarEntregasConcluidas = origem.IsConsiderarEntregasConcluidas;
            destino.IsConsiderarEntregasEmAndamento = origem.IsConsiderarEntregasEmAndamento;
            destino.IsConsiderarEntregasNaoIniciadas = origem.IsConsiderarEntregasNaoIniciadas;
            destino.IsConsiderarEntregasEncerradas = origem.IsConsiderarEntregasEncerradas;
        }

        /// <summary>
        /// Starts from a default instance and fills it through Copia, so it has the same non-null
        /// requirements on this instance's IdsEmpresas and PeriodoDeEmissao.
        /// </summary>
        public FiltroDeRequisicoesDeComprasDTO Clona()
        {
            FiltroDeRequisicoesDeComprasDTO clone = new FiltroDeRequisicoesDeComprasDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
