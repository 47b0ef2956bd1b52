/*
 * Describes moving an invoice entry to another reference date, keeping both dates, the company,
 * the document and notes.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AjusteDeCompetenciaDeNFDTO
    {
        public DateTime DataDeReferenciaAjustada { get; set; }
        public DateTime DataDeReferenciaOriginal { get; set; }
        public int IdEmpresa { get; set; }
        public int IdLancamento { get; set; }
        /// <summary>
        /// Carries the whole adjusted accounting entry rather than just an account and a value.
        /// </summary>
        public LancamentoContabilDTO LancamentoAjustado { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string NumeroDocumento { get; set; }
        public string Observacoes { get; set; }
    }
}
