/*
 * Holds per-group lists of dated integer quantity arrays plus two id-keyed lookup dictionaries,
 * and fills in a running total for each item. The top-level CalculaQuantidadeAcumulada gives each
 * Grupo its own pass, so totals restart at zero for every group and grow in list order within it.
 * The nested classes are data contracts with short member names, and EmitDefaultValue false leaves
 * zero or null members out of the serialized output.
 */
using Constants.VO;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class RelatorioDeConsumoDeRacoesDTO : DTOBase
    {
        #region Properties

        public Dictionary<int, GenericoVO> CentrosDeCustos { get; set; }

        public Dictionary<int, Coluna> Colunas { get; set; }

        public List<Grupo> Grupos { get; set; }

        #endregion

        public void CalculaQuantidadeAcumulada()
        {
            foreach (var grupo in Grupos)
            {
                grupo.CalculaQuantidadeAcumulada();
            }
        }

        #region Classes

        [DataContract(Name = "DC161", Namespace = "")]
        public class Grupo
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdCentroDeCusto { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public List<Item> Itens { get; set; }

            /// <summary>
            /// Grupos, Itens and each Quantidade must be non-null, since a null Quantidade makes
            /// Sum throw. Example: Quantidade [2,3] then [4] gives 5 then 9.
            /// </summary>
            public void CalculaQuantidadeAcumulada()
            {
                int quantidadeAcumulada = 0;

                foreach (var item in Itens)
                {
                    // Sum uses checked arithmetic and throws OverflowException if one array's
                    // total exceeds the int range.
                    quantidadeAcumulada = quantidadeAcumulada + item.Quantidade.Sum();

                    item.QuantidadeAcumulada = quantidadeAcumulada;
                }
            }
        }

        [DataContract(Name = "DC162", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public DateTime DataDeReferencia { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int[] Quantidade { get; set; }

            /// <summary>
            /// CalculaQuantidadeAcumulada overwrites this, so any deserialized value is replaced
            /// when it runs.
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int QuantidadeAcumulada { get; set; }
        }

        [DataContract(Name = "DC163", Namespace = "")]
        public class Coluna
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeDoItemDeEstoque { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int Posicao { get; set; }

            public Coluna() { }

            public Coluna(int idItemDeEstoque, string nomeDoItemDeEstoque, int posicao)
            {
                IdItemDeEstoque = idItemDeEstoque;
                NomeDoItemDeEstoque = nomeDoItemDeEstoque;
                Posicao = posicao;
            }
        }

        #endregion
    }
}
