/*
 * Plain data holder with auto-properties only and no change tracking, pairing company, stock item
 * and business unit identifiers and a year with an end date and a decimal quantity.
 */
using System;

namespace DataTransfer.DTO
{
    public class SumarioDeVendasPorAnoDeBalancoDTO
    {
        public int IdEmpresa
        {
            get;
            set;
        }

        public int IdItemDeEstoque
        {
            get;
            set;
        }

        public int IdUnidadeDeNegocio
        {
            get;
            set;
        }

        public int AnoDeBalanco
        {
            get;
            set;
        }

        public DateTime DataFinal
        {
            get;
            set;
        }

        public decimal Quantidade
        {
            get;
            set;
        }
    }
}
