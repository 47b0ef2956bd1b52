/*
 * Holds one row of an agricultural stock projection, tying a crop, business unit and company to a
 * set of stored quantities.
 */
#region Using directives

using System;

#endregion

namespace DataTransfer.DTO
{
    public class ProjecaoDeEstoqueAgricolaDTO
    {
        public Int32 IdCultura { get; set; }
        public String NomeDaCultura { get; set; }
        public Int32 IdUnidadeDeNegocio { get; set; }
        public String NomeDaUnidadeDeNegocio { get; set; }
        public Int32 IdEmpresa { get; set; }
        public String NomeDaEmpresa { get; set; }
        public Int32 QuantidadeEmEstoque { get; set; }
        public Int32 QuantidadeAColher { get; set; }
        public Int32 QuantidadeEmContratosDeVenda { get; set; }
        public Int32 QuantidadeEmOpcoesDeVenda { get; set; }
        /// <summary>
        /// QuantidadeFinalProjetada is a plain stored value; nothing here derives it from the other
        /// quantities, so whoever fills the row must set it.
        /// </summary>
        public Int32 QuantidadeFinalProjetada { get; set; }
        public Boolean IsTotal { get; set; }
    }
}
