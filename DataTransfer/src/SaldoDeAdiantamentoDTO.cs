/*
 * Carries an advance balance for one account, company and customer or supplier, storing its
 * last-advance date as UTC and building a fixed-width text key from the company and
 * customer/supplier ids.
 */
using System;

namespace DataTransfer.DTO
{
    public class SaldoDeAdiantamentoDTO
    {
        private DateTime? dataDoUltimoAdiantamento;
        public int IdContaAdiantamento { get; set; }
        public string NomeDaConta { get; set; }
        public string NomeDaEmpresa { get; set; }
        public decimal Saldo { get; set; }
        public DateTime? DataDoUltimoAdiantamento
        {
            get { return dataDoUltimoAdiantamento; }
            // SpecifyKind only relabels the kind and keeps the clock value; a null passes through
            // unchanged.
            set { dataDoUltimoAdiantamento = value == null ? value : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc); }
        }
        public string Situacao { get; set; }
        public string CaptionDaContaContabil { get; set; }
        public int IdEmpresa { get; set; }
        public int IdClienteFornecedor { get; set; }
        public decimal SaldoFluxoDeCaixa { get; set; }
        public string ChaveEmpresaClienteFornecedor 
        { 
            get
            {
                // The ids are zero-padded to 4 and 6 digits, so company 12 and party 345 give
                // "0012000345"; a wider id just lengthens its part.
                var chaveEmpresa = IdEmpresa.ToString("0000");
                var chaveClienteFornecedor = IdClienteFornecedor.ToString("000000");
                return chaveEmpresa + chaveClienteFornecedor;
            }
        }
    }
}
