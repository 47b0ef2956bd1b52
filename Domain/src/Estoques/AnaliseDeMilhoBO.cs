/*
 * Holds one corn sample analysis as plain stored values, and one call overwrites them all from the
 * screen's DTO. No weight or percentage is computed or checked here; each percentage is kept
 * exactly as the DTO sends it. Any agreement between the weights and the percentages therefore
 * depends on whoever fills the DTO.
 */
using System;
using DataTransfer.DTO;

namespace Domain.Estoques
{
    /// <summary> Laboratory analysis of a corn sample (moisture, impurities, broken and damaged grains) of a supplier's load. </summary>
    public class AnaliseDeMilhoBO : BasicBO
    {
        public int IdEmpresa { get; set; }
        public string NumeroDaAmostra { get; set; }
        public DateTime DataEHora { get; set; }
        public int? IdFornecedor { get; set; }
        public string PlacaDoVeiculo { get; set; }
        /// <summary>
        /// Null when the analysis is not tied to a weighing; a null in the DTO is copied as is, so
        /// an update can also remove the link.
        /// </summary>
        public int? IdPesagem { get; set; }
        /// <summary>
        /// Weights of the sample's parts as the DTO sends them; the class neither adds them up nor
        /// compares them with the dirty or clean sample weight.
        /// </summary>
        public decimal PesoAmostraSuja { get; set; }
        public decimal PesoAmostraLimpa { get; set; }
        public decimal PesoImpurezas { get; set; }
        public decimal PesoQuebrados { get; set; }
        public decimal PesoCarunchados { get; set; }
        public decimal PesoArdidos { get; set; }
        public decimal PesoAvariados { get; set; }
        public decimal PesoArdidosEAvariados { get; set; }
        public decimal PesoSadiosQuebrados { get; set; }
        public decimal PesoGraosBons { get; set; }
        /// <summary>
        /// Percentages are stored next to the weights rather than derived from them, so changing a
        /// weight here leaves its percentage unchanged.
        /// </summary>
        public decimal PercentualUmidade { get; set; }
        public decimal PercentualAmostraSuja { get; set; }
        public decimal PercentualAmostraLimpa { get; set; }
        public decimal PercentualImpurezas { get; set; }
        public decimal PercentualQuebrados { get; set; }
        public decimal PercentualCarunchados { get; set; }
        public decimal PercentualArdidos { get; set; }
        public decimal PercentualAvariados { get; set; }
        public decimal PercentualArdidosEAvariados { get; set; }
        public decimal PercentualSadiosQuebrados { get; set; }
        public decimal PercentualGraosBons { get; set; }
        public int Tipo { get; set; }
        public string NumeroNotaFiscal { get; set; }
        public string Observacoes { get; set; }
        public string PrefixoDaBalanca { get; set; }
        /// <summary>
        /// A nullable ticket number, read together with the scale prefix above it; both are copied
        /// as given.
        /// </summary>
        public int? NumeroDoTicket { get; set; }

        /// <summary>
        /// Replaces every field from the DTO, nulls and zeros included, and leaves Id and the
        /// repository alone, so the same object can be updated again after it is saved.
        /// </summary>
        public void Atualiza(AnaliseDeMilhoDTO dto)
        {
            IdEmpresa = dto.IdEmpresa;
            NumeroDaAmostra = dto.NumeroDaAmostra;
            DataEHora = dto.DataEHora;
            IdFornecedor = dto.IdFornecedor;
            PlacaDoVeiculo = dto.PlacaDoVeiculo;
            IdPesagem = dto.IdPesagem;
            PesoAmostraSuja = dto.PesoAmostraSuja;
            PesoAmostraLimpa = dto.PesoAmostraLimpa;
            PesoImpurezas = dto.PesoImpurezas;
            PesoQuebrados = dto.PesoQuebrados;
            PesoCarunchados = dto.PesoCarunchados;
            PesoArdidos = dto.PesoArdidos;
            PesoAvariados = dto.PesoAvariados;
            PesoArdidosEAvariados = dto.PesoArdidosEAvariados;
            PesoSadiosQuebrados = dto.PesoSadiosQuebrados;
            PesoGraosBons = dto.PesoGraosBons;
            PercentualUmidade = dto.PercentualUmidade;
            PercentualAmostraSuja = dto.PercentualAmostraSuja;
            PercentualAmostraLimpa = dto.PercentualAmostraLimpa;
            PercentualImpurezas = dto.PercentualImpurezas;
            PercentualQuebrados = dto.PercentualQuebrados;
            PercentualCarunchados = dto.PercentualCarunchados;
            PercentualArdidos = dto.PercentualArdidos;
            PercentualAvariados = dto.PercentualAvariados;
            PercentualArdidosEAvariados = dto.PercentualArdidosEAvariados;
            PercentualSadiosQuebrados = dto.PercentualSadiosQuebrados;
            PercentualGraosBons = dto.PercentualGraosBons;
            Tipo = dto.Tipo;
            NumeroNotaFiscal = dto.NumeroNotaFiscal;
            Observacoes = dto.Observacoes;
            PrefixoDaBalanca = dto.PrefixoDaBalanca;
            NumeroDoTicket = dto.NumeroDoTicket;
        }
    }
}
