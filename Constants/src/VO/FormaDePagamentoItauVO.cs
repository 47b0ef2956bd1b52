/*
 * Defines twenty-five payment method values, each an integer code with a label. They are gathered
 * at type initialization into a list and an integer-keyed dictionary. Forma maps a numeric code to
 * its value and Formas returns the full set in declaration order. Equality and hashing follow
 * Codigo only, so a freshly built instance with code 45 stands for PixTransferencia.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class FormaDePagamentoItauVO
    {
        #region Atributos

        /// <summary>
        /// The code is an int, so a value such as 1 is stored without the leading zero that appears
        /// in its label "01 - ...".
        /// </summary>
        public int Codigo { get; set; }

        public string Nome { get; set; }
        #endregion

        #region Formas

        /// <summary>
        /// Labels for codes 1 through 13 start with a two-digit code prefix, while those from 16
        /// onward do not. To get the code, read Codigo rather than the label.
        /// </summary>
        public static FormaDePagamentoItauVO CreditoEmContaCorrenteProprioBanco = new FormaDePagamentoItauVO(1, "01 - Crédito em conta corrente no próprio banco");
        public static FormaDePagamentoItauVO ChequeAdministrativo = new FormaDePagamentoItauVO(2, "02 - Cheque administrativo");
        public static FormaDePagamentoItauVO DocC = new FormaDePagamentoItauVO(3, "03 - DOC C");
        public static FormaDePagamentoItauVO CreditoEmContaPoupancaProprioBanco = new FormaDePagamentoItauVO(5, "05 - Crédito em conta poupança no próprio banco");
        public static FormaDePagamentoItauVO CreditoEmContaCorrenteMesmaTitularidade = new FormaDePagamentoItauVO(6, "06 - Crédito em conta corrente de mesma titularidade");
        public static FormaDePagamentoItauVO DocD = new FormaDePagamentoItauVO(7, "07 - Doc D");
        public static FormaDePagamentoItauVO OrdemDePagamento = new FormaDePagamentoItauVO(10, "10 - Ordem de pagamento à disposição");
        public static FormaDePagamentoItauVO PagamentoDeConcessionarias = new FormaDePagamentoItauVO(13, "13 - Pagamento de concessionárias");
        public static FormaDePagamentoItauVO DarfNormal = new FormaDePagamentoItauVO(16, "DARF normal");
        public static FormaDePagamentoItauVO Gps = new FormaDePagamentoItauVO(17, "GPS - Guia da previdência social");
        public static FormaDePagamentoItauVO DarfSimples = new FormaDePagamentoItauVO(18, "Darf simles");
        public static FormaDePagamentoItauVO IptuIssOutrosTributosMunicipais = new FormaDePagamentoItauVO(19, "IPTU, ISS e outros tributos municipais");
        public static FormaDePagamentoItauVO Gare = new FormaDePagamentoItauVO(22, "GARE SP - ICMS");
        public static FormaDePagamentoItauVO Ipva = new FormaDePagamentoItauVO(25, "IPVA");
        public static FormaDePagamentoItauVO Dpvat = new FormaDePagamentoItauVO(27, "DPVAT");
        public static FormaDePagamentoItauVO TitulosProprioBanco = new FormaDePagamentoItauVO(30, "Pagamento de títulos em cobrança no próprio banco");
        public static FormaDePagamentoItauVO TitulosOutrosBancos = new FormaDePagamentoItauVO(31, "Pagamento de títulos em cobrança em outros bancos");
        public static FormaDePagamentoItauVO NotaFiscal = new FormaDePagamentoItauVO(32, "Nota fiscal - liquidação eletrônica");
        public static FormaDePagamentoItauVO Fgts = new FormaDePagamentoItauVO(35, "FGTS");
        public static FormaDePagamentoItauVO TedOutroTitular = new FormaDePagamentoItauVO(41, "TED - Outro titular");
        public static FormaDePagamentoItauVO TedMesmoTitular = new FormaDePagamentoItauVO(43, "TED - Mesmo titular");
        public static FormaDePagamentoItauVO PixTransferencia = new FormaDePagamentoItauVO(45, "Pix transferência");
        public static FormaDePagamentoItauVO PixQrCode = new FormaDePagamentoItauVO(47, "Pix QR Code");
        public static FormaDePagamentoItauVO CartaoSalario = new FormaDePagamentoItauVO(60, "Cartão salário");
        public static FormaDePagamentoItauVO GnreTributosComCodigoDeBarras = new FormaDePagamentoItauVO(91, "GNRE e tributos com código de barras");

        /// <summary>
        /// The codes in this list have gaps: 4, 8, 9, 11 and 12 are among the numbers with no
        /// entry. The list must come after the instances, since static initializers run in order
        /// and an earlier list would contain nulls.
        /// </summary>
        private static readonly List<FormaDePagamentoItauVO> formas = new List<FormaDePagamentoItauVO>()
        {
            CreditoEmContaCorrenteProprioBanco, ChequeAdministrativo, DocC, CreditoEmContaPoupancaProprioBanco,
            CreditoEmContaCorrenteMesmaTitularidade, DocD, OrdemDePagamento, PagamentoDeConcessionarias,
            DarfNormal, Gps, DarfSimples, IptuIssOutrosTributosMunicipais, Gare, Ipva, Dpvat, TitulosProprioBanco,
            TitulosOutrosBancos, NotaFiscal, Fgts, TedOutroTitular, TedMesmoTitular, PixTransferencia, PixQrCode,
            CartaoSalario, GnreTributosComCodigoDeBarras
        };

        /// <summary>
        /// If two entries share a code, ToDictionary throws and the type cannot initialize.
        /// </summary>
        private static readonly Dictionary<int, FormaDePagamentoItauVO> dicionario = formas.ToDictionary(t => t.Codigo);
        #endregion

        #region Construtor

        /// <summary>
        /// Creates an instance with Codigo 0 and no label. No listed method uses 0, so it equals
        /// none of them until a code is assigned.
        /// </summary>
        public FormaDePagamentoItauVO()
        {

        }

        private FormaDePagamentoItauVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Codes inside the range but unused, such as 4 or 9, return null just like codes far
        /// outside it.
        /// </summary>
        public static FormaDePagamentoItauVO Forma(int codigo)
        {
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }

        /// <summary>
        /// The returned list is the same instance held by the type, not a copy.
        /// </summary>
        public static List<FormaDePagamentoItauVO> Formas()
        {
            return formas;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            // With obj typed as object, this is a reference check that bypasses the overloaded
            // operator.
            if (this == obj) return true;

            var outro = (obj as FormaDePagamentoItauVO);
            // The operator calls object.Equals, which returns false for a non-null outro against
            // null without calling back into Equals.
            if (outro == null) return false;

            // Labels are not compared, so two instances with code 31 are equal even if their names
            // differ.
            return Codigo == outro.Codigo;
        }

        public override int GetHashCode()
        {
            // Int32 hashes to its own value, so code 91 hashes to 91.
            return Codigo.GetHashCode();
        }

        public static bool operator ==(FormaDePagamentoItauVO left, FormaDePagamentoItauVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(FormaDePagamentoItauVO left, FormaDePagamentoItauVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
