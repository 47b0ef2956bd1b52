/*
 * Holds one service invoice as a mutable data object, with nested Item, Receita, Imposto and
 * Reembolso types kept in lists. The date properties store each assigned value only after passing
 * it through ToUtc. The read-only presentation properties are recomputed on every read, with
 * nothing cached. They build display text, digit-only document numbers and tax totals from the
 * stored fields and from the Impostos and Itens lists. Imposto and Reembolso copy themselves field
 * by field, and ClonaReembolsos uses that copy to build a separate list of reembolsos.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infra.TypeExtension;
using System.Linq;

namespace DataTransfer.DTO
{
    public class NotaFiscalDeServicosDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields exist so the date setters can store the ToUtc result. A getter
        /// therefore returns the converted value, not the value that was assigned.
        /// </summary>
        private DateTime dataDeEmissao;
        private DateTime? dataDeVencimento;
        private DateTime? dataDoCancelamento;
        private DateTime? dataDeReferencia;

        public event PropertyChangedEventHandler PropertyChanged;

        #region Propriedades

        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public int? IdCfop { get; set; }
        public int IdEmpresa { get; set; }
        public int IdCliente { get; set; }
        public string Serie { get; set; }
        public int NumeroDaNota { get; set; }
        public string CodigoDeVerificacao { get; set; }
        /// <summary>
        /// The converted value is what gets stored and later read back. Reading the property right
        /// after assigning it can give a different DateTime than the one passed in.
        /// </summary>
        public DateTime DataDeEmissao { get { return dataDeEmissao; } set { dataDeEmissao = value.ToUtc(); } }
        public string NomeDoCfop { get; set; }
        public string NomeDoCliente { get; set; }
        public string NomeFantasiaDoCliente { get; set; }
        public string EnderecoDoCliente { get; set; }
        public string CepDoCliente { get; set; }
        public string MunicipioDoCliente { get; set; }
        public string EstadoDoCliente { get; set; }
        public string EmailDoCliente { get; set; }
        public string InscricaoEstadualDoCliente { get; set; }
        public string CondicoesDePagamento { get; set; }
        public DateTime? DataDeVencimento { get { return dataDeVencimento; } set { dataDeVencimento = value.ToUtc(); } }
        /// <summary>
        /// The monetary totals from here on are plain stored values. This class never recomputes
        /// them from Itens, Impostos or Reembolsos, so whoever fills the object must keep them
        /// consistent.
        /// </summary>
        public decimal ValorTotalDosServicos { get; set; }
        public decimal ValorImpostosRetidos { get; set; }
        public decimal ValorTotalLiquido { get; set; }
        public DateTime? DataDoCancelamento { get { return dataDoCancelamento; } set { dataDoCancelamento = value.ToUtc(); } }
        public string ModoDeDescricaoDosServicos { get; set; }
        public int? NumeroDoRPS { get; set; }
        public int? IdLoteDeRPS { get; set; }
        public int? NaturezaTributacaoMunicipal { get; set; }
        public string OptanteSimplesNacional { get; set; }
        public string IncentivadorCultural { get; set; }
        public int? IdRegimeTributacaoMunicipal { get; set; }
        public int? IdServicoISS { get; set; }
        public string NumeroDoEnderecoDoCliente { get; set; }
        public string ComplementoDoEnderecoDoCliente { get; set; }
        public string BairroDoCliente { get; set; }
        public string CodigoDoIbgeDoMunicipioDoCliente { get; set; }
        public string CodigoTomDoMunicipioDoCliente { get; set; }
        public decimal ValorDeducoes { get; set; }
        public decimal ValorDescontoIncondicionado { get; set; }
        public decimal ValorDescontoCondicionado { get; set; }
        public bool BaseDeCalculoPersonalizada { get; set; }
        public string InscricaoMunicipalDoCliente { get; set; }
        public string NomeDoMunicipioDePrestacao { get; set; }
        public string CodigoDoIbgeDoMunicipioDePrestacao { get; set; }
        public string CodigoTomDoMunicipioDePrestacao { get; set; }
        public int IdAnoAgricola { get; set; }
        public string DiscriminacaoDosServicos { get; set; }
        public DateTime? DataDeReferencia { get { return dataDeReferencia; } set { dataDeReferencia = value.ToUtc(); } }
        public string CnpjDaEmpresa { get; set; }
        public string InscricaoMunicipalDaEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string NomeDoAnoAgricola { get; set; }
        public int? IdFatura { get; set; }
        public string CnpjDoCliente { get; set; }
        public string CpfDoCliente { get; set; }
        public bool ClientePessoaJuridica { get; set; }
        public string MunicipioNFe { get; set; }
        public int NumeroDoLoteDeRPS { get; set; }
        public int SituacaoDoLoteDeRPS { get; set; }
        public string CodigoDoServicoISS { get; set; }
        public string DescricaoDoServicoISS { get; set; }
        public string EmailParaEnvioDaNota { get; set; }
        public string CodigoCnae { get; set; }
        public string CodigoMunicipalDoServico { get; set; }
        public string ChaveDeAcesso { get; set; }
        public string LinkNFSe { get; set; }
        public string DescricaoResumida { get; set; }
        public decimal ValorDoReembolso { get; set; }
        public decimal ValorTotalDaNota { get; set; }
        public string CodigoNacionalDoServico { get; set; }
        /// <summary>
        /// These collections may be null. The presentation properties check Itens and Impostos for
        /// null, but ClonaReembolsos does not check Reembolsos.
        /// </summary>
        public BindingList<Item> Itens { get; set; }
        public BindingList<Imposto> Impostos { get; set; }
        public BindingList<Receita> Receitas { get; set; }
        public List<Reembolso> Reembolsos { get; set; }

        #endregion

        #region Propriedades de apresentação

        /// <summary>
        /// The #000 format pads IdCliente to at least three digits. IdCliente 7 with name "ACME"
        /// gives "ACME - 007", and 1234 gives "ACME - 1234". A null name formats as empty text,
        /// giving " - 007".
        /// </summary>
        public string CaptionDoCliente { get { return string.Format("{0} - {1:#000}", NomeDoCliente, IdCliente); } }
        public string EnderecoCompletoDoCliente
        {
            get
            {
                // Each part that is not null or whitespace is appended with a trailing space.
                // Blank parts are skipped, so their separators never pile up.
                string endereco = string.Empty;

                endereco += string.IsNullOrWhiteSpace(EnderecoDoCliente) ? string.Empty : EnderecoDoCliente + " ";
                
                endereco += string.IsNullOrWhiteSpace(NumeroDoEnderecoDoCliente) ? string.Empty : NumeroDoEnderecoDoCliente + " ";

                endereco += string.IsNullOrWhiteSpace(ComplementoDoEnderecoDoCliente) ? string.Empty : ComplementoDoEnderecoDoCliente + " ";
                
                endereco += string.IsNullOrWhiteSpace(BairroDoCliente) ? string.Empty : BairroDoCliente + " ";

                // Street "Rua A", number "10", no complement and district "Centro" give "Rua A 10
                // Centro " with a trailing space. If every part is blank, the result is an empty
                // string.
                return endereco;
            }
        }
        /// <summary>
        /// Only '.', '/' and '-' are removed, so "12.345.678/0001-00" becomes "12345678000100".
        /// Spaces and other characters stay, and a null CNPJ gives null.
        /// </summary>
        public string CnpjDaEmpresaApenasNumeros { get { return CnpjDaEmpresa?.Replace(".", "").Replace("/", "").Replace("-", ""); } }
        /// <summary>
        /// Unlike the CNPJ version, this one also removes spaces.
        /// </summary>
        public string InscricaoMunicipalDaEmpresaApenasNumeros { get { return InscricaoMunicipalDaEmpresa?.Replace(".", "").Replace("/", "").Replace("-", "").Replace(" ", ""); } }
        /// <summary>
        /// Falls back to the CPF whenever the CNPJ is null, empty or only whitespace. The CPF
        /// itself may still be null.
        /// </summary>
        public string CnpjCpfDoCliente { get { return string.IsNullOrWhiteSpace(CnpjDoCliente) ? CpfDoCliente : CnpjDoCliente; } }
        /// <summary>
        /// Reads from CnpjCpfDoCliente, not CnpjDoCliente. For a client without a CNPJ, this
        /// returns the CPF digits.
        /// </summary>
        public string CnpjDoClienteApenasNumeros { get { return CnpjCpfDoCliente?.Replace(".", "").Replace("/", "").Replace("-", ""); } }
        public string CpfDoClienteApenasNumeros { get { return CpfDoCliente?.Replace(".", "").Replace("/", "").Replace("-", ""); } }
        /// <summary>
        /// A null or whitespace-only value gives null rather than an empty string. Any other value
        /// has '.', '/', '-' and spaces removed.
        /// </summary>
        public string InscricaoMunicipalDoClienteApenasNumeros { get { return InscricaoMunicipalDoCliente == null || InscricaoMunicipalDoCliente.Trim().Length == 0 ? null : InscricaoMunicipalDoCliente.Replace(".", "").Replace("/", "").Replace("-", "").Replace(" ", ""); } }
        /// <summary>
        /// Rows flagged IsTotal are excluded so a summary row is not counted twice. Rates 3.65 and
        /// 2.00 plus a total row of 5.65 sum to 5.65, not 11.30. A null or empty list gives 0.
        /// </summary>
        public decimal ValorFormacaoDePreco { get { { return Impostos == null ? 0 : Impostos.Where(i => !i.IsTotal).Sum(i => i.ValorFormacaoDePreco); } } }
        public decimal AliquotaFormacaoDePreco { get { return Impostos == null ? 0 : Impostos.Where(i => !i.IsTotal).Sum(i => i.AliquotaFormacaoDePreco); } }
        /// <summary>
        /// Only ValorDevido is summed here. Retained amounts are not included.
        /// </summary>
        public decimal ValorImpostosDevidos { get { return Impostos == null ? 0 : Impostos.Where(i => !i.IsTotal).Sum(i => i.ValorDevido); } }
        /// <summary>
        /// Returns a value only when every item with a non-null FormaDeCobranca shares the same
        /// value. Distinct compares strings with the default, case-sensitive comparer. The result
        /// is null when Itens is null, when no item has a value, or when items disagree: "Boleto"
        /// and "boleto" count as two different values.
        /// </summary>
        public string FormaDeCobranca { get { if (Itens == null) return null; var formaDeCobrancaNaNota = Itens.Where(i => i.FormaDeCobranca != null).Select(i => i.FormaDeCobranca).Distinct().ToList(); if (!formaDeCobrancaNaNota.Any() || formaDeCobrancaNaNota.Count > 1) return null; return formaDeCobrancaNaNota.First(); } }
        /// <summary>
        /// Starts with two line breaks so it can be appended after other text. The numbers are
        /// formatted with the current culture's separators.
        /// </summary>
        public string TextoCargaTributaria { get { return string.Format("\n\nCarga tributária aproximada conforme Lei 12.741: {0:#,##0.00}%. Valor dos impostos: {1:#,##0.00}", AliquotaFormacaoDePreco, ValorFormacaoDePreco); } }


        #endregion

        #region Itens
        
        /// <summary>
        /// Item.FormaDeCobranca feeds the invoice's FormaDeCobranca. Valor is stored on its own,
        /// and nothing here derives it from Quantidade and ValorUnitario.
        /// </summary>
        public class Item : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            #region Propriedades

            public int Id { get; set; }
            public byte[] TimeStamp { get; set; }
            public int IdNota { get; set; }
            public int? IdServico { get; set; }
            public string Descricao { get; set; }
            public decimal Quantidade { get; set; }
            public string UnidadeDeMedida { get; set; }
            public decimal ValorUnitario { get; set; }
            public decimal Valor { get; set; }
            public int? IdContrato { get; set; }
            public int? IdFaturavel { get; set; }
            public string FormaDeCobranca { get; set; }
            public string NomeDoDepartamento { get; set; }
            public string NomeDaUnidade { get; set; }
            public string NomeDoCentroDeCustos { get; set; }

            #endregion
        }

        #endregion

        #region Receitas

        /// <summary>
        /// Holds one revenue posting of the invoice. The name, code and contract fields are display
        /// copies that sit next to the ids.
        /// </summary>
        public class Receita : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            #region Propriedades

            public int Id { get; set; }
            public int IdNota { get; set; }
            public int IdContaContabil { get; set; }
            public int? IdUnidadeDeNegocio { get; set; }
            public int? IdContrato { get; set; }
            public decimal Valor { get; set; }
            public int CodigoReduzidoDaContaContabil { get; set; }
            public string NomeDaContaContabil { get; set; }
            public string NomeDaUnidadeDeNegocio { get; set; }
            public string NumeroDoContrato { get; set; }

            #endregion
        }

        #endregion

        #region Impostos

        /// <summary>
        /// Holds one tax line. Rows with IsTotal set are skipped by every invoice-level tax sum.
        /// </summary>
        public class Imposto : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            #region Propriedades

            public int Id { get; set; }
            public byte[] TimeStamp { get; set; }
            public string TipoDeNota { get; set; }
            public int IdNota { get; set; }
            public int IdImposto { get; set; }
            public decimal Aliquota { get; set; }
            public decimal PercentagemRetencao { get; set; }
            public decimal BaseDeCalculoDoImposto { get; set; }
            public decimal BaseDeCalculoDaRetencao { get; set; }
            public decimal ValorDevido { get; set; }
            public decimal ValorRetido { get; set; }
            public decimal AliquotaFormacaoDePreco { get; set; }

            public decimal ValorFormacaoDePreco { get; set; }
            public string NomeDoImposto { get; set; }
            public decimal ValorMinimoRetencao { get; set; }
            public bool IsTotal { get; set; }

            #endregion
            
            #region Propriedades de apresentação

            /// <summary>
            /// N2 and C2 use the current culture. So the percent separator and the currency symbol
            /// depend on the thread's culture.
            /// </summary>
            public string Caption { get { return NomeDoImposto + " (" + PercentagemRetencao.ToString("N2") + "%) - " + ValorRetido.ToString("C2"); } }

            #endregion Propriedades de apresentação

            #region Métodos

            /// <summary>
            /// Assigns all sixteen stored properties; Caption is computed, so it is not copied.
            /// TimeStamp is a byte array, so both objects then share the same array instance. Both
            /// arguments must be non-null.
            /// </summary>
            public static void Copia(Imposto origem, Imposto destino)
            {
                destino.Aliquota = origem.Aliquota;
                destino.BaseDeCalculoDaRetencao = origem.BaseDeCalculoDaRetencao;
                destino.BaseDeCalculoDoImposto = origem.BaseDeCalculoDoImposto;
                destino.Id = origem.Id;
                destino.IdImposto = origem.IdImposto;
                destino.IdNota = origem.IdNota;
                destino.IsTotal = origem.IsTotal;
                destino.NomeDoImposto = origem.NomeDoImposto;
                destino.PercentagemRetencao = origem.PercentagemRetencao;
                destino.TimeStamp = origem.TimeStamp;
                destino.TipoDeNota = origem.TipoDeNota;
                destino.ValorDevido = origem.ValorDevido;
                destino.ValorMinimoRetencao = origem.ValorMinimoRetencao;
                destino.ValorRetido = origem.ValorRetido;
                destino.AliquotaFormacaoDePreco = origem.AliquotaFormacaoDePreco;
                destino.ValorFormacaoDePreco = origem.ValorFormacaoDePreco;
            }

            /// <summary>
            /// Returns a new Imposto with the same field values. The only reference it shares with
            /// this one is the TimeStamp array.
            /// </summary>
            public Imposto Clona()
            {
                var retorno = new Imposto();
                Copia(this, retorno);
                return retorno;
            }

            #endregion Métodos
        }

        #endregion

        #region Reembolsos

        /// <summary>
        /// ValorLiquido is stored, not derived from ValorDoReembolso and ValorDoDesconto.
        /// </summary>
        public class Reembolso : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            #region Propriedades

            public int Id { get; set; }
            public int IdNota { get; set; }
            public string Descricao { get; set; }
            public decimal ValorDoReembolso { get; set; }
            public decimal ValorDoDesconto { get; set; }
            public decimal ValorLiquido { get; set; }

            #endregion

            #region Métodos
            
            /// <summary>
            /// Copies all six stored properties. All of them are value types or strings, so the
            /// copy has no mutable state shared with the source.
            /// </summary>
            public static void Copia(Reembolso origem, Reembolso destino)
            {
                destino.Descricao = origem.Descricao;
                destino.Id = origem.Id;
                destino.IdNota = origem.IdNota;
                destino.ValorDoDesconto = origem.ValorDoDesconto;
                destino.ValorDoReembolso = origem.ValorDoReembolso;
                destino.ValorLiquido = origem.ValorLiquido;
            }

            /// <summary>
            /// Builds a new instance filled through Copia, so later edits to the clone leave this
            /// one unchanged.
            /// </summary>
            public Reembolso Clona()
            {
                var retorno = new Reembolso();
                Copia(this, retorno);
                return retorno;
            }

            #endregion
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Returns a new list of cloned Reembolso objects in the same order. Editing the list or
        /// its items does not touch the invoice's own Reembolsos.
        /// </summary>
        public List<Reembolso> ClonaReembolsos()
        {
            List<Reembolso> retorno = new List<Reembolso>();
            // Reembolsos must be non-null here, because enumerating a null list throws
            // NullReferenceException. An empty list gives an empty result.
            foreach (var reembolso in Reembolsos)
            {
                retorno.Add(reembolso.Clona());
            }
            return retorno;
        }

        #endregion
    }
}
