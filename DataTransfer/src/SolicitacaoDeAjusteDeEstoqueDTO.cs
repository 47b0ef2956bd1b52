/*
 * Pairs an AjusteDeEstoqueDTO with the justification text sent along with it as a single request
 * object, with woven property change notification.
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
	public class SolicitacaoDeAjusteDeEstoqueDTO
	{
		#region Propriedades
        public string Justificativa { get; set; }

        public AjusteDeEstoqueDTO Ajuste { get; set; }
		#endregion
	}
}
#pragma warning restore 1591
#pragma warning restore 612
