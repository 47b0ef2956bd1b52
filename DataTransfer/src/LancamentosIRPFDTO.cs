/*
 * Carries a list of entries, each a data contract whose members are serialized under one-letter
 * names. Every date setter forces the stored value to DateTimeKind.Utc, and this also happens
 * during deserialization because the serializer writes through the property setters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
   public class LancamentosIRPFDTO {
      public List<Lancamento> Lancamentos;

      [DataContract(Name = "DC182", Namespace = "")]
      public class Lancamento {
         private DateTime dataReferencia;
         private DateTime? dataEHoraAtualizacao;
         private DateTime? dataEHoraAtualizacaoOrigem;

         /// <summary>
         /// With EmitDefaultValue false, a zero Id or Valor, a null string or a null date is left
         /// out of the serialized output and reads back as its default.
         /// </summary>
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public DateTime DataReferencia {
            get => dataReferencia;
            // SpecifyKind only relabels the Kind without shifting the clock time, so 10:00 marked
            // Local is stored as 10:00 Utc.
            set => dataReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
         }

         [DataMember(Name = "C", EmitDefaultValue = false)]
         public int IdEmpresa { get; set; }

         [DataMember(Name = "D", EmitDefaultValue = false)]
         public string Historico { get; set; }

         [DataMember(Name = "E", EmitDefaultValue = false)]
         public string NumeroDocumento { get; set; }

         [DataMember(Name = "F", EmitDefaultValue = false)]
         public int? IdOrigem { get; set; }

         [DataMember(Name = "G", EmitDefaultValue = false)]
         public decimal Valor { get; set; }

         [DataMember(Name = "H", EmitDefaultValue = false)]
         public DateTime? DataEHoraAtualizacao {
            get => dataEHoraAtualizacao;
            // A null value stays null; only a present value is relabeled as Utc.
            set => dataEHoraAtualizacao = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
         }

         [DataMember(Name = "I", EmitDefaultValue = false)]
         public DateTime? DataEHoraAtualizacaoOrigem {
            get => dataEHoraAtualizacaoOrigem;
            set => dataEHoraAtualizacaoOrigem = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
         }

         /// <summary>
         /// Not serialized, so it arrives null on the receiving side and must be filled there.
         /// </summary>
         [IgnoreDataMember]
         public string NomeDaEmpresa { get; set; }
      }
   }
}
