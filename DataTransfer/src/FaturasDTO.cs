/*
 * Summary list of invoices with date, type, company, client, and gross and net totals. Itens
 * starts null. Produto is a separate per-item row that points back to its invoice through
 * IdFatura.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FaturasDTO
    {
        public List<Fatura> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Fatura
        {
            public int Id { get; set; }
            public DateTime DataDeEmissao { get; set; }
            public string TipoDeFatura { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public int IdCliente { get; set; }
            public string NomeDoCliente { get; set; }
            public decimal ValorTotalBruto { get; set; }
            public decimal ValorTotalLiquido { get; set; }
        }

        /// <summary>
        /// No property of FaturasDTO uses this class. Rows relate to a Fatura only by matching
        /// IdFatura against Fatura.Id.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Produto
        {
            public int IdFatura { get; set; }
            public string TipoDeOrigem { get; set; }
            public string Especificacao { get; set; }
            public decimal Quantidade { get; set; }
            public string UnidadeDeMedida { get; set; }
            public decimal PrecoUnitario { get; set; }
            public decimal ValorLiquido { get; set; }
        }
    }
}
