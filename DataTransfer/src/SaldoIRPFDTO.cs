/*
 * Carries nullable debit and credit values for one account of a company on a reference date.
 */
using System;

namespace DataTransfer.DTO
{
    public class SaldoIRPFDTO: DTOBase
    {
        public int IdEmpresa { get; set; }
        public DateTime DataDeReferencia { get; set; }
        public int IdConta { get; set; }
        public decimal? ValorDebito { get; set; }
        public decimal? ValorCredito { get; set; }
    }
}
