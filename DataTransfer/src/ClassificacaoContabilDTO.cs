using System.Collections.Generic;
using System.Linq;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// How an amount is spread over accounting dimensions: one item per account, business unit,
    /// cost center, client or supplier and rural property, each with its share of the value.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ClassificacaoContabilDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int? IdCentroDeCustos { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public int? IdContaContabil { get; set; }
            public int? IdImovelRural { get; set; }
            public int? IdUnidadeDeNegocio { get; set; }
            public decimal Valor { get; set; }

            public Item Clona()
            {
                return new Item
                {
                    IdCentroDeCustos = IdCentroDeCustos,
                    IdClienteFornecedor = IdClienteFornecedor,
                    IdContaContabil = IdContaContabil,
                    IdImovelRural = IdImovelRural,
                    IdUnidadeDeNegocio = IdUnidadeDeNegocio,
                    Valor = Valor
                };
            }
        }

        public int IdEmpresa { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();

        /// <summary>
        /// The sum of the items' values.
        /// </summary>
        public decimal ValorTotal => Itens == null ? 0.00M : Itens.Sum(i => i.Valor);

        /// <summary>
        /// A copy with copies of the items, in the same order.
        /// </summary>
        public ClassificacaoContabilDTO Clona()
        {
            return new ClassificacaoContabilDTO
            {
                IdEmpresa = IdEmpresa,
                Itens = Itens?.Select(i => i.Clona()).ToList()
            };
        }

        /// <summary>
        /// Puts on the last item whatever the items' sum lacks or exceeds to equal valor, as left by
        /// rounding each share.
        /// </summary>
        public void CorrigeDiferencaDeArredondamento(decimal valor)
        {
            var diferenca = valor - ValorTotal;
            if (diferenca != 0.00M && Itens.Count > 0)
                Itens[Itens.Count - 1].Valor += diferenca;
        }
    }
}
