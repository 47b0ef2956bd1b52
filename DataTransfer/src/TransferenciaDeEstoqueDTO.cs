/*
 * Describes one stock transfer of a stock item from an origin location to a destination location,
 * with a document number, quantity and a nested lot. Both date setters pass the value through
 * ToUtc before storing it. LoteDTO copies field by field and clones through that copy.
 */
using Infra.TypeExtension;
using System;
using System.Linq;

namespace DataTransfer.DTO
{
    public class TransferenciaDeEstoqueDTO
    {
        private DateTime dataDeReferencia;

        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        /// <summary>
        /// The conversion runs in the setter only, so the getter returns what ToUtc produced at
        /// assignment.
        /// </summary>
        public DateTime DataReferencia { get => dataDeReferencia; set => dataDeReferencia = value.ToUtc(); }

        public int IdLocalDeOrigem { get; set; }

        public string NomeDoLocalDeOrigem { get; set; }

        public int IdLocalDeDestino { get; set; }

        public string NomeDoLocalDeDestino { get; set; }

        public int IdItemDeEstoque { get; set; }

        public string NomeDoItemDeEstoque { get; set; }

        public LoteDTO Lote { get; set; }

        public string NumeroDocumento { get; set; }

        public decimal Quantidade { get; set; }

        public class LoteDTO
        {
            private DateTime? dataDeValidade;

            public int Id { get; set; }

            public byte[] TimeStamp { get; set; }

            public string Numero { get; set; }

            public DateTime? DataDeValidade { get => dataDeValidade; set => dataDeValidade = value.ToUtc(); }

            /// <summary>
            /// Both arguments must be non-null. TimeStamp is copied into a fresh array through
            /// ToArray, so later writes to one lot's array don't reach the other, and a null
            /// TimeStamp stays null. DataDeValidade goes through the destination's setter, so ToUtc
            /// runs on it again.
            /// </summary>
            public static void Copia(LoteDTO origem, LoteDTO destino)
            {
                destino.DataDeValidade = origem.DataDeValidade;
                destino.Id = origem.Id;
                destino.Numero = origem.Numero;
                destino.TimeStamp = origem.TimeStamp?.ToArray();
            }

            /// <summary>
            /// Builds a new lot and fills it through Copia, so the clone shares no TimeStamp array
            /// with this one.
            /// </summary>
            public LoteDTO Clona()
            {
                var novo = new LoteDTO();
                Copia(this, novo);
                return novo;
            }
        }
    }
}
