/*
 * Plain data holder extending BasicBO: two strings and six boolean flags, each set independently,
 * with no checks or logic linking them.
 */
using Infra;

namespace Domain.ContabilidadeGerencial
{
    public class CfopBO : BasicBO
    {
        public string Nome { get; set; }

        public bool ForaDoEstado { get; set; }

        public bool UtilizavelEmNFSe { get; set; }

        public bool UtilizavelEmCTe { get; set; }

        public bool CreditoIcms { get; set; }

        public bool CreditoIcmsST { get; set; }

        public bool CreditoIpi { get; set; }

        public string Natureza { get; set; }
    }
}
