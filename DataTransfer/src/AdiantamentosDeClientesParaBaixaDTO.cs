/*
 * A company and customer together with a list of balances, each naming its company and customer,
 * with CNPJ, CPF and a value. Only the outer class carries the notification attribute.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AdiantamentosDeClientesParaBaixaDTO
    {
        public int IdEmpresa { get; set; }
        public int IdCliente { get; set; }
        public List<SaldoDTO> Saldos { get; set; }

        public class SaldoDTO
        {
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public int IdCliente { get; set; }
            public string NomeDoCliente { get; set; }
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
