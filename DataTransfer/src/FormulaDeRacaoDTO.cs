/*
 * Carries one formula record with its product, version, three dates, two percentages, user, and a
 * list of Item rows holding quantity, tolerance and cost values. Each date setter stores its value
 * with DateTime.SpecifyKind(..., Utc), which changes only the Kind and never the ticks. So a time
 * assigned here keeps its clock reading and is only labelled UTC.
 */
using Constants;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class FormulaDeRacaoDTO
    {
        public int Id { get; set; }
        public Byte[] TimeStamp { get; set; }
        public int IdProduto { get; set; }
        public int Versao { get; set; }
        private DateTime? dataDaAtivacao;
        public DateTime? DataDaAtivacao
        {
            get
            {
                return this.dataDaAtivacao;
            }
            set
            {
                // Null passes through unchanged. A value is relabelled rather than converted, so
                // 10:00 with Kind Local is stored as 10:00 with Kind Utc.
                this.dataDaAtivacao = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
            }
        }
        private DateTime? dataDaInativacao;
        public DateTime? DataDaInativacao
        {
            get
            {
                return this.dataDaInativacao;
            }
            set
            {
                this.dataDaInativacao = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
            }
        }
        private DateTime dataDaImplantacao;
        public DateTime DataDaImplantacao
        {
            get
            {
                return this.dataDaImplantacao;
            }
            set
            {
                // This property is not nullable, so even default(DateTime) comes back with Kind
                // Utc.
                this.dataDaImplantacao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }
        public decimal PercentagemMilhoSeco { get; set; }
        public decimal PercentagemMilhoUmido { get; set; }
        public string NomeDoProduto { get; set; }
        public int IdUsuario { get; set; }
        public string NomeDoUsuario { get; set; }
        /// <summary>
        /// There is no initializer, so Itens stays null until it is assigned.
        /// </summary>
        public List<Item> Itens { get; set; }

        public class Item
        {
            public int Id { get; set; }
            public int IdFormulaDeRacao { get; set; }
            public int IdProduto { get; set; }
            public string NomeDoProduto { get; set; }
            public decimal Quantidade { get; set; }
            public decimal Tolerancia { get; set; }
            public decimal CustoUnitario { get; set; }
            /// <summary>
            /// This is stored exactly as set. Nothing here derives it from Quantidade and
            /// CustoUnitario.
            /// </summary>
            public decimal CustoDoIngrediente { get; set; }
        }
    }
}
