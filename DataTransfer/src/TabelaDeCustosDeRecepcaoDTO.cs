/*
 * Carries one named, active-flagged table tied to a stock item, plus a list of nested bands that
 * each hold a moisture value, a cost per ton and a retention percentage. Both classes are data
 * contracts whose members serialize under single-letter names, and both expose a PropertyChanged
 * event for binding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The serializer uses the contract and member Name values, not the C# names, so renaming a
	/// property keeps the wire format but changing a Name breaks exchange with existing peers.
	/// </summary>
	[DataContract(Name = "DC075", Namespace = "")]
	public class TabelaDeCustosDeRecepcaoDTO : INotifyPropertyChanged
	{
		public TabelaDeCustosDeRecepcaoDTO()
		{
		}

		public event PropertyChangedEventHandler PropertyChanged;

		[DataMember(Name = "A")]
		public int Id { get; set; }
		[DataMember(Name = "B")]
		public byte[] TimeStamp { get; set; }
		[DataMember(Name = "C")]
		public int IdItemDeEstoque { get; set; }
		[DataMember(Name = "D")]
		public string Nome { get; set; }
		[DataMember(Name = "E")]
		public bool Ativa { get; set; }
		[DataMember(Name = "F")]
		public List<Faixa> Faixas { get; set; }


		/// <summary>
		/// The nested band has its own contract name and letter names, so its "A" is unrelated to
		/// the outer table's "A".
		/// </summary>
		[DataContract(Name = "DC076", Namespace = "")]
		public class Faixa : INotifyPropertyChanged
		{
			public event PropertyChangedEventHandler PropertyChanged;

			[DataMember(Name = "A")]
			public int Id { get; set; }
			[DataMember(Name = "B")]
			public int IdTabela { get; set; }
			[DataMember(Name = "C")]
			public decimal Umidade { get; set; }
			[DataMember(Name = "D")]
			public decimal CustoPorTonelada { get; set; }
			[DataMember(Name = "E")]
			public decimal PercDeRetencao { get; set; }
		}
	}
}
