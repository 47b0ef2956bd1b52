/*
 * Holds one reception cost table record (id, stock item id, name, active flag) for data-contract
 * exchange and tells bound listeners when a value changes. Each setter compares the stored value
 * with the new one and only on a difference stores it and then calls OnPropertyChanged, so
 * assigning an equal value raises nothing. The wire names A to D come from the DataMember
 * attributes, so renaming a property does not change the serialized form.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;


#pragma warning disable 1591

namespace DataTransfer.Proxy
{
	/// <summary>
	/// Tabela de custos de recepção
	/// </summary>
	[DataContract(Name="DC074", Namespace="")]
	public class TabelaDeCustosDeRecepcaoProxy : System.ComponentModel.INotifyPropertyChanged
	{
		private int id;
		private int idItemDeEstoque;
		private string nome;
		private bool ativa;

		/// <summary>
		/// The field target puts NonSerialized on the event's backing field, keeping subscriber
		/// lists out of serializers that honour that attribute.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Código da tabela
		/// </summary>
		[DataMember(Name="A")]
		public int Id {
			get {
				return this.id;
			}
			set {
				if ((this.id != value))
				{
					this.id = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
				}
			}
		}

		/// <summary>
		/// Código do item de estoque da tabela
		/// </summary>
		[DataMember(Name="B")]
		public int IdItemDeEstoque {
			get {
				return this.idItemDeEstoque;
			}
			set {
				if ((this.idItemDeEstoque != value))
				{
					this.idItemDeEstoque = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdItemDeEstoque)));
				}
			}
		}

		/// <summary>
		/// Nome da tabela de custos
		/// </summary>
		[DataMember(Name="C")]
		public string Nome {
			get {
				return this.nome;
			}
			set {
				// The static string.Equals accepts null on either side, so going from null to null
				// raises no notification.
				if ((string.Equals(this.nome, value) == false))
				{
					this.nome = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Nome)));
				}
			}
		}

		/// <summary>
		/// Situação da tabela
		/// </summary>
		[DataMember(Name="D")]
		public bool Ativa {
			get {
				return this.ativa;
			}
			set {
				if ((this.ativa != value))
				{
					this.ativa = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ativa)));
				}
			}
		}

		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			// Copying the delegate to a local first avoids a null call if the last subscriber
			// detaches between the check and the call.
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, eventArgs);
		}
		}
}
