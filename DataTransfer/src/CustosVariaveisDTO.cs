/*
 * Carries a variable-cost table as plain data: header values for a version and an accounting
 * account, a list of rows (ItemDTO) and a list of columns (ColunaDTO). The types hold no logic,
 * and both lists stay null until a caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class CustosVariaveisDTO
    {
        public Int32 IdVersao { get; set; }

        public Int32 IdContaContabil { get; set; }

        public String NomeDaContaContabil { get; set; }

        public String UnidadeDeArea { get; set; }

        public String UnidadeDeProducao { get; set; }

        public List<ItemDTO> Itens { get; set; }

        public List<ColunaDTO> Colunas { get; set; }

        public class ColunaDTO
        {
            public Int32 Index { get; set; }
            
            public Int32? IdItemDeEstoque { get; set; }
            
            public Int32? IdOperacao { get; set; }

            public String Descricao { get; set; }

            public String Unidade { get; set; }

            public Decimal Preco { get; set; }
        }

        public class ItemDTO
        {
            public Int32 IdLavoura { get; set; }

            public String NomeDoTalhao { get; set; }

            public String NomeDaCultura { get; set; }

            public String NomeDaVariedade { get; set; }

            public Decimal AreaDaLavoura { get; set; }

            /// <summary>
            /// Nullable entries let a cell hold no value, which is distinct from a value of zero.
            /// </summary>
            public Decimal?[] Coeficientes { get; set; }

            public Decimal CustoDaLavoura { get; set; }

            public Decimal CustoTotal { get; set; }
        }

    }

}
