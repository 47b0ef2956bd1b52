/*
 * Describes one transfer of retained costs: which cost ids move, origin and destination storage
 * locations, the credit ledger account, business unit and agricultural year id. The nested classes
 * are slim copies holding only ids and display fields. Only the outer class gets woven property
 * change notification.
 */
#pragma warning disable 1591
#pragma warning disable 612

namespace DataTransfer.DTO
{
	using PropertyChanged;
	using System;
	using System.Collections.Generic;

	using System.ServiceModel;
	using Infra;

	/// <summary>
	/// Classe de transferência de dados: .
	/// </summary>
	[AddINotifyPropertyChangedInterface]
	public class TransferenciaDeRetencaoDTO
	{
		#region Propriedades
        /// <summary>
        /// Several costs can move in one request, and nothing here checks the list for null or
        /// emptiness.
        /// </summary>
        public List<int> IdsCustos { get; set; }

        public LocalDeArmazenagemDTO LocalDeOrigem { get; set; }

        public LocalDeArmazenagemDTO LocalDeDestino { get; set; }

        public ContaContabilDTO ContaCredito { get; set; }

        public UnidadeDeNegocioDTO UnidadeDeNegocio { get; set; }

        public int IdAnoAgricola { get; set; }
		#endregion

		#region inserção manual
		public class LocalDeArmazenagemDTO
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}
		public class ContaContabilDTO
		{
			public int Id { get; set; }
			public string Classificacao { get; set; }
			public string Nome { get; set; }
			public int CodigoReduzido { get; set; }
			/// <summary>
			/// The account carries its own business unit flag, while the outer UnidadeDeNegocio is
			/// a separate property with no link enforced here.
			/// </summary>
			public Boolean IsExigeUnidadeDeNegocio { get; set; }
		}
		public class UnidadeDeNegocioDTO
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}
		#endregion
	}
}
#pragma warning restore 1591
#pragma warning restore 612
