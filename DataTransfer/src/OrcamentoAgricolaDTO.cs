/*
 * Carries a budget as plain data: a version id, two unit strings and a list of ItemDTO rows, each
 * with an account id, two descriptive strings and two decimal amounts, with no logic or
 * notifications.
 */
using System;
using System.Collections.Generic;
using Constants.VO;

namespace DataTransfer.DTO
{
    public class OrcamentoAgricolaDTO
    {
        public Int32 IdVersao { get; set; }

        public String UnidadeDeArea { get; set; }

        public String UnidadeDeProducao { get; set; }

        public List<ItemDTO> Itens { get; set; }

        public class ItemDTO
        {
            public Int32 IdConta { get; set; }

            public String TipoDeCustoVariavel { get; set; }

            public String Descricao { get; set; }

            public Decimal Valor { get; set; }

            public Decimal ValorPorUnidade { get; set; }
        }
    }
}
