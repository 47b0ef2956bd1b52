/*
 * Carries fixed-asset items for depreciation, together with the lookup lists of categories, cost
 * centres, accounts, companies and business units used to choose their values. Each item holds
 * both the ids and the display names of its links, so it can be shown without a lookup. Every list
 * starts empty.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class DepreciacoesDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int Id { get; set; }
            public string Codigo { get; set; }
            public string Descricao { get; set; }
            public DateTime DataDeAquisicao { get; set; }
            public decimal ValorDeAquisicao { get; set; }
            public string FrequenciaDeDepreciacao { get; set; }
            /// <summary>
            /// VidaUtil and TaxaDeValorResidual are nullable, so an item can be stored before its
            /// depreciation terms are known; this class does not decide how a null is treated.
            /// </summary>
            public int? VidaUtil { get; set; }
            public decimal? TaxaDeValorResidual { get; set; }
            public string ClassificacaoDaContaContabilDepreciacao { get; set; }
            public string ClassificacaoDaContaContabilImobilizado { get; set; }
            /// <summary>
            /// The depreciation account's code and id are nullable, but the fixed-asset account's
            /// are not, so only the fixed-asset account is required for every item.
            /// </summary>
            public int? CodigoReduzidoDaContaContabilDepreciacao { get; set; }
            public int CodigoReduzidoDaContaContabilImobilizado { get; set; }
            public int IdCategoria { get; set; }
            public int? IdCentroDeCustoDepreciacao { get; set; }
            public int? IdContaContabilDepreciacao { get; set; }
            public int IdContaContabilImobilizado { get; set; }
            public int IdEmpresa { get; set; }
            public int? IdUnidadeDeNegocio { get; set; }
            public string NomeDaCategoria { get; set; }
            public string NomeDaContaContabilDepreciacao { get; set; }
            public string NomeDaContaContabilImobilizado { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string NomeDaUnidadeDeNegocio { get; set; }
            public string NomeDoCentroDeCustoDepreciacao { get; set; }
        }

        public List<GenericoVO> Categorias { get; set; } = new List<GenericoVO>();
        public List<GenericoVO> CentrosDeCustos { get; set; } = new List<GenericoVO>();
        /// <summary>
        /// Accounts use ContaContabilVO, while the other lookups use GenericoVO.
        /// </summary>
        public List<ContaContabilVO> ContasContabeis { get; set; } = new List<ContaContabilVO>();
        public List<GenericoVO> Empresas { get; set; } = new List<GenericoVO>();
        public List<Item> Itens { get; set; } = new List<Item>();
        public List<GenericoVO> UnidadesDeNegocio { get; set; } = new List<GenericoVO>();
    }
}
