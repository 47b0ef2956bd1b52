/*
 * Carries one outgoing invoice as a data bag. The heading fields sit on the outer class. Nested
 * classes describe its lines (Item, each with LavourasDeOrigem), packing Volumes, Duplicatas,
 * Eventos and NotasReferenciadas, all reached through list properties that start as empty lists.
 * The PropertyChanged attribute has the Fody weaver add INotifyPropertyChanged, so setters raise
 * change notification and a bound screen can edit the object directly. Nothing here validates or
 * computes a value; totals, taxes and the IdNota links are kept only as given by whoever fills
 * them.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class NotaFiscalDeSaidaDTO
    {
        /// <summary>
        /// One source field for an item, holding both a Percentagem and a Quantidade; neither is
        /// derived from the other here, so a caller that changes one must update the other.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class LavouraDeOrigem
        {
            public int Id { get; set; }
            public int IdLavoura { get; set; }
            public decimal Percentagem { get; set; }
            public decimal Quantidade { get; set; }
        }

        /// <summary>
        /// Weights and count are nullable, so null means not given and stays distinct from a real
        /// zero.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Volume
        {
            public string Especie { get; set; }
            public int Id { get; set; }
            public int IdNota { get; set; }
            public decimal? PesoBruto { get; set; }
            public decimal? PesoLiquido { get; set; }
            public int? Quantidade { get; set; }
        }

        /// <summary>
        /// A line of the note. Rates (Aliquota*), bases (ValorBc*) and amounts (Valor*) are plain
        /// stored decimals, each defaulting to 0, and no rule here links rate, base and amount. A
        /// field never filled in therefore reads the same as a real 0.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public bool IsTotal { get; set; }
            public decimal AliquotaCofins { get; set; }
            public decimal AliquotaCofinsSt { get; set; }
            public decimal AliquotaIcms { get; set; }
            public decimal AliquotaIcmsDesonerado { get; set; }
            public decimal AliquotaIcmsSt { get; set; }
            public decimal AliquotaIpi { get; set; }
            public decimal AliquotaPis { get; set; }
            public decimal AliquotaPisSt { get; set; }
            public string CEnqIpi { get; set; }
            /// <summary>
            /// The operation code is an int, while the Cst*, Csosn and CEnqIpi codes are strings,
            /// which keeps any leading zeros they carry.
            /// </summary>
            public int CfopSaida { get; set; }
            /// <summary>
            /// Both codifications are object references with no initializer, so they are null until
            /// assigned.
            /// </summary>
            public CodificacaoContabilDTO CodificacaoDoCredito { get; set; }
            public CodificacaoContabilDTO CodificacaoDoDebito { get; set; }
            public string CodigoBeneficioFiscalUF { get; set; }
            public string Csosn { get; set; }
            public string CstCofins { get; set; }
            public string CstIcms { get; set; }
            public string CstIpi { get; set; }
            public string CstPis { get; set; }
            public string Especificacoes { get; set; }
            public int Id { get; set; }
            public int? IdContratoDeServicos { get; set; }
            public int? IdContratoDeVendaDeGraos { get; set; }
            public int? IdImovelRural { get; set; }
            public int? IdLocalDeArmazenagem { get; set; }
            public int IdNota { get; set; }
            public int? IdRomaneio { get; set; }
            public int? IdUnidadeDeMedida { get; set; }
            public string InformacoesAdicionais { get; set; }
            public bool IsIsentoDeRetencoes { get; set; }
            public GenericoVO ItemDeEstoque { get; set; }
            /// <summary>
            /// Starts as an empty list so callers can add without a null check; the setter still
            /// allows null.
            /// </summary>
            public List<LavouraDeOrigem> LavourasDeOrigem { get; set; } = new List<LavouraDeOrigem>();
            public GenericoVO Lote { get; set; }
            public string ModalidadeBcIcms { get; set; }
            public string ModalidadeBcIcmsSt { get; set; }
            public string MotivoDesoneracaoIcms { get; set; }
            public decimal PercDiferimentoIcms { get; set; }
            public decimal PercReducaoBcIcms { get; set; }
            public decimal Quantidade { get; set; }
            public byte[] TimeStamp { get; set; }
            public decimal ValorAcrescimosEDescontos { get; set; }
            public decimal ValorBcCofins { get; set; }
            public decimal ValorBcCofinsSt { get; set; }
            public decimal ValorBcIcms { get; set; }
            public decimal ValorBcIcmsDesonerado { get; set; }
            public decimal ValorBcIcmsSt { get; set; }
            public decimal ValorBcPis { get; set; }
            public decimal ValorBcPisSt { get; set; }
            public decimal ValorCofins { get; set; }
            public decimal ValorCofinsSt { get; set; }
            public decimal ValorDesconto { get; set; }
            public decimal ValorFrete { get; set; }
            public decimal ValorIcms { get; set; }
            public decimal ValorIcmsDesonerado { get; set; }
            public decimal ValorIcmsSt { get; set; }
            public decimal ValorIpi { get; set; }
            public decimal ValorLiquido { get; set; }
            public decimal ValorOutrasDespesas { get; set; }
            public decimal ValorPis { get; set; }
            public decimal ValorPisSt { get; set; }
            public decimal ValorSeguro { get; set; }
            public decimal ValorTotal { get; set; }
            public decimal ValorUnitario { get; set; }
        }

        /// <summary>
        /// An installment of the note with no Id of its own. IdContaAReceber is a required int,
        /// while IdPrevisao is nullable, so only the latter can be left unset.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Duplicata
        {
            public DateTime DataVencimento { get; set; }
            public string FormaDeBaixaDaPrevisao { get; set; }
            public int IdContaAReceber { get; set; }
            public int IdNota { get; set; }
            public int? IdPrevisao { get; set; }
            public string NumeroParcela { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// ArquivoXml holds the XML as a plain string. DataEHora is non-nullable, so an event whose
        /// date was never set reads as DateTime.MinValue.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Evento
        {
            public string ArquivoXml { get; set; }
            public string ChaveDeAcesso { get; set; }
            public string CodigoSituacao { get; set; }
            public int IdNota { get; set; }
            public string NomeEvento { get; set; }
            public string NumeroProtocolo { get; set; }
            public DateTime DataEHora { get; set; }
            public int Id { get; set; }
        }

        /// <summary>
        /// Refers to another note only through its ChaveDeAcesso string, not through an id.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class NotaReferenciada
        {
            public string ChaveDeAcesso { get; set; }
            public int Id { get; set; }
            public int IdNota { get; set; }
        }

        /// <summary>
        /// Has no initializer, so it is null until set, unlike the list properties below.
        /// </summary>
        public AlteracaoDeDuplicatasDTO AlteracaoDeDuplicatas { get; set; }
        public string ChaveDeAcesso { get; set; }
        public string CodigoSituacaoSefaz { get; set; }
        /// <summary>
        /// Only the loading date is nullable; DataDeEmissao and DataDeSaida read as
        /// DateTime.MinValue when never set.
        /// </summary>
        public DateTime? DataDeCarregamento { get; set; }
        public DateTime DataDeEmissao { get; set; }
        public DateTime DataDeSaida { get; set; }
        public bool DispensaConfirmacao { get; set; }
        public List<Duplicata> Duplicatas { get; set; } = new List<Duplicata>();
        public List<Evento> Eventos { get; set; } = new List<Evento>();
        public int? Finalidade { get; set; }
        public int Id { get; set; }
        public int? IdAnoAgricola { get; set; }
        public int IdCliente { get; set; }
        public int IdEmpresa { get; set; }
        public int? IdInscricaoEstadual { get; set; }
        public int? IdLocalDeEntrega { get; set; }
        public int IdNaturezaDeOperacao { get; set; }
        public int? IdPedido { get; set; }
        public int? IdPesagem { get; set; }
        public int? IdTransportadora { get; set; }
        public int? IdUnidadeDaFederacaoDoReboque { get; set; }
        public int? IdUnidadeDaFederacaoDoVeiculo { get; set; }
        public string InformacoesAdicionaisFisco { get; set; }
        public string InformacoesComplementares { get; set; }
        /// <summary>
        /// Typed int? despite the Is prefix: null means unset, and the class puts no range on the
        /// number.
        /// </summary>
        public int? IsConsumidorFinal { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();
        public int? ModalidadeFrete { get; set; }
        public string MotivoRejeicaoSefaz { get; set; }
        public List<NotaReferenciada> NotasReferenciadas { get; set; } = new List<NotaReferenciada>();
        /// <summary>
        /// Number and series are strings here, whereas NotaFiscalDeFornecedorDTO keeps its
        /// NumeroNotaFiscal as an int, so mapping between the two needs a conversion.
        /// </summary>
        public string NumeroNotaFiscal { get; set; }
        public string NumeroReciboSefaz { get; set; }
        public string Observacoes { get; set; }
        public string PlacaDoReboque { get; set; }
        public string PlacaDoVeiculo { get; set; }
        public string SerieNotaFiscal { get; set; }
        public string SituacaoNFe { get; set; }
        public byte[] TimeStamp { get; set; }
        public GenericoVO Tipo { get; set; }
        /// <summary>
        /// TipoDeNotaFiscal (int) and Tipo (GenericoVO) are stored independently, and nothing here
        /// keeps them in step.
        /// </summary>
        public int TipoDeNotaFiscal { get; set; }
        public decimal ValorAcrescimosEDescontos { get; set; }
        public decimal ValorLiquido { get; set; }
        public decimal ValorTotalDosProdutos { get; set; }
        public List<Volume> Volumes { get; set; } = new List<Volume>();
    }
}
