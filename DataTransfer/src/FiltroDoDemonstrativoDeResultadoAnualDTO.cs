/*
 * Filter for the annual result statement, holding a date range, year, scenario and currency ids,
 * free-text options, inclusion switches and four id lists. The lists start as empty lists, so
 * readers can enumerate them without a null check unless a caller assigns null.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoDemonstrativoDeResultadoAnualDTO
    {
        public bool ApenasDemaisCentrosDeCusto { get; set; }
        public bool ApenasDemaisProjetos { get; set; }
        /// <summary>
        /// CriterioDeApuracao, Grau and Ordem are plain strings that are not validated here, so any
        /// value a caller sets passes through unchanged.
        /// </summary>
        public string CriterioDeApuracao { get; set; }
        public DateTime DataFinal { get; set; }
        public DateTime DataInicial { get; set; }
        public string Grau { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdCenario { get; set; }
        public int IdMoeda { get; set; }
        public List<int> IdsCentrosDeCusto { get; set; } = new List<int>();
        public List<int> IdsEmpresas { get; set; } = new List<int>();
        public List<int> IdsProjetos { get; set; } = new List<int>();
        public List<int> IdsUnidadesDeNegocio { get; set; } = new List<int>();
        public bool IncluirLancamentosDeFechamento { get; set; }
        public bool IncluirLancamentosSemUnidadeDefinida { get; set; }
        public bool IncluirLancamentosTransitorios { get; set; }
        public bool IncluirProjecaoDeResultadosAgricolas { get; set; }
        public string Ordem { get; set; }
    }
}
