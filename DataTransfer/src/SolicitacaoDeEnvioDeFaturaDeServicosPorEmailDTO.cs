/*
 * Request to email one invoice's documents to a client: recipients, file names of service
 * invoices, debit notes and receipts, and an optional bank slip file.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
    public class SolicitacaoDeEnvioDeFaturaDeServicosPorEmailDTO {

        public int IdFatura { get; set; }

        public int IdCliente { get; set; }

        public string NomeDoCliente { get; set; }

        public string Destinatarios { get; set; }

        public bool AtualizarCadastroDoCliente { get; set; }

        public List<string> NomesDosArquivoDeNotasFiscais { get; set; }

        public List<string> NomesDosArquivoDeNotasDeDebito { get; set; }

        public List<string> NomesDosArquivoDeRecibosDeServicos { get; set; }

        public bool EnviarBoletoBancario { get; set; }

        public string NomeDoArquivoDeBoleto { get; set; }

        /// <summary>
        /// The class has no DataContract, so DataContractSerializer writes every public property
        /// except this one.
        /// </summary>
        [IgnoreDataMember]
        public DataTransfer.DTO.BoletoBancarioDTO boleto { get; set; }
    }
}
