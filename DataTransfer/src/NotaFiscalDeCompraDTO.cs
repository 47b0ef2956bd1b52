/*
 * Carries a purchase invoice as one object tree: header data, Item lines with tax rates, bases and
 * values, referenced invoices, covered fiscal coupons and a RetencoesDeImpostos block of withheld
 * taxes. Item lines and Retencao rows point back to the invoice by IdNota. Every member is a
 * stored auto-property except TipoDeEntrada, which looks up a TipoDeEntradaVO from IdTipoDeEntrada
 * on each read.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class NotaFiscalDeCompraDTO
    {
        /// <summary>
        /// Holds only an Id, so a covered coupon is referred to by Id rather than copied.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class CupomFiscal
        {
            public int Id { get; set; }
        }

        /// <summary>
        /// Asset data attached to an item line. LeituraHorimetro is nullable, so a line can name an
        /// asset without an hour-meter reading.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class ItemDeImobilizado
        {
            public string CodigoDeFrota { get; set; }
            public string Descricao { get; set; }
            public string Especialidade { get; set; }
            public int Id { get; set; }
            public decimal? LeituraHorimetro { get; set; }
        }

        /// <summary>
        /// Ano and Mes are plain ints with no range check, so a value such as Mes 13 is not
        /// rejected here.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class MesDeReferencia
        {
            public int Ano { get; set; }
            public int Mes { get; set; }
        }

        /// <summary>
        /// PercentagemTotal, ValorDaBaseDeCalculo and ValorTotal are stored next to the Retencao
        /// rows rather than summed from them, so a sender sets them all.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class RetencoesDeImpostos
        {
            public List<Retencao> Itens { get; set; } = new List<Retencao>();
            public decimal PercentagemTotal { get; set; }
            public decimal ValorDaBaseDeCalculo { get; set; }
            public decimal ValorTotal { get; set; }
        }

        /// <summary>
        /// One invoice line. For Icms, IcmsSt, Pis, PisSt, Cofins and CofinsSt it keeps a rate, a
        /// base and a value as separate stored fields; Ipi has only ValorIpi. No member multiplies
        /// a rate by a base, so the sender keeps these figures consistent.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public decimal AliquotaCofins { get; set; }
            public decimal AliquotaCofinsSt { get; set; }
            public decimal AliquotaIcms { get; set; }
            public decimal AliquotaIcmsSt { get; set; }
            public decimal AliquotaPis { get; set; }
            public decimal AliquotaPisSt { get; set; }
            public string Cest { get; set; }
            /// <summary>
            /// Both are nullable, so either can be absent on a line.
            /// </summary>
            public int? CfopEntrada { get; set; }
            public int? CfopSaida { get; set; }
            public ClassificacaoContabilDTO ClassificacaoContabil { get; set; }
            public GenericoVO ClassificacaoDoProduto { get; set; }
            public string CodigoDoProduto { get; set; }
            public string CodigoExcecaoIpiDoProduto { get; set; }
            public string CodigoNcmDoProduto { get; set; }
            public string CstCofins { get; set; }
            public string CstIcmsDestino { get; set; }
            public string CstIcmsOrigem { get; set; }
            public string CstPis { get; set; }
            public DateTime DataDaNotaFiscal { get; set; }
            public string Destino { get; set; }
            public string Especificacoes { get; set; }
            public string GTINDoProduto { get; set; }
            /// <summary>
            /// The three GeraCredito flags are stored per line. Nothing here zeroes ValorIcms,
            /// ValorIcmsSt or ValorIpi when a flag is false.
            /// </summary>
            public bool GeraCreditoIcms { get; set; }
            public bool GeraCreditoIcmsSt { get; set; }
            public bool GeraCreditoIpi { get; set; }
            public int Id { get; set; }
            /// <summary>
            /// Every link id on a line is nullable except IdNota, so a line can stand without a
            /// client, stock item, purchase order, storage place or unit.
            /// </summary>
            public int? IdCliente { get; set; }
            public int? IdItem { get; set; }
            public int? IdItemDeOrdemDeCompra { get; set; }
            public int? IdLocalDeArmazenagem { get; set; }
            public int? IdLocalDeArmazenagemDeOrigem { get; set; }
            public int? IdMoedaDaOrdemDeCompra { get; set; }
            public int IdNota { get; set; }
            public int? IdOrdemDeCompra { get; set; }
            public int? IdUnidade { get; set; }
            public int? IdUnidadeDeMedidaDaOrdemDeCompra { get; set; }
            public ItemDeImobilizado ItemDeImobilizado { get; set; }
            public GenericoVO Lote { get; set; }
            public MesDeReferencia MesDeReferencia { get; set; }
            public string NomeDoLocalDeArmazenagem { get; set; }
            public string NumeroDoPedido { get; set; }
            public string NumeroESerieDaNotaFiscal { get; set; }
            public string OrigemMercadoria { get; set; }
            /// <summary>
            /// Quantidade, QuantidadeDescontos and QuantidadeLiquida are all stored. No member
            /// computes QuantidadeLiquida from the other two.
            /// </summary>
            public decimal Quantidade { get; set; }
            public decimal QuantidadeDescontos { get; set; }
            public decimal QuantidadeLiquida { get; set; }
            public byte[] TimeStamp { get; set; }
            public decimal Valor { get; set; }
            public decimal ValorAcrescimosEDescontos { get; set; }
            public decimal ValorBcCofins { get; set; }
            public decimal ValorBcCofinsSt { get; set; }
            public decimal ValorBcIcms { get; set; }
            public decimal ValorBcIcmsSt { get; set; }
            public decimal ValorBcPis { get; set; }
            public decimal ValorBcPisSt { get; set; }
            public decimal ValorCofins { get; set; }
            public decimal ValorCofinsSt { get; set; }
            public decimal ValorDesconto { get; set; }
            /// <summary>
            /// ValorFinalLiquido and ValorLiquido are separate stored values. No member builds
            /// either from Valor, the charges and the discounts.
            /// </summary>
            public decimal ValorFinalLiquido { get; set; }
            public decimal ValorFrete { get; set; }
            public decimal ValorIcms { get; set; }
            public decimal ValorIcmsSt { get; set; }
            public decimal ValorIpi { get; set; }
            public decimal ValorLiquido { get; set; }
            /// <summary>
            /// Together with IdMoedaDaOrdemDeCompra and ValorUnitarioMedioDaOrdemDeCompra, this
            /// carries purchase-order values next to the invoice's own values, and nothing here
            /// converts between them.
            /// </summary>
            public decimal? ValorLiquidoEmMoedaEstrangeira { get; set; }
            public decimal ValorNaoReembolsavel { get; set; }
            public decimal ValorOutrasDespesas { get; set; }
            public decimal ValorPis { get; set; }
            public decimal ValorPisSt { get; set; }
            public decimal ValorRateioFrete { get; set; }
            public decimal ValorSeguro { get; set; }
            public decimal ValorUnitario { get; set; }
            public decimal ValorUnitarioMedioDaOrdemDeCompra { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class NotaReferenciada
        {
            /// <summary>
            /// Both ids are nullable and independent; nothing here requires exactly one of them to
            /// be set.
            /// </summary>
            public int Id { get; set; }
            public int? IdNotaDeFornecedorReferenciada { get; set; }
            public int? IdNotaDeSaidaReferenciada { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Retencao
        {
            public int Id { get; set; }
            public int IdNota { get; set; }
            public string NomeDoImposto { get; set; }
            public decimal Percentagem { get; set; }
            public byte[] TimeStamp { get; set; }
            public decimal Valor { get; set; }
        }

        public string ChaveDeAcesso { get; set; }
        public ClassificacaoContabilDTO ClassificacaoContabilDoCredito { get; set; }
        public ClassificacaoContabilDTO ClassificacaoContabilDoDesconto { get; set; }
        public string CodigoDocumentoFiscalIcms { get; set; }
        public string ConhecimentoDeTransporte { get; set; }
        /// <summary>
        /// This list, Itens and NotasReferenciadas start empty, so a new invoice can be filled
        /// without null checks. Retencoes, by contrast, starts null.
        /// </summary>
        public List<CupomFiscal> CuponsFiscaisAcobertados { get; set; } = new List<CupomFiscal>();
        public DateTime DataDeEmissao { get; set; }
        public DateTime DataDeEntrada { get; set; }
        public DateTime? DataDeVencimento { get; set; }
        public int Id { get; set; }
        public int IdAnoAgricola { get; set; }
        /// <summary>
        /// Each file id is nullable, so an invoice may lack any of IdArquivoPdf, IdArquivoRSE and
        /// IdArquivoXml.
        /// </summary>
        public int? IdArquivoPdf { get; set; }
        public int? IdArquivoRSE { get; set; }
        public int? IdArquivoXml { get; set; }
        public int? IdEmpresa { get; set; }
        public int IdFornecedor { get; set; }
        public int? IdInscricaoEstadual { get; set; }
        public int? IdNotaDeDebito { get; set; }
        public int? IdPesagem { get; set; }
        public int? IdRemetente { get; set; }
        public int IdTipoDeEntrada { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }
        public string InformacoesComplementares { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();
        public int? ModalidadeFrete { get; set; }
        public string NaturezaDaOperacao { get; set; }
        public List<NotaReferenciada> NotasReferenciadas { get; set; } = new List<NotaReferenciada>();
        public int NumeroNotaFiscal { get; set; }
        public string Observacao { get; set; }
        public RetencoesDeImpostos Retencoes { get; set; }
        public string SerieNotaFiscal { get; set; }
        public string SiglaDoEstadoDeDestino { get; set; }
        public string SiglaDoEstadoDeOrigem { get; set; }
        public int? SituacaoDeCompraSemOrdem { get; set; }
        public string Tag1 { get; set; }
        public byte[] TimeStamp { get; set; }
        /// <summary>
        /// Not stored. Each read calls TipoDeEntradaVO.Tipo with the current IdTipoDeEntrada, so
        /// the result always follows that id.
        /// </summary>
        public TipoDeEntradaVO TipoDeEntrada => TipoDeEntradaVO.Tipo(IdTipoDeEntrada);
        public string TipoDeOperacao { get; set; }
        public decimal ValorDoDesconto { get; set; }
        /// <summary>
        /// These header totals are stored as given. Nothing here sums ValorTotalDosProdutos,
        /// ValorImpostosARecuperar or ValorLiquido from Itens.
        /// </summary>
        public decimal ValorImpostosARecuperar { get; set; }
        public decimal ValorLiquido { get; set; }
        public decimal ValorTotalDasRetencoesPersistidas { get; set; }
        public decimal ValorTotalDosProdutos { get; set; }
    }
}
