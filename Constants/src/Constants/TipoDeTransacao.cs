/*
 * Holds the uppercase Portuguese labels that name kinds of transaction, each a public string
 * constant on a single class. Unlike most sibling classes it builds no list, so callers reference
 * members one by one. Because these are const fields, C# copies each value into every assembly
 * that uses it. A changed value reaches those assemblies only after they are rebuilt.
 */
namespace Constants.Constants
{
    /// <summary>
    /// Values are full text with accents and spaces, such as "INCLUSÃO". Default string equality is
    /// ordinal and case-sensitive, so "INCLUSAO" or "Inclusão" does not equal Inclusao.
    /// </summary>
    public class TipoDeTransacao
    {
        
        public const string Todas = "TODAS";
        public const string Inclusao = "INCLUSÃO";
        public const string Alteracao = "ALTERAÇÃO";
        public const string Exclusao = "EXCLUSÃO";
        public const string Aprovacao = "APROVAÇÃO";
        public const string Reprovacao = "REPROVAÇÃO";
        public const string SolicitacaoDeProvidencias = "SOLICITAÇÃO DE PROVIDÊNCIAS";
        public const string Indeferimento = "INDEFERIMENTO";
        public const string Pagamento = "PAGAMENTO";
        public const string Recebimento = "RECEBIMENTO";
        public const string Cancelamento = "CANCELAMENTO";
        public const string ReversaoDeCancelamento = "REVERSÃO DE CANCELAMENTO";
        public const string Encerramento = "ENCERRAMENTO";
        public const string ReversaoDoEncerramento = "REVERSÃO DO ENCERRAMENTO";
        public const string Fechamento = "FECHAMENTO";
        public const string EnvioPorEmail = "ENVIO POR E-MAIL";
        public const string AlteracaoDePreferencias = "ALTERAÇÃO DE PREFERÊNCIAS";
        /// <summary>
        /// The stored text carries a qualifier the member name lacks. Conciliacao is "CONCILIAÇÃO
        /// DE SALDO", so comparing against the bare word "CONCILIAÇÃO" gives false.
        /// </summary>
        public const string Conciliacao = "CONCILIAÇÃO DE SALDO";
        public const string ExclusaoDeConciliacao = "EXCLUSÃO DE CONCILIAÇÃO";
        public const string Transferencia = "TRANSFERÊNCIA";
        public const string Atualizacao = "ATUALIZAÇÃO";
        public const string Ativacao = "ATIVAÇÃO";
        public const string RegistroDeProducao = "REGISTRO DE PRODUÇÃO";
        public const string Estorno = "ESTORNO";
        public const string ExclusaoDoRegistroDeProducao = "EXCLUSÃO DO REGISTRO DE PRODUÇÃO";
        public const string Desativacao = "DESATIVAÇÃO";
        public const string Desdobramento = "DESDOBRAMENTO";
        public const string Copia = "CÓPIA";
        public const string Baixa = "BAIXA";
        public const string BaixaPorContaDeAdiantamento = "BAIXA POR CONTA DE ADIANTAMENTO";
        public const string CancelamentoDeBaixa = "CANCELAMENTO DE BAIXA";
        public const string Embarque = "EMBARQUE";
        public const string Entrega = "ENTREGA";
        public const string ReversaoDeEmbarque = "REVERSÃO DE EMBARQUE";
        public const string ReversaoDeEntrega = "REVERSÃO DE ENTREGA";
        public const string Emissao = "EMISSÃO";
        public const string Exportacao = "EXPORTAÇÃO";
        public const string Consolidacao = "CONSOLIDAÇÃO";
        public const string ImplantacaoDeSaldo = "IMPLANTAÇÃO DE SALDO";
        /// <summary>
        /// These two values are phrased as "REGISTRADO COMO PAGO" and "REGISTRADO COMO NÃO PAGO"
        /// rather than echoing the member names, so look them up by value when searching text.
        /// </summary>
        public const string RegistroDePagamento = "REGISTRADO COMO PAGO";
        public const string RegistroDeNaoPagamento = "REGISTRADO COMO NÃO PAGO";
        public const string Reabertura = "REABERTURA";
        public const string AlteracaoSenha = "ALTERAÇÃO DE SENHA";
        /// <summary>
        /// Both authorization values abbreviate payment as "PGTO", and the cancellation form also
        /// drops "DE". Text spelled with "PAGAMENTO" does not match either one.
        /// </summary>
        public const string AutorizacaoDePagamento = "AUTORIZAÇÃO DE PGTO";
        public const string CancelamentoDeAutorizacaoDePagamento = "CANCELAMENTO AUTORIZAÇÃO PGTO";
        public const string Ajuste = "AJUSTE";
        public const string Retirada = "RETIRADA";
        public const string Devolucao = "DEVOLUÇÃO";
        public const string Recalculo = "RECÁLCULO";
        public const string ExclusaoDeLancamentoContabil = "EXCLUSÃO DE LANÇAMENTO CONTÁBIL";
        public const string AlteracaoDeFormula = "ALTERAÇÃO DE FÓRMULA";
        public const string Login = "LOGIN";
        public const string Logoff = "LOGOFF";
        public const string CriacaoDeLoteDeRPS = "CRIAÇÃO DE LOTE DE RPS";
        public const string VinculacaoComContaAPagar = "VINCULAÇÃO COM CONTA A PAGAR";
        public const string ExclusaoDeContaAPagar = "EXCLUSÃO DE CONTA A PAGAR";
        public const string Atribuicao = "ATRIBUIÇÃO";
        public const string RemocaoAtribuicao = "REMOÇÃO DE ATRIBUIÇÃO";
        public const string AlteracaoDeSituacao = "ALTERAÇÃO DE SITUAÇÃO";
        public const string AlteracaoDeVencimento = "ALTERAÇÃO DE VENCIMENTO";
        public const string Vinculacao = "VINCULAÇÃO";
        public const string VinculacaoComContratoDeFinanciamento = "VINCULAÇÃO COM CONTRATO DE FINANCIAMENTO";
        public const string Desvinculacao = "DESVINCULAÇÃO";
        /// <summary>
        /// The value names "FATURÁVEIS RECORRENTES", which the member name shortens to Recorrentes.
        /// </summary>
        public const string GeracaoDeRecorrentes = "GERAÇÃO DE FATURÁVEIS RECORRENTES";
        public const string AutorizacaoDeFaturamento = "AUTORIZAÇÃO DE FATURAMENTO";
        public const string DesautorizacaoDeFaturamento = "DESAUTORIZAÇÃO DE FATURAMENTO";
        /// <summary>
        /// Compensacao here is "COMPENSAÇÃO COM FATURAMENTO ANTECIPADO". It is a different string
        /// from TiposDeContasCorrentes.Compensacao, which is "COMPENSAÇÃO", and the two never
        /// compare equal.
        /// </summary>
        public const string Compensacao = "COMPENSAÇÃO COM FATURAMENTO ANTECIPADO";
        public const string EmissaoDeBoletoBancario = "EMISSÃO DE BOLETO BANCÁRIO";
        public const string EnvioDeBoletoBancario = "ENVIO DE BOLETO BANCÁRIO";
        public const string Upload = "UPLOAD";
        public const string Bloqueio = "BLOQUEIO";
        public const string Desbloqueio = "DESBLOQUEIO";
        public const string AlteraDeDataDeReferencia = "ALTERAÇÃO DE DATA REFERÊNCIA";
        /// <summary>
        /// CAMBIO is written without an accent in both exchange-fixing values. Keep the spelling
        /// exactly as it stands, because equality checks compare every character.
        /// </summary>
        public const string FixacaoDeCambio = "FIXAÇÃO DE CAMBIO";
        public const string CancelamentoDaFixacaoDeCambio = "CANCELAMENTO DA FIXAÇÃO DE CAMBIO";
        public const string ZeramentoDeHorimetroOdometro = "ZERAMENTO DE HORIMETRO/ODÔMETRO";
        public const string ImportacaoDeArquivo = "IMPORTAÇÃO DE ARQUIVO";
        public const string VinculacaoComModeloDeNFDeServicos = "VINCULAÇÃO COM MODELO DE NF DE SERVIÇOS";
        public const string Calculo = "CÁLCULO";
        public const string LancamentoDeQuebrasTecnicas = "LANÇAMENTO DE QUEBRAS TÉCNICAS";
        public const string ExclusaoDeQuebrasTecnicas = "EXCLUSÃO DE QUEBRAS TÉCNICAS";
        public const string TransferenciaDeRetencao = "TRANSFERÊNCIA DE RETENÇÃO";
        public const string ExclusaoDeTransferenciaDeRetencao = "EXCLUSÃO DE TRANSFERÊNCIA DE RETENÇÃO";
        /// <summary>
        /// One label covers both granting and revoking permissions: "ATRIBUIÇÃO/REVOGAÇÃO DE
        /// PERMISSÕES", with the slash part of the value.
        /// </summary>
        public const string AtribuicaoDePermissoes = "ATRIBUIÇÃO/REVOGAÇÃO DE PERMISSÕES";
        public const string Lancamento = "LANÇAMENTO";
        public const string ExclusaoDeMovimentos = "EXCLUSÃO DE MOVIMENTOS";
        public const string DefinicaoDeRequisitos = "DEFINIÇÃO DE REQUISITOS";
        public const string Segmentacao = "SEGMENTAÇÃO";
        public const string Consulta = "CONSULTA";
        public const string Listagem = "LISTAGEM";
        /// <summary>
        /// The four invoice link values abbreviate the invoice as "NF", while the member names
        /// spell out Nota.
        /// </summary>
        public const string VinculacaoANotaDeFornecedor = "VINCULAÇÃO A NF DE FORNECEDOR";
        public const string DesvinculacaoDeNotaDeFornecedor = "DESVINCULAÇÃO DE NF DE FORNECEDOR";
        public const string VinculacaoANotaDeSaida = "VINCULAÇÃO A NF DE SAÍDA";
        public const string DesvinculacaoDeNotaDeSaida = "DESVINCULAÇÃO DE NF DE SAÍDA";
        public const string CriacaoDeSequencia = "CRIAÇÃO DE SEQUÊNCIA";
        public const string NotificacaoPorEmail = "NOTIFICAÇÃO POR E-MAIL";
        public const string Homologacao = "HOMOLOGAÇÃO";
        public const string SolicitacaoDeAprovacao = "SOLICITAÇÃO DE APROVAÇÃO";
        public const string Contabilizacao = "CONTABILIZAÇÃO";
        public const string ManifestacaoDoDestinatario = "MANIFESTAÇÃO DO DESTINATÁRIO";
        public const string ExportacaoDePagamentos = "EXPORTAÇÃO DE PAGAMENTOS";
        public const string ExportacaoDeRecebimentos = "EXPORTAÇÃO DE RECEBIMENTOS";
        public const string Faturamento = "FATURAMENTO";
        public const string ApontamentoDeMaoDeObra = "APONTAMENTO DE MÃO DE OBRA";
        public const string Transmissao = "TRANSMISSÃO";
        public const string Rejeicao = "REJEIÇÃO";
        public const string AutorizacaoDeUso = "AUTORIZAÇÃO DE USO";
        public const string AnexacaoDeArquivoXml = "ANEXAÇÃO DE ARQUIVO XML";
        public const string Inutilizacao = "INUTILIZAÇÃO";
        public const string DispensaDeEnvioParaContasAPagar = "DISPENSA DE ENVIO PARA CONTAS A PAGAR";
        public const string LancamentoDeJustificativaDeDiferenca = "LANÇAMENTO DE JUSTIFICATIVA DE DIFERENÇA";
        public const string ExclusaoDeJustificativaDeDiferenca = "EXCLUSÃO DE JUSTIFICATIVA DE DIFERENÇA";
        public const string MarcacaoComoConferido = "MARCAÇÃO COMO CONFERIDO";
        public const string MarcacaoComoNaoConferido = "MARCAÇÃO COMO NÃO CONFERIDO";
    }
}
