using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The class is its own IEqualityComparer, so any instance can serve as the comparer for sets,
    /// dictionaries or Distinct over these credits.
    /// </summary>
    public class CreditoDeContaAReceberDTO : IEqualityComparer<CreditoDeContaAReceberDTO>
    {
        #region Propriedades
        /// <summary>
        /// Obtém ou define o número do identificador único da conta a receber.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int IdContaAReceber
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o número do identificador único do lançamento contábil.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int IdLancamento
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o número do identificador único da partida contábil.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int IdPartida
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o número do identificador único da conta contábil.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int IdContaContabil
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o número do identificador único do cliente/fornecedor.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int? IdClienteFornecedor
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o número do identificador único da unidade de negócio.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int? IdUnidadeDeNegocio
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o número do identificador único do centro de custo.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int? IdCentroDeCusto
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o número do identificador único do imóvel rural.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int? IdImovelRural
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o número do documento do lançamento contábil.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public string NumeroDocumento
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o histórico da partida contábil.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public string Historico
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define o valor do lançamento.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public decimal Valor
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Verifica se dois objetos são iguais.
        /// </summary>
        /// <param name="item1">O primeiro objeto a ser comparado.</param>
        /// <param name="item2">O segundo objeto a ser comparado.</param>
        public bool Equals(CreditoDeContaAReceberDTO item1, CreditoDeContaAReceberDTO item2)
        {
            // Identity is the triple of receivable, entry and posting ids; account, amount and
            // text fields are ignored. Both arguments must be non-null, since a null one throws
            // when its properties are read.
            return (item1.IdContaAReceber == item2.IdContaAReceber && item1.IdLancamento == item2.IdLancamento && item1.IdPartida == item2.IdPartida);
        }

        /// <summary>
        /// Obtém o código HASH.
        /// </summary>
        /// <param name="item">O objeto para o qual deseja-se obter o código HASH.</param>
        public int GetHashCode(CreditoDeContaAReceberDTO item)
        {
            // XOR of the three ids stays consistent with Equals because it uses the same fields.
            // Different triples can still collide: (1,2,3) and (5,5,0) both hash to 0. A null item
            // throws.
            return item.IdContaAReceber ^ item.IdLancamento ^ item.IdPartida;
        }
    }
}
