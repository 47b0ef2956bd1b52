using System;
using System.Runtime.Serialization;
using System.ComponentModel;


#pragma warning disable 1591

namespace DataTransfer.Proxy
{
	/// <summary>
	/// Estrutura que representa os dados de um romaneio
	/// </summary>
	[DataContract(Name="DC040", Namespace="")]
	public class RomaneioProxy : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Fields back the DataMember properties below; each setter writes here only when the value
		/// differs, so listeners hear only of real changes.
		/// </summary>
		private int id;
		private string finalidade;
		/// <summary>
		/// Nullable so that an absent number is left out of the payload instead of being sent as
		/// zero (EmitDefaultValue=false on the member).
		/// </summary>
		private Nullable<int> numeroRomaneioOrigem;
		private Nullable<int> numeroRomaneioDestino;
		private Nullable<int> numeroNotaFiscalOrigem;
		private Nullable<int> numeroNotaFiscalDestino;
		private DateTime dataDaSaida;
		private DateTime dataDaEntrada;
		private string nomeDoLocalDeDestino;
		private string placaDoVeiculo1;
		/// <summary>
		/// Weights are whole milligram-kilograms stored as int, so the largest value that fits is
		/// 2,147,483,647, about 2,147 kg.
		/// </summary>
		private int pesoLiquidoOrigem;
		private int pesoLiquidoDestino;
		private int pesoLiquidoFinalOrigem;
		private int pesoLiquidoFinalDestino;
		private string nomeDoCliente;
		/// <summary>
		/// Decimal although both final weights are int; the setter stores whatever is given and
		/// does not compute it from them.
		/// </summary>
		private decimal diferencaPesosLiquidosFinais;
		private string captionDoContrato;
		private string nomeDoProdutor;
		private Nullable<int> idFatura;
		private Nullable<int> idDeterminacaoDeUmidade;
		private string tipoDeOrigem;
		private string nomeDoLocalDeOrigem;
		private string codigoDoTalhao;
		private string nomeDoTalhao;
		private string nomeDaCultura;
		private string nomeDaVariedade;
		private bool declarouSojaIntacta;
		private string numeroTesteSojaIntacta;
		private bool testeSojaIntactaPositivo;

		/// <summary>
		/// The event holds screen subscribers and is kept out of the serialized data, so a
		/// deserialized slip starts with no listeners.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Número do romaneio
		/// </summary>
		[DataMember(Name="A")]
		public int Id {
			get {
				return this.id;
			}
			set {
				// Unchanged values raise nothing, which keeps two-way bindings from looping when a
				// screen writes back the value it just read.
				if ((this.id != value))
				{
					this.id = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
				}
			}
		}

		/// <summary>
		/// Finalidade do romaneio. É um dos valores da enumeração: Constantes.EnumeracoesDoERP.Romaneio.Finalidade
		/// </summary>
		[DataMember(Name="B")]
		public string Finalidade {
			get {
				return this.finalidade;
			}
			set {
				// string.Equals is ordinal and null-aware here: null to null is no change, while
				// null to empty counts as a change.
				if ((string.Equals(this.finalidade, value) == false))
				{
					this.finalidade = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Finalidade)));
				}
			}
		}

		/// <summary>
		/// Número do romaneio de origem. Refere-se aos romaneios de devolução e transferência
		/// </summary>
		[DataMember(Name="C", EmitDefaultValue=false)]
		public Nullable<int> NumeroRomaneioOrigem {
			get {
				return this.numeroRomaneioOrigem;
			}
			set {
				// Nullable Equals treats two nulls as equal and null versus a number as different,
				// so clearing a set value does notify.
				if ((this.numeroRomaneioOrigem.Equals(value) == false))
				{
					this.numeroRomaneioOrigem = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroRomaneioOrigem)));
				}
			}
		}

		/// <summary>
		/// Número do romaneio de destino. Refere-se aos romaneios de devolução e transferência
		/// </summary>
		[DataMember(Name="D", EmitDefaultValue=false)]
		public Nullable<int> NumeroRomaneioDestino {
			get {
				return this.numeroRomaneioDestino;
			}
			set {
				if ((this.numeroRomaneioDestino.Equals(value) == false))
				{
					this.numeroRomaneioDestino = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroRomaneioDestino)));
				}
			}
		}

		/// <summary>
		/// Número da Nota Fiscal de Saída de origem. Refere-se aos romaneios de transferência
		/// </summary>
		[DataMember(Name="E", EmitDefaultValue=false)]
		public Nullable<int> NumeroNotaFiscalOrigem {
			get {
				return this.numeroNotaFiscalOrigem;
			}
			set {
				if ((this.numeroNotaFiscalOrigem.Equals(value) == false))
				{
					this.numeroNotaFiscalOrigem = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroNotaFiscalOrigem)));
				}
			}
		}

		/// <summary>
		/// Número da Nota Fiscal de Saída de destino. Refere-se aos romaneios de transferência
		/// </summary>
		[DataMember(Name="F", EmitDefaultValue=false)]
		public Nullable<int> NumeroNotaFiscalDestino {
			get {
				return this.numeroNotaFiscalDestino;
			}
			set {
				if ((this.numeroNotaFiscalDestino.Equals(value) == false))
				{
					this.numeroNotaFiscalDestino = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroNotaFiscalDestino)));
				}
			}
		}

		/// <summary>
		/// Data em que ocorreu a saída do romaneio. Refere-se aos romaneios de devolução e transferência
		/// </summary>
		[DataMember(Name="G")]
		public DateTime DataDaSaida {
			get {
				return this.dataDaSaida;
			}
			set {
				// DateTime.Equals compares ticks only, so a change of Kind alone with the same
				// ticks raises no notification.
				if ((this.dataDaSaida.Equals(value) == false))
				{
					this.dataDaSaida = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataDaSaida)));
				}
			}
		}

		/// <summary>
		/// Data em que ocorreu a entrada do romaneio. Refere-se aos romaneios de devolução e transferência
		/// </summary>
		[DataMember(Name="H")]
		public DateTime DataDaEntrada {
			get {
				return this.dataDaEntrada;
			}
			set {
				if ((this.dataDaEntrada.Equals(value) == false))
				{
					this.dataDaEntrada = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataDaEntrada)));
				}
			}
		}

		/// <summary>
		/// Nome do local de destino da devolução ou da transferência. Refere-se aos romaneios de devolução e transferência
		/// </summary>
		[DataMember(Name="I", EmitDefaultValue=false)]
		public string NomeDoLocalDeDestino {
			get {
				return this.nomeDoLocalDeDestino;
			}
			set {
				if ((string.Equals(this.nomeDoLocalDeDestino, value) == false))
				{
					this.nomeDoLocalDeDestino = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoLocalDeDestino)));
				}
			}
		}

		/// <summary>
		/// Placa do veículo principal de transporte. Refere-se aos romaneios do tipo Devolução
		/// </summary>
		[DataMember(Name="J", EmitDefaultValue=false)]
		public string PlacaDoVeiculo1 {
			get {
				return this.placaDoVeiculo1;
			}
			set {
				if ((string.Equals(this.placaDoVeiculo1, value) == false))
				{
					this.placaDoVeiculo1 = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PlacaDoVeiculo1)));
				}
			}
		}

		/// <summary>
		/// Peso líquido verificado durante a descarga em mili quilogramas
		/// </summary>
		[DataMember(Name="K")]
		public int PesoLiquidoOrigem {
			get {
				return this.pesoLiquidoOrigem;
			}
			set {
				if ((this.pesoLiquidoOrigem != value))
				{
					this.pesoLiquidoOrigem = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PesoLiquidoOrigem)));
				}
			}
		}

		/// <summary>
		/// Peso líquido verificado durante a carga em mili quilogramas
		/// </summary>
		[DataMember(Name="L")]
		public int PesoLiquidoDestino {
			get {
				return this.pesoLiquidoDestino;
			}
			set {
				if ((this.pesoLiquidoDestino != value))
				{
					this.pesoLiquidoDestino = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PesoLiquidoDestino)));
				}
			}
		}

		/// <summary>
		/// Peso líquido verificado durante a descarga com os descontos de sujidade aplicados em mili quilogramas
		/// </summary>
		[DataMember(Name="M")]
		public int PesoLiquidoFinalOrigem {
			get {
				return this.pesoLiquidoFinalOrigem;
			}
			set {
				if ((this.pesoLiquidoFinalOrigem != value))
				{
					this.pesoLiquidoFinalOrigem = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PesoLiquidoFinalOrigem)));
				}
			}
		}

		/// <summary>
		/// Peso líquido verificado durante a carga com os descontos de sujidade aplicados em mili quilogramas
		/// </summary>
		[DataMember(Name="N")]
		public int PesoLiquidoFinalDestino {
			get {
				return this.pesoLiquidoFinalDestino;
			}
			set {
				if ((this.pesoLiquidoFinalDestino != value))
				{
					this.pesoLiquidoFinalDestino = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PesoLiquidoFinalDestino)));
				}
			}
		}

		/// <summary>
		/// Nome do cliente nos romaneios de cliente
		/// </summary>
		[DataMember(Name="O", EmitDefaultValue=false)]
		public string NomeDoCliente {
			get {
				return this.nomeDoCliente;
			}
			set {
				if ((string.Equals(this.nomeDoCliente, value) == false))
				{
					this.nomeDoCliente = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoCliente)));
				}
			}
		}

		/// <summary>
		/// Diferença entre os pesos líquidos finais de origem e destino em mili quilogramas
		/// </summary>
		[DataMember(Name="P")]
		public decimal DiferencaPesosLiquidosFinais {
			get {
				return this.diferencaPesosLiquidosFinais;
			}
			set {
				if ((this.diferencaPesosLiquidosFinais.Equals(value) == false))
				{
					this.diferencaPesosLiquidosFinais = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(DiferencaPesosLiquidosFinais)));
				}
			}
		}

		/// <summary>
		/// Texto que representa o título do contrato no ERP
		/// </summary>
		[DataMember(Name="Q", EmitDefaultValue=false)]
		public string CaptionDoContrato {
			get {
				return this.captionDoContrato;
			}
			set {
				if ((string.Equals(this.captionDoContrato, value) == false))
				{
					this.captionDoContrato = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CaptionDoContrato)));
				}
			}
		}

		/// <summary>
		/// Nome do produtor quando a finalidade do romaneio é do tipo Contrato
		/// </summary>
		[DataMember(Name="R", EmitDefaultValue=false)]
		public string NomeDoProdutor {
			get {
				return this.nomeDoProdutor;
			}
			set {
				if ((string.Equals(this.nomeDoProdutor, value) == false))
				{
					this.nomeDoProdutor = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoProdutor)));
				}
			}
		}

		/// <summary>
		/// Código da fatura relacionada ao romaneio
		/// </summary>
		[DataMember(Name="S", EmitDefaultValue=false)]
		public Nullable<int> IdFatura {
			get {
				return this.idFatura;
			}
			set {
				if ((this.idFatura.Equals(value) == false))
				{
					this.idFatura = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdFatura)));
				}
			}
		}

		/// <summary>
		/// Código da determinação de umidade referente ao romaneio
		/// </summary>
		[DataMember(Name="T", EmitDefaultValue=false)]
		public Nullable<int> IdDeterminacaoDeUmidade {
			get {
				return this.idDeterminacaoDeUmidade;
			}
			set {
				if ((this.idDeterminacaoDeUmidade.Equals(value) == false))
				{
					this.idDeterminacaoDeUmidade = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdDeterminacaoDeUmidade)));
				}
			}
		}

		/// <summary>
		/// Tipo de local de origem do romaneio
		/// </summary>
		[DataMember(Name="U", EmitDefaultValue=false)]
		public string TipoDeOrigem {
			get {
				return this.tipoDeOrigem;
			}
			set {
				if ((string.Equals(this.tipoDeOrigem, value) == false))
				{
					this.tipoDeOrigem = value;
					// CaptionDoLocalDeOrigem has no setter, so every field it reads must announce
					// it too; a new input to the caption needs the same extra line.
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CaptionDoLocalDeOrigem)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipoDeOrigem)));
				}
			}
		}

		/// <summary>
		/// Nome do armazém quanto de origem de romaneio do tipo ARMAZÉM
		/// </summary>
		[DataMember(Name="V", EmitDefaultValue=false)]
		public string NomeDoLocalDeOrigem {
			get {
				return this.nomeDoLocalDeOrigem;
			}
			set {
				if ((string.Equals(this.nomeDoLocalDeOrigem, value) == false))
				{
					this.nomeDoLocalDeOrigem = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CaptionDoLocalDeOrigem)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoLocalDeOrigem)));
				}
			}
		}

		/// <summary>
		/// Código do talhão quando o tipo do local de origem do romaneio for TALHÃO
		/// </summary>
		[DataMember(Name="W", EmitDefaultValue=false)]
		public string CodigoDoTalhao {
			get {
				return this.codigoDoTalhao;
			}
			set {
				if ((string.Equals(this.codigoDoTalhao, value) == false))
				{
					this.codigoDoTalhao = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CaptionDoLocalDeOrigem)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CodigoDoTalhao)));
				}
			}
		}

		/// <summary>
		/// Nome do talhão quando o tipo do local de origem do romaneio for TALHÃO
		/// </summary>
		[DataMember(Name="X", EmitDefaultValue=false)]
		public string NomeDoTalhao {
			get {
				return this.nomeDoTalhao;
			}
			set {
				if ((string.Equals(this.nomeDoTalhao, value) == false))
				{
					this.nomeDoTalhao = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CaptionDoLocalDeOrigem)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoTalhao)));
				}
			}
		}

		/// <summary>
		/// Nome da cultura do talhão quando o tipo do local de origem do romaneio for TALHÃO
		/// </summary>
		[DataMember(Name="Y", EmitDefaultValue=false)]
		public string NomeDaCultura {
			get {
				return this.nomeDaCultura;
			}
			set {
				if ((string.Equals(this.nomeDaCultura, value) == false))
				{
					this.nomeDaCultura = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CaptionDoLocalDeOrigem)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaCultura)));
				}
			}
		}

		/// <summary>
		/// Nome da variedade da cultura do talhão quando o tipo do local de origem do romaneio for TALHÃO
		/// </summary>
		[DataMember(Name="Z", EmitDefaultValue=false)]
		public string NomeDaVariedade {
			get {
				return this.nomeDaVariedade;
			}
			set {
				if ((string.Equals(this.nomeDaVariedade, value) == false))
				{
					this.nomeDaVariedade = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CaptionDoLocalDeOrigem)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaVariedade)));
				}
			}
		}

		/// <summary>
		/// Informa se o cliente respondeu que a carga é de soja intacta
		/// </summary>
		[DataMember(Name="a")]
		public bool DeclarouSojaIntacta {
			get {
				return this.declarouSojaIntacta;
			}
			set {
				if ((this.declarouSojaIntacta != value))
				{
					this.declarouSojaIntacta = value;
					// Both text properties read this flag, so both are announced; the test text
					// turns null when the flag is true.
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TextoDeclarouSojaIntacta)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TextoTesteSojaIntactaPositivo)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(DeclarouSojaIntacta)));
				}
			}
		}

		/// <summary>
		/// Número do teste de soja intacta que o cliente declarou ser positivo
		/// </summary>
		[DataMember(Name="b")]
		public string NumeroTesteSojaIntacta {
			get {
				return this.numeroTesteSojaIntacta;
			}
			set {
				if ((string.Equals(this.numeroTesteSojaIntacta, value) == false))
				{
					this.numeroTesteSojaIntacta = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroTesteSojaIntacta)));
				}
			}
		}

		/// <summary>
		/// Informa se o teste de soja intacta foi positivo
		/// </summary>
		[DataMember(Name="c")]
		public bool TesteSojaIntactaPositivo {
			get {
				return this.testeSojaIntactaPositivo;
			}
			set {
				if ((this.testeSojaIntactaPositivo != value))
				{
					this.testeSojaIntactaPositivo = value;
					// TextoTesteSojaIntactaPositivo depends on this flag as well as on
					// DeclarouSojaIntacta.
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TextoTesteSojaIntactaPositivo)));
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TesteSojaIntactaPositivo)));
				}
			}
		}

		/// <summary>
		/// Nome institucional do local de origem composto pela concatenação de CodigoDoTalhao + NomeDoTalhao + NomeDaCultura + NomeDaVariedade. Também conhecido como aviso
		/// </summary>
		public string CaptionDoLocalDeOrigem {
			// Computed on every read and not serialized. Example: code "t01", name "T01 - Norte",
			// culture "Soja", variety "M8" gives "T01 NORTE - Soja - M8".
			get {
				// Only code and plot name are trimmed and upper-cased; culture and variety are
				// used exactly as stored.
				var codigoDoTalhao = string.IsNullOrEmpty(this.codigoDoTalhao) ? string.Empty : this.codigoDoTalhao.Trim().ToUpper();
				var nomeDoTalhao = string.IsNullOrEmpty(this.nomeDoTalhao) ? string.Empty : this.nomeDoTalhao.Trim().ToUpper();
				
				// The code is removed from the name wherever it occurs, including inside longer
				// words, and every hyphen is dropped, not only the separator.
				if(string.IsNullOrEmpty(nomeDoTalhao) == false)
				{
					if (string.IsNullOrEmpty(codigoDoTalhao) == false)
						nomeDoTalhao = nomeDoTalhao.Replace(codigoDoTalhao, string.Empty);
					nomeDoTalhao = nomeDoTalhao.Replace("-", string.Empty);
					nomeDoTalhao = nomeDoTalhao.Trim();
				}

				// When the name becomes empty after stripping, only the code is shown, with no
				// trailing space.
				var captionDoLocalDeOrigem = string.IsNullOrEmpty(nomeDoTalhao) ? codigoDoTalhao : string.Format("{0} {1}", codigoDoTalhao, nomeDoTalhao);

				// Only the exact text "ARMAZÉM" selects the warehouse name, which is returned as
				// is and may be null; any other type, including null, builds the plot caption,
				// which always contains " - " even when culture is null.
				return (this.tipoDeOrigem == "ARMAZÉM") ? this.nomeDoLocalDeOrigem : captionDoLocalDeOrigem + " - " + NomeDaCultura + (string.IsNullOrEmpty(this.nomeDaVariedade) ? string.Empty : " - " + this.nomeDaVariedade);
			}
		}

		/// <summary>
		/// Texto que informa se o cliente declarou que a carga é de soja intacta
		/// </summary>
		public string TextoDeclarouSojaIntacta {
			get {
				return this.DeclarouSojaIntacta ? "Sim" : "Não";
			}
		}

		/// <summary>
		/// Texto com o resultado do teste de soja intacta. Nulo quando o cliente declarou soja intacta
		/// </summary>
		public string TextoTesteSojaIntactaPositivo {
			// Null when the customer declared intact soy, so screens show no test result for
			// declared loads.
			get {
				if (this.DeclarouSojaIntacta)
					return null;

				return this.TesteSojaIntactaPositivo ? "Positivo" : "Negativo";
			}
		}

		/// <summary>
		/// The handler is copied to a local first so an unsubscribe on another thread between check
		/// and call cannot leave it null.
		/// </summary>
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, eventArgs);
		}
		}
}
