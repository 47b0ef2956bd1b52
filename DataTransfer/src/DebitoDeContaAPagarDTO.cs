using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The class is its own IEqualityComparer, so any instance can act as the comparer when
    /// collections of payable debits are deduplicated or looked up.
    /// </summary>
    public class DebitoDeContaAPagarDTO : IEqualityComparer<DebitoDeContaAPagarDTO>
    {
        #region Propriedades
        /// <summary>
        /// Obtém ou define o número do identificador único da conta a pagar.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public int IdContaAPagar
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
        /// Obtém ou define o nome do imóvel rural associado ao débito.
        /// </summary>
        public string NomeDoImovelRural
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
        /// Obtém ou define o histórico do lançamento contábil.
        /// </summary>
        /// <remarks>
        /// Esta propriedade é implementada através de um campo auto-implementado.
        /// </remarks>
        public string HistoricoDoLancamento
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
        public bool Equals(DebitoDeContaAPagarDTO item1, DebitoDeContaAPagarDTO item2)
        {
            // Two debits match when payable, entry and posting ids all agree. Names, histories and
            // Valor take no part in the match, and a null argument throws.
            return (item1.IdContaAPagar == item2.IdContaAPagar && item1.IdLancamento == item2.IdLancamento && item1.IdPartida == item2.IdPartida);
        }

        /// <summary>
        /// Obtém o código HASH.
        /// </summary>
        /// <param name="item">O objeto para o qual deseja-se obter o código HASH.</param>
        public int GetHashCode(DebitoDeContaAPagarDTO item)
        {
            // Uses the same three ids as Equals, so equal items always hash equally. XOR makes
            // collisions easy: (7,7,4) and (4,0,0) both give 4. A null item throws.
            return item.IdContaAPagar ^ item.IdLancamento ^ item.IdPartida;
        }
    }
}
