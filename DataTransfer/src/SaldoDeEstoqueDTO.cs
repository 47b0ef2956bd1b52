/*
 * Carries a stock balance for a location, item and optional lot on a reference date, and keeps the
 * average cost in step with quantity and value. A nested key type and its comparer let balances be
 * grouped by location, item and lot. A nested lot type carries lot data and has copy and clone
 * helpers.
 */
using System;
using System.Collections.Generic;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class SaldoDeEstoqueDTO
    {
        private decimal quantidade;
        private decimal valor;
        private DateTime dataReferencia;
        public int IdLocal { get; set; }
        public int IdItem { get; set; }
        public int? IdLote { get; set; }
        public DateTime DataReferencia
        {
            get { return dataReferencia; }
            // Relabels the date as UTC without shifting its clock value.
            set { dataReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }
        public decimal Quantidade
        {
            get { return quantidade; }
            set
            {
                quantidade = value;
                // Both setters recompute the cost, so the result does not depend on the order
                // Quantidade and Valor are set in. For example, value 10 and quantity 3 give
                // 3.3333, rounded to four places, and a quantity of zero gives 0 instead of
                // dividing by zero.
                CustoMedio = quantidade == 0 ? 0 : Math.Round(valor / quantidade, 4);
            }
        }

        public decimal Valor
        {
            get { return valor; }
            set
            {
                valor = value;
                CustoMedio = quantidade == 0 ? 0 : Math.Round(valor / quantidade, 4);
            }
        }
        /// <summary>
        /// The public setter works, but the next change to Quantidade or Valor overwrites it.
        /// </summary>
        public decimal CustoMedio { get; set; }

        public SaldoDeEstoqueDTO() {}

        public SaldoDeEstoqueDTO(int idLocal, int idItem, DateTime dataReferencia)
        {
            IdLocal = idLocal;
            IdItem = idItem;
            DataReferencia = dataReferencia;
        }
        public class ChaveLocalItem
        {
            private readonly int idLocal;
            private readonly int idItem;
            private readonly int? idLote;
            public ChaveLocalItem(int idLocal, int idItem, int? idLote)
            {
                this.idLocal = idLocal;
                this.idItem = idItem;
                this.idLote = idLote;
            }
            public class EqualityComparer: IEqualityComparer<ChaveLocalItem>
            {
                public bool Equals(ChaveLocalItem x, ChaveLocalItem y)
                {
                    bool local= x.idLocal == y.idLocal;
                    bool item = x.idItem == y.idItem;
                    // Two null lots match and two equal lot numbers match, but a null lot never
                    // matches a set one.
                    bool lote = (x.idLote == null && y.idLote == null) || x.idLote == y.idLote;
                    return local && item && lote;
                }

                public int GetHashCode(ChaveLocalItem x)
                {
                    // A null lot hashes like lot 0, which only causes a collision because Equals
                    // still tells them apart.
                    return x.idLocal ^ x.idItem ^ x.idLote.GetValueOrDefault().GetHashCode();
                }
            }
        }

        public LoteDTO Lote { get; set; }
        public class LoteDTO
        {
            private DateTime? dataDeValidade;
            public int Id { get; set; }
            public string Numero { get; set; }
            public DateTime? DataDeValidade
            {
                get { return dataDeValidade; }
                set { dataDeValidade = value.ToUtc(); }
            }

            /// <summary>
            /// Copies field by field into an existing instance, and the validity date passes
            /// through the destination's setter again.
            /// </summary>
            public static void Copia(LoteDTO origem, LoteDTO destino)
            {
                destino.DataDeValidade = origem.DataDeValidade;
                destino.Id = origem.Id;
                destino.Numero = origem.Numero;
            }

            public LoteDTO Clona()
            {
                var retorno = new LoteDTO();
                Copia(this, retorno);
                return retorno;
            }

        }
    }
}
