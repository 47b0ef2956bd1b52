/*
 * Carries budgeted-versus-actual figures for one company and reference date as a list of items,
 * each keyed by accounting account, optional cost centre and business unit.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO {
	[DataContract]
	[Serializable]	
	[AddINotifyPropertyChangedInterface]
	public class ExtratoDeOrcadoRealizadoDTO {
		private DateTime dataReferencia;

		[DataMember]
		public int IdEmpresa { get; set; }
        [DataMember]
        public DateTime DataReferencia {
            get { return dataReferencia; }
            // Every assignment passes through ToUtc, including assignments made while
            // deserializing, so the getter returns the converted value rather than the raw one.
            set { dataReferencia = value.ToUtc(); }
        }
        [DataMember]
        public List<ItemDTO> Itens { get; set; }

        public class ItemDTO {
            public int IdContaContabil { get; set; }
            /// <summary>
            /// Unlike the other ids, this one may be null.
            /// </summary>
            public int? IdCentroDeCusto { get; set; }
            public int IdUnidadeDeNegocio { get; set; }
            public decimal ValorOrcado { get; set; }
            public decimal ValorRealizado { get; set; }
        }
	}
}
