using System.Runtime.Serialization;


#pragma warning disable 1591

namespace DataTransfer.Proxy
{
	/// <summary>
	/// Estrutura que representa os dados de uma tabela de classificação de grãos
	/// </summary>
	[DataContract(Name="DC170", Namespace="")]
	public class TabelaDeClassificacaoDeGraosProxy
	{
		/// <summary>
		/// Código da tabela de classificação de grãos no ERP
		/// </summary>
		[DataMember(Name="A")]
		public int IdTabela { get; set; }

		/// <summary>
		/// Nome da cultura onde a tabela está associada
		/// </summary>
		[DataMember(Name="B")]
		public string NomeDaCultura { get; set; }

		/// <summary>
		/// Nome da tabela de classificação de grãos no ERP
		/// </summary>
		[DataMember(Name="C")]
		public string NomeDaTabela { get; set; }

		/// <summary>
		/// Código da situação da cultura onde a tabela está associada. O domínio de valores é: A (Ativa) e B (Bloqueada)
		/// </summary>
		[DataMember(Name="D")]
		public string Situacao { get; set; }
		}
}
