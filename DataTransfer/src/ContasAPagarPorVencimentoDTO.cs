/*
 * Lists payables by due date for display: each row names the company, business unit and supplier
 * and carries the document, instalment and balance to pay.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ContasAPagarPorVencimentoDTO
    {
        /// <summary>
        /// Unlike most DTOs here, this list is not initialised, so it is null until assigned.
        /// </summary>
        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdContaAPagar { get; set; }
            public DateTime DataVencimento { get; set; }
            public string Tipo { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string NomeDaUnidadeDeNegocio { get; set; }
            public string NomeDoFornecedor { get; set; }
            public string NumeroDocumento { get; set; }
            public string NumeroParcela { get; set; }
            public decimal SaldoAPagar { get; set; }
        }
    }
}
