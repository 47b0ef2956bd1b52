/*
 * Plain container with no change notification of its own: two ids and a name sit beside two
 * binding lists of the nested operation record, one for available operations and one for allocated
 * ones. Nothing here keeps the two lists disjoint or checks their contents.
 */
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class ComposicaoDeContaDeServicoDTO
    {
        private int idVersaoDeOrcamento;
        private int idContaContabil;
        private string nomeDaContaContabil;
        /// <summary>
        /// Neither list is created here, so both stay null until a caller assigns one, and adding
        /// to an unassigned list throws NullReferenceException.
        /// </summary>
        private BindingList<OperacaoDTO> operacoesDisponiveis;
        private BindingList<OperacaoDTO> operacoesAlocadas;

        public int IdVersaoDeOrcamento
        {
            get { return idVersaoDeOrcamento; }
            set { idVersaoDeOrcamento = value; }
        }

        public int IdContaContabil
        {
            get { return idContaContabil; }
            set { idContaContabil = value; }
        }

        public string NomeDaContaContabil
        {
            get { return nomeDaContaContabil; }
            set { nomeDaContaContabil = value; }
        }

        public BindingList<OperacaoDTO> OperacoesDisponiveis
        {
            get { return operacoesDisponiveis; }
            set { operacoesDisponiveis = value; }
        }

        public BindingList<OperacaoDTO> OperacoesAlocadas
        {
            get { return operacoesAlocadas; }
            set { operacoesAlocadas = value; }
        }

        /// <summary>
        /// Nested record without INotifyPropertyChanged, so editing an item's Preco or Nome inside
        /// a BindingList raises no ItemChanged event. Only adds, removes and replacements reach
        /// bound views.
        /// </summary>
        public class OperacaoDTO
        {
            private int idOperacao;
            private string nome;
            private string unidade;
            private decimal preco;

            public int IdOperacao
            {
                get { return idOperacao; }
                set { idOperacao = value; }
            }

            public string Nome
            {
                get { return nome; }
                set { nome = value; }
            }

            public string Unidade
            {
                get { return unidade; }
                set { unidade = value; }
            }

            public decimal Preco
            {
                get { return preco; }
                set { preco = value; }
            }
        }
    }
}
