/*
 * Carries what is returned to a fleet client for one service order: value, date, verification
 * code, invoice number and URL, the company, and three flags for parts only, services only, or
 * both.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RetornoClienteFrotasDTO
    {
        public int Id { get; set; }
        public int IdCliente { get; set; }
        public string NumeroDaOS { get; set; }
        public DateTime Data { get; set; }
        public decimal Valor { get; set; }
        public string CodigoDeVerificacao { get; set; }
        public int IdEmpresa { get; set; }
        public bool IsApenasPecas { get; set; }
        public bool IsApenasServicos { get; set; }
        public bool IsPecasEServicos { get; set; }
        public string NumeroNotaFiscal { get; set; }
        public string UrlNotaFiscal { get; set; }
    }
}
