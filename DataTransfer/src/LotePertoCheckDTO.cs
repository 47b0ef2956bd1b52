using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Serializable covers the whole batch, so each ChequeAEmitirDTO in Cheques must also be
    /// serializable. The baud rate is kept as a string.
    /// </summary>
    [Serializable]
    public class LotePertoCheckDTO
    {
        /// <summary>
        /// Porta Serial pela qual será transmitido os dados
        /// </summary>
        public String NomeDaPortaSerial { get; set; }

        /// <summary>
        /// Taxa de transmissao pela porta serial selecionada
        /// </summary>
        public String TaxaDeTransmissaoNaPortaSerial { get; set; }

        /// <summary>
        /// Agencia do cheque do eLetromatico
        /// </summary>
        public String Localidade { get; set; }

        /// <summary>
        /// Banco lido do cheque
        /// </summary>
        public String CodigoDoBanco { get; set; }

        /// <summary>
        /// Lote transmitido via porta serial para o eMITRAC
        /// </summary>
        public List<ChequeAEmitirDTO> Cheques { get; set; }
    }
}
