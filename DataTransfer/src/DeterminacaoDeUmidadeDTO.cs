/*
 * Records one sample measurement, with moisture, temperature, hectoliter weight, impurities and
 * damaged share, tied to a vehicle plate, lot, sample number and product name. It is serialized
 * under a data contract with short member names. The date property stamps its stored value as Utc,
 * and Copia transfers every serialized member from one instance onto another.
 */
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    [DataContract(Name = "DC122")]
    public class DeterminacaoDeUmidadeDTO : DTOBase {
        /// <summary>
        /// Id and DataEHora lack EmitDefaultValue = false, so they are written even when zero or at
        /// the minimum date.
        /// </summary>
        [DataMember(Name = "A")]
        public System.Int32 Id { get; set; }
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp { get; set; }
        [DataMember(Name = "C")]
        public DateTime DataEHora {
            get { return dataEHora; }
            // DateTime equality compares ticks only and ignores Kind. So a value with the same
            // ticks returns early and keeps the stored Kind. For the same reason, setting
            // DateTime.MinValue on a new instance leaves the field Unspecified.
            set {
                if (Equals(dataEHora, value)) return;
                // SpecifyKind only relabels the value: 10:00 local is stored as 10:00 Utc, with no
                // conversion of the clock time.
                dataEHora = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public String PlacaDoVeiculo { get; set; }
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public String NumeroDoLote { get; set; }
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public System.Nullable<System.Int32> NumeroDaAmostra { get; set; }
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public String NomeDoProduto { get; set; }
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public System.Nullable<decimal> Umidade { get; set; }
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public System.Nullable<decimal> Temperatura { get; set; }
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public System.Nullable<decimal> PesoHectolitrico { get; set; }
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public System.Nullable<decimal> Impurezas { get; set; }
        [DataMember(Name = "L", EmitDefaultValue = false)]
        public System.Nullable<decimal> Avariados { get; set; }

        /// <summary>
        /// Copies all twelve serialized members. The TimeStamp array is assigned by reference, so
        /// both instances share the same byte array afterwards.
        /// </summary>
        public static void Copia(DeterminacaoDeUmidadeDTO origem, DeterminacaoDeUmidadeDTO destino)
        {
            destino.Avariados = origem.Avariados;
            // Reads the source's private field directly, and the destination's setter then applies
            // the Utc kind again.
            destino.DataEHora = origem.dataEHora;
            destino.Id = origem.Id;
            destino.Impurezas = origem.Impurezas;
            destino.NomeDoProduto = origem.NomeDoProduto;
            destino.NumeroDaAmostra = origem.NumeroDaAmostra;
            destino.NumeroDoLote = origem.NumeroDoLote;
            destino.PesoHectolitrico = origem.PesoHectolitrico;

            destino.PlacaDoVeiculo = origem.PlacaDoVeiculo;
            destino.Temperatura = origem.Temperatura;
            destino.TimeStamp = origem.TimeStamp;
            destino.Umidade = origem.Umidade;
        }

        /// <summary>
        /// The serializer sets DataEHora through its property, so deserialized values also pass
        /// through the Utc relabeling.
        /// </summary>
        private DateTime dataEHora;
    }
}
