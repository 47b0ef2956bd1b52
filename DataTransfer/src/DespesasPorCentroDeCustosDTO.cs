/*
 * Carries a two-level result of Grupos, each holding its own Itens, where every Item carries a
 * decimal array of Valores; the classes only hold data and compute nothing.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class DespesasPorCentroDeCustosDTO : DTOBase
    {
        #region Properties

        public List<Grupo> Grupos { get; set; }

        #endregion

        #region Classes

        public class Grupo : DTOBase
        {
            #region Properties

            public int IdConta { get; set; }

            public int CodigoReduzido { get; set; }

            public string Classificacao { get; set; }

            public string Nome { get; set; }

            public List<Item> Itens { get; set; }

            #endregion
        }

        public class Item : DTOBase
        {
            #region Properties

            public int IdConta { get; set; }

            public int CodigoReduzido { get; set; }

            public string Classificacao { get; set; }

            public string Nome { get; set; }

            /// <summary>
            /// The array length is not fixed here, so whatever fills it decides how many values
            /// each Item holds.
            /// </summary>
            public decimal[] Valores { get; set; }

            #endregion
        }

        #endregion
    }
}
