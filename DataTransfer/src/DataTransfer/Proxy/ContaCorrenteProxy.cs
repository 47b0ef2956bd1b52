/*
 * A bank-account record marked for binary serialization, with plain auto-properties, no validation
 * and no change notification.
 */
using System;

namespace DataTransfer.Proxy
{
    [Serializable]
    public class ContaCorrenteProxy
    {
        public int Id { get; set; }
        public string Numero { get; set; }
        public string CodigoAgencia { get; set; }
        public string CodigoDoBanco { get; set; }
        public string CodigoDoCedente { get; set; }
        public string ProximoNossoNumero { get; set; }
    }
}
