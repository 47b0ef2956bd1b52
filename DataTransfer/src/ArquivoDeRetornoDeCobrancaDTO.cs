/*
 * Plain data with no behaviour: file-level fields such as sequence, name, dates and user, plus a
 * list of nested Detalhe records, each holding an occurrence code, a payment flag and decimal
 * amounts.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ArquivoDeRetornoDeCobrancaDTO
    {
        public string Mensagem { get; set; }

        public int Id { get; set; }

        public int IdContaCorrente { get; set; }

        public int Sequencia { get; set; }

        public string Nome { get; set; }

        /// <summary>
        /// The recording date is kept as a string while the import date is a DateTime, so the two
        /// cannot be compared directly.
        /// </summary>
        public string DataDaGravacao { get; set; }

        public DateTime DataDaImportacao { get; set; }

        public int IdUsuario { get; set; }

        /// <summary>
        /// Detalhes is not initialised here and stays null until it is assigned.
        /// </summary>
        public List<Detalhe> Detalhes { get; set; }

        public class Detalhe
        {
            public string NossoNumero { get; set; }

            /// <summary>
            /// The occurrence and credit dates are raw strings, not parsed dates.
            /// </summary>
            public string DataDaOcorrencia { get; set; }

            public string DataDoCredito { get; set; }

            public bool IsPagamento { get; set; }

            public decimal ValorPrincipal { get; set; }

            public decimal ValorAbatimento { get; set; }

            public decimal ValorDesconto { get; set; }

            public decimal ValorMulta { get; set; }

            public decimal ValorJuros { get; set; }

            public decimal ValorOutrosAcrescimos { get; set; }

            public decimal ValorRecebido { get; set; }

            public string CodigoDaOcorrencia { get; set; }

            public string Descricao { get; set; }

            public int? IdTipo { get; set; }

            public string DescricaoDaOcorrencia { get; set; }

            public string Mensagem { get; set; }

            public string TipoDeOcorrenciaAcbr { get; set; }
        }
    }
}
