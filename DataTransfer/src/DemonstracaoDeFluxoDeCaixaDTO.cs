/*
 * Nested shape for a cash flow statement: a list of groups, each holding a value and its own list
 * of accounts, plus an overall cash generation figure.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO {
    public class DemonstracaoDeFluxoDeCaixaDTO {
        /// <summary>
        /// Not initialised here, so it stays null until assigned.
        /// </summary>
        public List<GrupoDTO> Grupos { get; set; }
        public decimal ValorDaGeracaoDeCaixa { get; set; }

        public class GrupoDTO {
            public int Id { get; set; }
            public string Nome { get; set; }
            public decimal Valor { get; set; }

            public List<ContaDTO> Contas { get; set; }
        }

        public class ContaDTO {
            public int Id { get; set; }
            public string Nome { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
