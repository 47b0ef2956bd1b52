/*
 * Holds one service measurement against a purchase-order item, and sets its approval state
 * whenever Atualiza copies a DTO in. Logs and LogDaInclusao read this measurement's transaction
 * history from the repository on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Administracao;
using DataTransfer.DTO;
using Constants.VO;

namespace Domain.Compras
{
    /// <summary>
    /// Measurement of a service bought by purchase order. A measurement that takes the measured
    /// total beyond the contracted quantity waits for approval.
    /// </summary>
    public class MedicaoDeServicoBO : BasicBO
    {
        public int IdOrdemDeCompra { get; set; }
        public int IdItemDeOrdemDeCompra { get; set; }
        public DateTime DataDeRealizacao { get; set; }
        public decimal QuantidadeMedida { get; set; }
        public decimal PrecoUnitario { get; set; }
        public decimal ValorTotal { get; set; }
        public int Aprovacao { get; set; }
        public string Justificativa { get; set; }

        /// <summary> Every read queries the repository. </summary>
        public List<TransacaoRealizadaBO> Logs => repositorio.TransacoesRealizadas.ListaTransacoes("MEDIÇÕES DE SERVIÇOS", Id);
        /// <summary>
        /// Runs the repository query through Logs on each read, and returns null when no INCLUSÃO
        /// entry exists.
        /// </summary>
        public TransacaoRealizadaBO LogDaInclusao => Logs.FirstOrDefault(l => l.Transacao == "INCLUSÃO");

        public bool IsPendente => Aprovacao == SituacaoDeAprovacaoVO.Pendente.Codigo;
        public bool IsAprovada => Aprovacao == SituacaoDeAprovacaoVO.Aprovada.Codigo;

        public void Atualiza(MedicaoDeServicoDTO dto)
        {
            IdOrdemDeCompra = dto.IdOrdemDeCompra;
            IdItemDeOrdemDeCompra = dto.IdItemDeOrdemDeCompra;
            DataDeRealizacao = dto.DataDeRealizacao;
            QuantidadeMedida = dto.QuantidadeMedida;
            PrecoUnitario = dto.PrecoUnitario;
            ValorTotal = dto.ValorTotal;
            Justificativa = dto.Justificativa;
            // Uses a strict comparison. With 100 contracted, 70 in other measurements and 30 in
            // this one, the total reaches exactly 100 and is approved; 31 gives 101 and stays
            // pending. Each call recomputes the state from the DTO and replaces the earlier one.
            Aprovacao = dto.QuantidadeMedida + dto.QuantidadeDemaisMedicoes > dto.QuantidadeContratada
                ? SituacaoDeAprovacaoVO.Pendente.Codigo
                : SituacaoDeAprovacaoVO.Aprovada.Codigo;
        }
    }
}
