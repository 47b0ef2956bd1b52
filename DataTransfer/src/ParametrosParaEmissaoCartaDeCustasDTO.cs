/*
 * Bundles company, client, optional invoice and document model ids as the parameters of one
 * emission request, with property change notification woven in by the attribute.
 */
#pragma warning disable 1591
#pragma warning disable 612

namespace DataTransfer.DTO
{
	using PropertyChanged;

	using System.ServiceModel;
	using Infra;

	/// <summary>
	/// Classe de transferência de dados: .
	/// </summary>
	[AddINotifyPropertyChangedInterface]
	public class ParametrosParaEmissaoCartaDeCustasDTO
	{
		#region Propriedades
        public int IdEmpresa { get; set; }

        public int IdCliente { get; set; }

        /// <summary>
        /// Nullable, so a request may carry no invoice at all.
        /// </summary>
        public int? IdFatura { get; set; }

        public int idModeloDeDocumento { get; set; }
		#endregion
	}
}
#pragma warning restore 1591
#pragma warning restore 612
