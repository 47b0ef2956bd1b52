/*
 * Defines nine kinds of operation, coded 1 to 9, that the application flags for approval. At type
 * initialization the instances are collected into a list and into the operacoesDic dictionary
 * keyed by code. Operacao turns a stored code back into its value and Operacoes returns the
 * complete list. Equality, hashing and both operators depend on Codigo alone.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class OperacaoAAprovarVO
    {
        #region Atributos

        public int Codigo { get; set; }

        public string Nome { get; set; }
        #endregion

        #region Operacoes

        public static OperacaoAAprovarVO AlteracaoDeVencimentoDeContaAPagar = new OperacaoAAprovarVO(1, "Alteração de vencimento de conta a pagar");
        public static OperacaoAAprovarVO AlteracaoDeVencimentoDeContaAReceber = new OperacaoAAprovarVO(2, "Alteração de vencimento de conta a receber");
        public static OperacaoAAprovarVO AlteracaoDeDuplicatasDeFaturaDeVenda = new OperacaoAAprovarVO(3, "Alteração de duplicatas de fatura de venda");
        public static OperacaoAAprovarVO AlteracaoDeDuplicatasDeNFDeVenda = new OperacaoAAprovarVO(4, "Alteração de duplicatas de NF de venda");
        public static OperacaoAAprovarVO VendaAInadimplente = new OperacaoAAprovarVO(5, "Venda a inadimplente");
        public static OperacaoAAprovarVO AjusteDeEstoque = new OperacaoAAprovarVO(6, "Ajuste de estoque");
        public static OperacaoAAprovarVO CompraSemOrdem = new OperacaoAAprovarVO(7, "Compra sem ordem");
        public static OperacaoAAprovarVO MedicaoAcimaDaContratada = new OperacaoAAprovarVO(8, "Medição acima da contratada");
        public static OperacaoAAprovarVO PagamentoDeTituloComAcrescimo = new OperacaoAAprovarVO(9, "Pagamento de título com acréscimo");

        /// <summary>
        /// Must stay after the instances: static initializers run in order, and an earlier list
        /// would store nulls that break the dictionary build below.
        /// </summary>
        private static readonly List<OperacaoAAprovarVO> operacoes = new List<OperacaoAAprovarVO>()
        {
            AlteracaoDeVencimentoDeContaAPagar, AlteracaoDeVencimentoDeContaAReceber, AlteracaoDeDuplicatasDeFaturaDeVenda, AlteracaoDeDuplicatasDeNFDeVenda,
            VendaAInadimplente, AjusteDeEstoque, CompraSemOrdem, MedicaoAcimaDaContratada, PagamentoDeTituloComAcrescimo
        };

        /// <summary>
        /// ToDictionary rejects duplicate keys, so a new entry must use an unused code, such as 10,
        /// or the type fails to initialize.
        /// </summary>
        private static readonly Dictionary<int, OperacaoAAprovarVO> operacoesDic = operacoes.ToDictionary(t => t.Codigo);
        #endregion

        #region Construtor

        /// <summary>
        /// Produces an instance with Codigo 0, which matches no listed operation until a code is
        /// set.
        /// </summary>
        public OperacaoAAprovarVO()
        {

        }

        private OperacaoAAprovarVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Codes outside 1 to 9 return null, so callers must handle a missing result.
        /// </summary>
        public static OperacaoAAprovarVO Operacao(int codigo)
        {
            return operacoesDic.ContainsKey(codigo) ? operacoesDic[codigo] : null;
        }

        /// <summary>
        /// Returns the list held by the type, in code order 1 through 9.
        /// </summary>
        public static List<OperacaoAAprovarVO> Operacoes()
        {
            return operacoes;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            // Since obj is typed object, this binds to reference equality rather than the operator
            // below.
            if (this == obj) return true;

            var outro = (obj as OperacaoAAprovarVO);
            // This test uses the overloaded operator, which goes through object.Equals and settles
            // the null case without calling back into Equals.
            if (outro == null) return false;

            // An instance with Codigo 6 equals AjusteDeEstoque regardless of its Nome.
            return Codigo == outro.Codigo;
        }

        public override int GetHashCode()
        {
            return Codigo.GetHashCode();
        }

        public static bool operator ==(OperacaoAAprovarVO left, OperacaoAAprovarVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(OperacaoAAprovarVO left, OperacaoAAprovarVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
