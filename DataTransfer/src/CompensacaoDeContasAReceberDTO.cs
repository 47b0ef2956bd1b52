using Infra;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Enumera os dados necessário na aba AdicionarCheques da janela de compensação de contas a receber.
    /// </summary>
    [DataContract]
    public class CompensacaoDeContasAReceberDTO
    {
        /// <summary>
        /// Backing field for DataDaBaixa. It only ever receives values passed through ToUtc, so the
        /// getter returns the stored value without converting again. If the property is never
        /// assigned, the field keeps default(DateTime).
        /// </summary>
        private DateTime dataDaBaixa;

        #region Classe(s) interna(s):

        /// <summary>
        /// Identifies the company and client whose advance account is drawn on. It matters only
        /// when receivables are offset against an advance balance. It has no DataContract
        /// attribute, so all its public properties are serialized.
        /// </summary>
        public class AdiantamentoInfo
        {
            /// <summary>
            /// Id da empresa para na qual o adiantamento foi dado.
            /// </summary>
            public int IdEmpresa { get ; set ; }
            /// <summary>
            /// Id do cliente para o qual o adiantamento foi feito.
            /// </summary>
            public int IdCliente { get; set; }
            
        }

        #endregion

        #region Data properties:

        /// <summary>
        /// A data em que a baixa será dada.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime DataDaBaixa
        {
            get
            {
                return this.dataDaBaixa;
            }
            set
            {
                // The conversion runs on every assignment, including deserialization, because the
                // DataMember sits on the property and not on the field. IsRequired makes a payload
                // without this date fail to deserialize.
                this.dataDaBaixa = value.ToUtc();
            }
        }

        /// <summary>
        /// O nome da empresa a qual as contas a receber serão compensadas.
        /// </summary>
        [DataMember]
        public string NomeDaEmpresa { get; set; }

        /// <summary>
        /// O nome do cliente cujas contas a receber serão compensadas.
        /// </summary>
        [DataMember]
        public string NomeDoCliente { get; set; }

        /// <summary>
        /// O saldo atual na conta de adiantamentos, caso se estejam compensando contas a receber com o saldo de adiantamentos do cliente.
        /// </summary>
        [DataMember]
        public decimal SaldoAtual { get; set; }

        /// <summary>
        /// O total do valor das contas a receber a serem compensadas.
        /// </summary>
        [DataMember]
        public decimal ValorTotalDosTitulos { get; set; }

        /// <summary>
        /// O saldo na conta de adiantamento que restará assim que esse recebimento fosse efetivado.
        /// </summary>
        [DataMember]
        public decimal SaldoAposABaixa { get; set; }
        

        /// <summary>
        /// Dados do adiantamento no caso compensação de contas a receber com adiantamento
        /// </summary>
        [DataMember]
        public AdiantamentoInfo Adiantamento { get; set; }


        /// <summary>
        /// A lista das contas a receber a serem compensadas.
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<Recebimento> Recebimentos { get; set; }

        #endregion

        /// <summary>
        /// Carrega os dados de um título (conta a receber) num recebimento (baixa) feito no momento da compensação.
        /// </summary>
        [DataContract]
        public class Recebimento
        {
            /// <summary>
            /// Backing field for DataVencimento, with the same rule as dataDaBaixa: values enter
            /// only through ToUtc, and it stays default(DateTime) until assigned.
            /// </summary>
            private DateTime dataVencimento;

            #region Data properties

            /// <summary>
            /// O id da conta a receber em questão.
            /// </summary>
            [DataMember]
            public int IdContaAReceber { get; set; }

            /// <summary>
            /// A data de vencimento do título (conta a receber).
            /// </summary>
            [DataMember]
            public DateTime DataVencimento
            {
                get
                {
                    return this.dataVencimento;
                }
                set
                {
                    // Incoming due dates, whether from the caller or from the serializer, are
                    // normalized here, so comparisons with DataDaBaixa happen on the same UTC
                    // basis.
                    this.dataVencimento = value.ToUtc();
                }
            }

            /// <summary>
            /// O número do documento da conta a receber ao qual essa baixa se refere.
            /// </summary>
            [DataMember]
            public string NumeroDocumento { get; set; }

            /// <summary>
            /// O número da parcela da conta a receber ao qual essa baixa se refere.
            /// </summary>
            [DataMember]
            public string NumeroParcela { get; set; }

            /// <summary>
            /// (Original) O valor principal da conta a receber.
            /// </summary>
            [DataMember]
            public decimal ValorPrincipal { get; set; }
            /// <summary>
            /// O valor do desconto, dado ao título durante a baixa. Se esse valor for zero, não há desconto no título sendo recebido.
            /// </summary>
            [DataMember]
            public decimal ValorDoDesconto { get; set ; }
            /// <summary>
            /// O valor pro recebimento. Significa o valor principal menos o total do desconto, mais os juros e multa.
            /// </summary>
            [DataMember]
            public decimal ValorParaRecebimento { get; set; }

            #endregion
        }
    }
}
