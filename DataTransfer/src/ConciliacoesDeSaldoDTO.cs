/*
 * Carries a list of balance reconciliations, each with its id, a TimeStamp byte array, the current
 * account with its type and name, the empresa, an optional business unit, the user, an optional
 * date and the balance.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ConciliacoesDeSaldoDTO : DTOBase
    {
        public List<Item> Itens;

        public class Item
        {
            public int Id { get; set; }
            public byte[] TimeStamp { get; set; }
            public int IdContaCorrente { get; set; }
            public string TipoDeConta { get; set; }
            public string NomeDaContaCorrente { get; set; }
            public int IdEmpresa { get; set; }
            public int? IdUnidadeDeNegocio { get; set; }
            public int IdUsuario { get; set; }
            public DateTime? Data { get; set; }
            public decimal Saldo { get; set; }
        }
    }
}
