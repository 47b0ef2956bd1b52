/*
 * Describes how an amount is split into instalments: the due-date frequency, the instalment count,
 * the handling of non-business days and where a division remainder goes. The Is* properties are
 * read-only checks derived from those enums. Copia copies the stored settings, and Clona builds a
 * new instance from them.
 */
namespace DataTransfer.DTO
{
    using Constants.Enumeration;
    using System.Runtime.Serialization;

    public class RegraDeParcelamentoDTO
    {

        public FrequenciasDeVencimentosEnum FrequenciaDeVencimentos { get; set; }

        public int NumeroDeParcelas { get; set; }

        public FormasDeTratamentoDeDiasNaoUteisEnum FormaDeTratamentoDeDiasNaoUteis { get; set; }

        public FormasDeAjusteDeRestoDeDivisaoEnum FormaDeAjusteDeRestoDeDivisao { get; set; }

        /// <summary>
        /// IgnoreDataMember keeps these computed flags out of data-contract serialization, since
        /// they follow from the enum fields.
        /// </summary>
        [IgnoreDataMember]
        public bool IsVencimentoAVista => FrequenciaDeVencimentos == FrequenciasDeVencimentosEnum.AVista;

        [IgnoreDataMember]
        public bool IsAnteciparDiasNaoUteis => FormaDeTratamentoDeDiasNaoUteis == FormasDeTratamentoDeDiasNaoUteisEnum.Antecipar;

        [IgnoreDataMember]
        public bool IsPosteciparDiasNaoUteis => FormaDeTratamentoDeDiasNaoUteis == FormasDeTratamentoDeDiasNaoUteisEnum.Postecipar;

        [IgnoreDataMember]
        public bool IsManterDiasNaoUteis => FormaDeTratamentoDeDiasNaoUteis == FormasDeTratamentoDeDiasNaoUteisEnum.Manter;

        /// <summary>
        /// If the remainder setting matches neither AjustarPrimeiraParcela nor
        /// AjustarUltimaParcela, this flag and the next are both false.
        /// </summary>
        [IgnoreDataMember]
        public bool IsAjustarRestoNaPrimeiraParcela => FormaDeAjusteDeRestoDeDivisao == FormasDeAjusteDeRestoDeDivisaoEnum.AjustarPrimeiraParcela;

        [IgnoreDataMember]
        public bool IsAjustarRestoNaUltimaParcela => FormaDeAjusteDeRestoDeDivisao == FormasDeAjusteDeRestoDeDivisaoEnum.AjustarUltimaParcela;

        /// <summary>
        /// Copies only the four stored settings; the Is* flags follow from them, so destino reports
        /// the same flags afterwards.
        /// </summary>
        public static void Copia(RegraDeParcelamentoDTO origem, RegraDeParcelamentoDTO destino)
        {
            destino.FormaDeAjusteDeRestoDeDivisao = origem.FormaDeAjusteDeRestoDeDivisao;
            destino.FormaDeTratamentoDeDiasNaoUteis = origem.FormaDeTratamentoDeDiasNaoUteis;
            destino.FrequenciaDeVencimentos = origem.FrequenciaDeVencimentos;
            destino.NumeroDeParcelas = origem.NumeroDeParcelas;
        }

        /// <summary>
        /// Returns a new instance with the same four settings, so changes to the clone leave this
        /// one untouched.
        /// </summary>
        public RegraDeParcelamentoDTO Clona()
        {
            var clone = new RegraDeParcelamentoDTO();
            Copia(this, clone);
            return clone;
        }

    }
}
