using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Agrupa os números do documento (número do boleto) usados nos boletos bancários que o sistema já registrou no banco de dados.
    /// </summary>
    [DataContract]
    public class NossoNumeroDeBoletosBancariosDTO
    {
        #region Data properties:

        /// <summary>
        /// A lista dos dados de cada um dos boletos pesquisados:
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<Boleto> Boletos { get; set; }

        #endregion

        #region Classe(s) interna(s):

        /// <summary>
        /// An entry of Boletos that pairs the stored id of an issued slip with its complete number.
        /// The number is kept as a string rather than a numeric type.
        /// </summary>
        public class Boleto
        {
            #region Data properties:

            /// <summary>
            /// O id do boleto 
            /// </summary>
            [DataMember]
            public int Id { get; set; }

            /// <summary>
            /// O número do boleto completo.
            /// </summary>
            [DataMember]
            public string NossoNumeroCompleto { get; set; }

            #endregion
        }

        #endregion
    }
}
