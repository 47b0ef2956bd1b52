/*
 * One accrual-period adjustment of an accounting entry: the original and adjusted reference dates,
 * with the company, account, optional business unit, document and value shown by id and name.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AjusteDeCompetenciaDTO
    {
        public DateTime DataDeReferenciaAjustada { get; set; }
        public DateTime DataDeReferenciaOriginal { get; set; }
        public int Id { get; set; }
        public int IdContaContabil { get; set; }
        public int IdEmpresa { get; set; }
        public int IdLancamento { get; set; }
        /// <summary>
        /// Only the business unit is optional; the account, company and entry ids are plain ints.
        /// </summary>
        public int? IdUnidadeDeNegocio { get; set; }
        public string NomeDaContaContabil { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string NomeDaUnidadeDeNegocio { get; set; }
        public string NumeroDocumento { get; set; }
        public string Observacoes { get; set; }
        public decimal Valor { get; set; }
    }
}
