/*
 * Holds one export record's company id, period dates, run date, system name, entry count and total
 * value, which Atualiza refreshes in one step from an ExportacaoContabilDTO.
 */
using System;
using DataTransfer.DTO;
using Infra;

namespace Domain.ContabilidadeGerencial
{
    public class ExportacaoContabilBO : BasicBO
    {
        public int IdEmpresa { get; set; }

        public DateTime DataDeRealizacao { get; set; }

        public DateTime DataInicial { get; set; }

        public DateTime DataFinal { get; set; }

        public string SistemaDeContabilidade { get; set; }

        public int NumeroDeLancamentos { get; set; }

        public decimal ValorTotal { get; set; }


        /// <summary>
        /// Copies all seven properties declared here from the DTO and leaves inherited BasicBO
        /// members as they were; nothing is validated, so a DataInicial later than DataFinal is
        /// kept as given, and a null DTO throws NullReferenceException.
        /// </summary>
        public void Atualiza(ExportacaoContabilDTO exportacaoDTO)
        {
            DataDeRealizacao = exportacaoDTO.DataDeRealizacao;
            DataFinal = exportacaoDTO.DataFinal;
            DataInicial = exportacaoDTO.DataInicial;
            IdEmpresa = exportacaoDTO.IdEmpresa;
            NumeroDeLancamentos = exportacaoDTO.NumeroDeLancamentos;
            SistemaDeContabilidade = exportacaoDTO.SistemaDeContabilidade;
            ValorTotal = exportacaoDTO.ValorTotal;
        }
    }
}
