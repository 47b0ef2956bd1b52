using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Formas de pagamento definidas as ordens de servicos para o modulo de frotas
    /// </summary>
    public class FormasDePagamentoDeOrdensDeServicosFrotas
    {
        /// <summary>
        /// Opcoes exposes only this option.
        /// </summary>
        public const string Padrao = "Padrão";
        /// <summary>
        /// Pagamento faturado em 1 parcela
        /// </summary>
        public const string AVista = "A Vista";

        /// <summary>
        /// Single-payment terms, due after 30 or 60 days.
        /// </summary>
        public const string TrintaDias = "30 dias";

        public const string SessentaDias = "60 dias";

        /// <summary>
        /// Pagamento faturado em várias parcelas
        /// </summary>
        public const string TrintaSessentaNoventaDias = "30, 60 e 90 dias";

        /// <summary>
        /// Pagamento faturado em várias parcelas
        /// </summary>
        public const string VinteEOiteCinquentaESeisSessentaEQuantroDias = "28, 56 e 64 dias";

        /// <summary>
        /// A new list is built on each read. The other constants are not included in it.
        /// </summary>
        public static List<string> Opcoes { get { return new List<string>() { Padrao }; } }
    }
}
