using System;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Boleto Bancario DTO
    /// </summary>
    public class BoletoBancarioDTO
    {
        /// <summary>
        /// Always UTC-kinded, because it is only written through the DataDoDocumento setter.
        /// </summary>
        private DateTime dataDoDocumento;

        /// <summary>
        /// Always UTC-kinded, because it is only written through the DataDeVencimento setter.
        /// </summary>
        private DateTime dataDeVencimento;

        /// <summary>
        /// Gets or sets the beneficiario final.
        /// </summary>
        /// <value>The beneficiario final.</value>
        public BeneficiarioFinalDTO BeneficiarioFinal { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the identifier conta corrente.
        /// </summary>
        /// <value>The identifier conta corrente.</value>
        public int IdContaCorrente { get; set; }

        /// <summary>
        /// Gets or sets the identifier nota fiscal.
        /// </summary>
        /// <value>The identifier nota fiscal.</value>
        public int IdNotaFiscal { get; set; }

        /// <summary>
        /// Gets or sets the identifier fatura.
        /// </summary>
        /// <value>The identifier fatura.</value>
        public int? IdFatura { get; set; }

        /// <summary>
        /// Gets or sets the identifier empresa.
        /// </summary>
        /// <value>The identifier empresa.</value>
        public int IdEmpresa { get; set; }

        /// <summary>
        /// Gets or sets the codigo do banco.
        /// </summary>
        /// <value>The codigo do banco.</value>
        public string CodigoDoBanco { get; set; }

        /// <summary>
        /// Gets or sets the codigo da agencia.
        /// </summary>
        /// <value>The codigo da agencia.</value>
        public string CodigoDaAgencia { get; set; }

        /// <summary>
        /// Gets or sets the numero da conta corrente.
        /// </summary>
        /// <value>The numero da conta corrente.</value>
        public string NumeroDaContaCorrente { get; set; }

        /// <summary>
        /// Gets or sets the codigo do cedente.
        /// </summary>
        /// <value>The codigo do cedente.</value>
        public string CodigoDoCedente { get; set; }

        /// <summary>
        /// Gets or sets the nosso numero.
        /// </summary>
        /// <value>The nosso numero.</value>
        public string NossoNumero { get; set; }

        /// <summary>
        /// Gets or sets the nosso numero completo.
        /// </summary>
        /// <value>The Nosso Numero.</value>
        public string NossoNumeroCompleto { get; set; }

        /// <summary>
        /// Gets or sets the identifier conta a receber.
        /// </summary>
        /// <value>The identifier conta a receber.</value>
        public int IdContaAReceber { get; set; }

        /// <summary>
        /// Gets or sets the numero documento.
        /// </summary>
        /// <value>The numero documento.</value>
        public string NumeroDocumento { get; set; }

        /// <summary>
        /// Gets or sets the numero parcela.
        /// </summary>
        /// <value>The numero parcela.</value>
        public string NumeroParcela { get; set; }

        /// <summary>
        /// Gets or sets the demonstrativo.
        /// </summary>
        /// <value>The demonstrativo.</value>
        public string Demonstrativo { get; set; }

        /// <summary>
        /// Gets or sets the nome do sacado.
        /// </summary>
        /// <value>The nome do sacado.</value>
        public string NomeDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the cnpj do sacado.
        /// </summary>
        /// <value>The cnpj do sacado.</value>
        public string CNPJDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the cpf do sacado.
        /// </summary>
        /// <value>The cpf do sacado.</value>
        public string CPFDoSacado { get; set; }

        /// <summary>
        /// Gets the cnpj cpf do sacado.
        /// </summary>
        /// <value>The cnpj cpf do sacado.</value>
        public string CNPJCPFDoSacado
        {
            // The CNPJ wins whenever it is non-null, even when it is an empty string, so an empty
            // CNPJ hides a filled CPF. The result is null only when both are null. This property
            // is read-only and derived, so it is always set through CNPJDoSacado or CPFDoSacado.
            get => CNPJDoSacado ?? CPFDoSacado;
        }

        /// <summary>
        /// Gets or sets the endereco do sacado.
        /// </summary>
        /// <value>The endereco do sacado.</value>
        public string EnderecoDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the bairro do sacado.
        /// </summary>
        /// <value>The bairro do sacado.</value>
        public string BairroDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the cidade do sacado.
        /// </summary>
        /// <value>The cidade do sacado.</value>
        public string CidadeDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the estado do sacado.
        /// </summary>
        /// <value>The estado do sacado.</value>
        public string EstadoDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the cep do sacado.
        /// </summary>
        /// <value>The cep do sacado.</value>
        public string CepDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the data do documento.
        /// </summary>
        /// <value>The data do documento.</value>
        public DateTime DataDoDocumento
        {
            // Returns the stored value unchanged; the UTC kind was applied on write.
            get => dataDoDocumento;
            // Relabels the kind as UTC without shifting the clock time, so the calendar date shown
            // on the slip stays as entered. A default DateTime stays at its minimum value.
            set => dataDoDocumento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        /// <summary>
        /// Gets or sets the data de vencimento.
        /// </summary>
        /// <value>The data de vencimento.</value>
        public DateTime DataDeVencimento
        {
            // Returns the stored value unchanged; the UTC kind was applied on write.
            get => dataDeVencimento;
            // Same relabelling as the document date, so the due date keeps its entered day instead
            // of moving across a midnight boundary through time-zone conversion.
            set => dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        /// <summary>
        /// Gets or sets the valor.
        /// </summary>
        /// <value>The valor.</value>
        public decimal Valor { get; set; }

        /// <summary>
        /// Gets or sets the valor abatimento.
        /// </summary>
        /// <value>The valor abatimento.</value>
        public decimal ValorAbatimento { get; set; }

        /// <summary>
        /// Gets or sets the valor desconto.
        /// </summary>
        /// <value>The valor desconto.</value>
        public decimal ValorDesconto { get; set; }

        /// <summary>
        /// Gets or sets the valor multa.
        /// </summary>
        /// <value>The valor multa.</value>
        public decimal ValorMulta { get; set; }

        /// <summary>
        /// Gets or sets the valor juros.
        /// </summary>
        /// <value>The valor juros.</value>
        public decimal ValorJuros { get; set; }

        /// <summary>
        /// Gets or sets the valor outros acrescimos.
        /// </summary>
        /// <value>The valor outros acrescimos.</value>
        public decimal ValorOutrosAcrescimos { get; set; }

        /// <summary>
        /// Gets or sets the valor final.
        /// </summary>
        /// <value>The valor final.</value>
        public decimal ValorFinal { get; set; }

        /// <summary>
        /// Gets or sets the aceite.
        /// </summary>
        /// <value>The aceite.</value>
        public string Aceite { get; set; }

        /// <summary>
        /// Gets or sets the tipo de documento.
        /// </summary>
        /// <value>The tipo de documento.</value>
        public string TipoDeDocumento { get; set; }

        /// <summary>
        /// Gets or sets the instrucoes caixa.
        /// </summary>
        /// <value>The instrucoes caixa.</value>
        public string InstrucoesCaixa { get; set; }

        /// <summary>
        /// Gets or sets the nome logotipo.
        /// </summary>
        /// <value>The nome logotipo.</value>
        public string NomeLogotipo { get; set; }

        /// <summary>
        /// Gets or sets the situacao de registro.
        /// </summary>
        /// <value>The situacao de registro.</value>
        public string SituacaoDeRegistro { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is protestar.
        /// </summary>
        /// <value><c>true</c> if this instance is protestar; otherwise, <c>false</c>.</value>
        public bool IsProtestar { get; set; }

        /// <summary>
        /// Gets or sets the dias protesto.
        /// </summary>
        /// <value>The dias protesto.</value>
        public int DiasProtesto { get; set; }

        /// <summary>
        /// Gets or sets the codigo carteira cobranca.
        /// </summary>
        /// <value>The codigo carteira cobranca.</value>
        public string CodigoDaCarteiraDeCobranca { get; set; }

        /// <summary>
        /// Gets or sets the logradouro do sacado.
        /// </summary>
        /// <value>The logradouro do sacado.</value>
        public string LogradouroDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the numero do endereco do sacado.
        /// </summary>
        /// <value>The numero do endereco do sacado.</value>
        public string NumeroDoEnderecoDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the complemento do endereco do sacado.
        /// </summary>
        /// <value>The complemento do endereco do sacado.</value>
        public string ComplementoDoEnderecoDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the nome do municipio do sacado.
        /// </summary>
        /// <value>The nome do municipio do sacado.</value>
        public string NomeDoMunicipioDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the sigla do estado do sacado.
        /// </summary>
        /// <value>The sigla do estado do sacado.</value>
        public string SiglaDoEstadoDoSacado { get; set; }

        /// <summary>
        /// Gets or sets the email do sacado.
        /// </summary>
        /// <value>The email do sacado.</value>
        public string EmailDoSacado { get; set; }
    }
}
