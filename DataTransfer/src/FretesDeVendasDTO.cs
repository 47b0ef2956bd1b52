/*
 * Holds a list of sales freight rows, each flat data: company, issue date, number and series,
 * carrier, invoice, customer, net weight and net value, and closing and payment-authorization
 * references.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FretesDeVendasDTO
    {
        /// <summary> Transport bill of a sales invoice, with the invoice it carried. </summary>
        [AddINotifyPropertyChangedInterface]
        public class Frete
        {
            public int Id { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public DateTime DataDeEmissao { get; set; }
            /// <summary>
            /// Numero, IdTransportadora, IdNota, DataDeFechamento and IdAutorizacaoDePagamento are
            /// nullable, so null rather than zero marks an absent value.
            /// </summary>
            public int? Numero { get; set; }
            public string Serie { get; set; }
            public int? IdTransportadora { get; set; }
            public string NomeDaTransportadora { get; set; }
            public int? IdNota { get; set; }
            public string NumeroDaNotaFiscal { get; set; }
            public string NomeDoCliente { get; set; }
            public int PesoLiquido { get; set; }
            public decimal ValorTotalLiquido { get; set; }
            public DateTime? DataDeFechamento { get; set; }
            public int? IdAutorizacaoDePagamento { get; set; }
        }

        /// <summary>
        /// Null until assigned; callers create the list before adding rows.
        /// </summary>
        public List<Frete> Fretes { get; set; }
    }
}
