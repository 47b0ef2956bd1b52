namespace DataTransfer.DTO
{

	/// <summary>
	/// Sales order passed between layers, with its issuing company, customer and line items nested
	/// as inner types.
	/// </summary>
	public class PedidoDeVendaDTO : DTOBase
	{
		private System.DateTime dataDeEmissao;

		public int Id { get; set; }
		public System.DateTime DataDeEmissao
		{
			get { return dataDeEmissao; }
			// SpecifyKind only relabels the kind and never converts the clock value, so a local
			// 14:00 is stored as 14:00 UTC. Callers must pass a time that is already UTC.
			set { dataDeEmissao = System.DateTime.SpecifyKind(value, System.DateTimeKind.Utc); }
		}
		public string NumeroDoPedido { get; set; }
		/// <summary>
		/// Opaque concurrency stamp carried through unchanged; this class never reads or alters it.
		/// </summary>
		public byte[] TimeStamp { get; set; }
		public Empresa InfoEmpresa { get; set; }
		public Cliente InfoCliente { get; set; }
		/// <summary>
		/// No initializer here, so this stays null until a caller assigns a list.
		/// </summary>
		public System.Collections.Generic.List<Item> Itens { get; set; }

		/// <summary>
		/// Matéria-prima presente no pedido.
		/// </summary>
		[PropertyChanged.AddINotifyPropertyChangedInterface]
		public class Item
		{
			public int Id { get; set; }
			public int IdPedido { get; set; }
			public ItemDeEstoque InfoItemDeEstoque { get; set; }
			public LocalDeArmazenagem InfoLocalDeArmazenagem { get; set; }
			public Lavoura InfoLavoura { get; set; }
			public decimal PrecoUnitario { get; set; }
			public decimal Quantidade { get; set; }
			/// <summary>
			/// Set independently of PrecoUnitario and Quantidade; nothing in this class recomputes
			/// it when either changes.
			/// </summary>
			public decimal Valor { get; set; }
		}

		/// <summary>
		/// Empresa que efetua o pedido.
		/// </summary>
		[PropertyChanged.AddINotifyPropertyChangedInterface]
		public class Empresa
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}

		/// <summary>
		/// Cliente que recebe o pedido.
		/// </summary>
		[PropertyChanged.AddINotifyPropertyChangedInterface]
		public class Cliente
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}

		/// <summary>
		/// Matéria-prima disponível no estoque.
		/// </summary>
		[PropertyChanged.AddINotifyPropertyChangedInterface]
		public class ItemDeEstoque
		{
			public int Id { get; set; }
			public string Nome { get; set; }
			public UnidadeDeMedida InfoUnidadeDeMedida { get; set; }
		}

		/// <summary>
		/// Unidade em que a matéria-prima é medida.
		/// </summary>
		[PropertyChanged.AddINotifyPropertyChangedInterface]
		public class UnidadeDeMedida
		{
			public int Id { get; set; }
			public string Abreviatura { get; set; }
		}

		/// <summary>
		/// Local onde a matéria-prima é armazenada.
		/// </summary>
		[PropertyChanged.AddINotifyPropertyChangedInterface]
		public class LocalDeArmazenagem
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}

		/// <summary>
		/// Lavoura que recebe a matéria-prima.
		/// </summary>
		[PropertyChanged.AddINotifyPropertyChangedInterface]
		public class Lavoura
		{
			public int Id { get; set; }
			public string NomeDaFazenda { get; set; }
			public string CodigoDoTalhao { get; set; }
		}
	}
}
