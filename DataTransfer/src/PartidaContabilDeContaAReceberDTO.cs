/*
 * Holds one accounting entry line linked to a receivable, with a required account and optional
 * client, business unit, cost center and rural property ids. Its side is stored as text, and
 * IsDebito and IsCredito match only the exact strings "DEBITO" and "CREDITO", so any other value
 * leaves both false.
 */
using System;

namespace DataTransfer.DTO
{
    public class PartidaContabilDeContaAReceberDTO
    {
        public int IdContaAReceber { get; set; }

        public int IdLancamento { get; set; }

        public int IdPartida { get; set; }

        public int IdContaContabil { get; set; }

        public int? IdClienteFornecedor { get; set; }

        public int? IdUnidadeDeNegocio { get; set; }

        public int? IdCentroDeCusto { get; set; }

        public int? IdImovelRural { get; set; }

        public string Natureza { get; set; }

        public Decimal Valor { get; set; }

        public bool IsDebito
        {
            get
            {
                return this.Natureza == "DEBITO";
            }
        }

        public bool IsCredito
        {
            get
            {
                return this.Natureza == "CREDITO";
            }
        }
    }
}
