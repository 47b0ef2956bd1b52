/*
 * Holds a text note written by a user and tied to an object and link by id. It is serialized as a
 * data contract with one-letter member names. Both dates are forced to UTC kind when set, and
 * Copia transfers values between two existing instances.
 */
using System;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The empty Namespace and the short contract and member names become the element names on the
    /// wire. Renaming them breaks compatibility with payloads that were already serialized.
    /// </summary>
    [DataContract(Name = "DC179", Namespace = "")]
    public class AnotacaoDTO
    {
        private DateTime dataDeCriacao;
        private DateTime? dataDeAlteracao;

        [DataMember(Name = "A")]
        public int Id { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a null Timestamp is left out of the serialized output
        /// instead of being written as null.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] Timestamp { get; set; }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int? IdMotivo { get; set; }

        /// <summary>
        /// A value of 0 is omitted when serialized, just like null for IdMotivo. A reader then sees
        /// that member missing rather than holding 0.
        /// </summary>
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public int IdVinculo { get; set; }

        [DataMember(Name = "E", EmitDefaultValue = false)]
        public int IdObjeto { get; set; }

        [DataMember(Name = "F")]
        public DateTime DataDeCriacao
        {
            get { return dataDeCriacao; }
            set { dataDeCriacao = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }

        [DataMember(Name = "G")]
        public int IdUsuario { get; set; }

        [DataMember(Name = "H")]
        public string Texto { get; set; }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public DateTime? DataDeAlteracao
        {
            get { return dataDeAlteracao; }
            // A null value stays null. A real date keeps its clock value and is only relabelled as
            // UTC, in the same way as DataDeCriacao.
            set { dataDeAlteracao = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : default(DateTime?); }
        }

        [DataMember(Name = "J")]
        public string NomeDoUsuario { get; set; }

        /// <summary>
        /// Passing DataDeCriacao and DataDeAlteracao back through the setters keeps their UTC kind
        /// on destino.
        /// </summary>
        public static void Copia(AnotacaoDTO origem, AnotacaoDTO destino)
        {
            destino.DataDeAlteracao = origem.DataDeAlteracao;
            destino.DataDeCriacao = origem.DataDeCriacao;
            destino.Id = origem.Id;
            destino.IdMotivo = origem.IdMotivo;
            destino.IdObjeto = origem.IdObjeto;
            destino.IdUsuario = origem.IdUsuario;
            destino.IdVinculo = origem.IdVinculo;
            destino.NomeDoUsuario = origem.NomeDoUsuario;
            destino.Texto = origem.Texto;
        }
    }
}
