using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	/// <summary>Dados para relatório dos motoristas e equipamentos envolvidos no deslocamento dos animais. </summary>
	[DataContract(Name = "DC146", Namespace = "")]
	public class MotoristaDTO : DTOBase
	{
		#region Atributos e Propriedades

        /// <summary>Nome do motorista. </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
		public string Nome
		{
			get { return this.nome; }
			set
			{
				// object.Equals treats two nulls as equal, so setting null over null raises no
				// notification.
				if (object.Equals(this.nome, value))
					return;
				this.nome = value;
				// The name passed to OnPropertyChanged comes from PropertyNames, not from nameof, so a
				// renamed property needs its PropertyNames entry changed to match.
				this.OnPropertyChanged(PropertyNames.Nome);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string nome;

        /// <summary>Placa1 cadastrada no movimento. </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
		public string Placa1
		{
			get { return this.placa1; }
			set
			{
				if (object.Equals(this.placa1, value))
					return;
				this.placa1 = value;
				this.OnPropertyChanged(PropertyNames.Placa1);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string placa1;

        /// <summary>Placa2 cadastrada no movimento. </summary>
        [DataMember(Name = "C", EmitDefaultValue = false)]
		public string Placa2
		{
			get { return this.placa2; }
			set
			{
				if (object.Equals(this.placa2, value))
					return;
				this.placa2 = value;
				this.OnPropertyChanged(PropertyNames.Placa2);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string placa2;

        /// <summary>Data de referencia para exibição em Join na View. </summary>
        [IgnoreDataMember]
		public System.DateTime DataDeReferencia
		{
			get { return this.dataDeReferencia; }
			set
			{
				// The value is boxed here, so two DateTime values that differ only in Kind still
				// compare as equal and raise no notification.
				if (object.Equals(this.dataDeReferencia, value))
					return;
				this.dataDeReferencia = value;
				this.OnPropertyChanged(PropertyNames.DataDeReferencia);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		System.DateTime dataDeReferencia;


		#endregion
	}
}
