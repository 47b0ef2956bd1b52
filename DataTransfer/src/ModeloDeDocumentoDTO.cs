/*
 * Describes a document template with a type, name and text, serialized under short contract names.
 * Valida gathers every rule failure into one exception. Clona builds a new instance and fills it
 * through Copia. OnPropertyChanged raises the change event to any subscribers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace DataTransfer.DTO {
	[DataContract(Name = "DC028")]
	public class ModeloDeDocumentoDTO:INotifyPropertyChanged {
		[DataMember(Name = "A")]
		public int Id { get; set; }

		[DataMember(Name = "B")]
		public byte[] TimeStamp { get; set; }

		[DataMember(Name = "C")]
		public string TipoDeDocumento { get; set; }

		[DataMember(Name = "D")]
		public string Nome { get; set; }

		[DataMember(Name = "E")]
		public string Texto { get; set; }

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public void Valida() {
			var sb = new StringBuilder();
			// The type has to be one of the values in the constants list. A null type fails before
			// Contains is called.
			if (this.TipoDeDocumento == null || !Constants.Constants.TiposDeDocumentos.Tipos.Contains(this.TipoDeDocumento)) sb.AppendLine("Tipo de documento inválido!");
			// Trimming rejects whitespace-only names, unlike a plain empty check.
			if (this.Nome == null || this.Nome.Trim().Length == 0) sb.AppendLine("Nome inválido!");
			if (this.Texto == null || this.Texto.Trim().Length == 0) sb.AppendLine("Texto inválido!");
			if (sb.Length > 0) throw new Exception(sb.ToString());
		}

		/// <summary>
		/// The copy is shallow: TimeStamp is shared as the same array, and no event subscribers are
		/// carried over.
		/// </summary>
		public ModeloDeDocumentoDTO Clona() {
			var ret = new ModeloDeDocumentoDTO();
			ModeloDeDocumentoDTO.Copia(this, ret);
			return ret;
		}

		public static void Copia(ModeloDeDocumentoDTO origem, ModeloDeDocumentoDTO destino) {
			destino.Id = origem.Id;
			destino.Nome = origem.Nome;
			destino.Texto = origem.Texto;
			destino.TimeStamp = origem.TimeStamp;
			destino.TipoDeDocumento = origem.TipoDeDocumento;
		}

		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
			// Copying to a local means a subscriber removed between the null check and the call
			// cannot cause a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, eventArgs);
		}
	}
}
