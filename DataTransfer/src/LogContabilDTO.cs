/*
 * Carries accounting log entries along with lookup lists of generic id/name values for
 * classifications, account names, companies, cost centers, business units and origins. Each Item
 * stores ids under short data contract names. Its display-name properties are excluded from the
 * contract, so a receiver has to fill them from the lists itself.
 */
using Constants.VO;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
	public class LogContabilDTO : DTOBase {
		public List<Item> Itens { get; set; }

		public List<GenericoVO> Classificacoes { get; set; }

		public List<GenericoVO> NomesDeContas { get; set; }

		public List<GenericoVO> Empresas { get; set; }

		public List<GenericoVO> CentrosDeCustos { get; set; }

		public List<GenericoVO> UnidadesDeNegocios { get; set; }

		public List<GenericoVO> Origens { get; set; }

		/// <summary>
		/// Every member uses EmitDefaultValue = false, so zero ids, a zero Valor or null strings
		/// are left out of the payload and come back as their type defaults on deserialization.
		/// </summary>
		[DataContract(Name = "DC157", Namespace = "")]
		public class Item {
			private DateTime dataCriacao;
			private DateTime dataReferencia;

			[DataMember(Name = "A", EmitDefaultValue = false)]
			public DateTime DataCriacao {
				get {
					return this.dataCriacao;
				}
				// SpecifyKind only relabels the kind and does not convert the time. A local 10:00
				// is stored as 10:00 marked Utc, which keeps serialized values from being shifted
				// by time zone.
				set {
					this.dataCriacao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				}
			}

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public DateTime DataReferencia {
				get {
					return this.dataReferencia;
				}
				set {
					// Same relabeling as DataCriacao, so both dates always read back with Kind
					// Utc.
					this.dataReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				}
			}

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public int IdLancamento { get; set; }

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public int IdContaContabil { get; set; }

			[DataMember(Name = "E", EmitDefaultValue = false)]
			public int CodigoReduzido { get; set; }

			[DataMember(Name = "F", EmitDefaultValue = false)]
			public int IdEmpresa { get; set; }

			/// <summary>
			/// Nullable, so with EmitDefaultValue = false a missing cost center is omitted, but an
			/// explicit 0 is still sent.
			/// </summary>
			[DataMember(Name = "G", EmitDefaultValue = false)]
			public int? IdCentroDeCusto { get; set; }

			[DataMember(Name = "H", EmitDefaultValue = false)]
			public int? IdUnidadeDeNegocio { get; set; }

			[DataMember(Name = "I", EmitDefaultValue = false)]
			public string Natureza { get; set; }

			[DataMember(Name = "J", EmitDefaultValue = false)]
			public string Operacao { get; set; }

			[DataMember(Name = "K", EmitDefaultValue = false)]
			public string Historico { get; set; }

			[DataMember(Name = "L", EmitDefaultValue = false)]
			public decimal Valor { get; set; }

			[DataMember(Name = "M", EmitDefaultValue = false)]
			public int IdOrigem { get; set; }

			/// <summary>
			/// Ignored members such as this are not serialized and arrive null on the receiving
			/// side.
			/// </summary>
			[IgnoreDataMember]
			public string Classificacao { get; set; }

			[IgnoreDataMember]
			public string NomeDaConta { get; set; }

			[IgnoreDataMember]
			public string NomeDaEmpresa { get; set; }

			[IgnoreDataMember]
			public string NomeDoCentroDeCusto { get; set; }

			[IgnoreDataMember]
			public string NomeDaUnidadeDeNegocio { get; set; }

			[IgnoreDataMember]
			public string Origem { get; set; }

			/// <summary>
			/// Contract names are case-sensitive, so "a" is a separate member from DataCriacao's
			/// "A".
			/// </summary>
			[DataMember(Name = "a", EmitDefaultValue = false)]
			public int OrigemKey {
				get;
				set;
			}
		}
	}
}
