/*
 * Wraps a list of transaction records; each record is serialized by DataContractSerializer under
 * short member names, with default values omitted.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace DataTransfer.DTO
{
  public class TransacoesRealizadasDTO
  {
    public List<TransacoesRealizadasDTO.TransacaoDTO> Transacoes { get; set; }

    [DataContract(Name = "DC292", Namespace = "")]
    public class TransacaoDTO
    {
      private DateTime dataEHora;

      /// <summary>
      /// With EmitDefaultValue false, an Id of 0, null strings, a null IdOrigem and a default
      /// DateTime are left out of the serialized output entirely.
      /// </summary>
      [DataMember(Name = "A", EmitDefaultValue = false)]
      public int Id { get; set; }

      [DataMember(Name = "B", EmitDefaultValue = false)]
      public string Transacao { get; set; }

      [DataMember(Name = "C", EmitDefaultValue = false)]
      public string NomeDoUsuario { get; set; }

      [DataMember(Name = "D", EmitDefaultValue = false)]
      public DateTime DataEHora
      {
        get => this.dataEHora;
        // The value passes through ToUtc before storage, so the getter returns the converted value
        // rather than what was assigned.
        set => this.dataEHora = value.ToUtc();
      }

      [DataMember(Name = "E", EmitDefaultValue = false)]
      public string Tela { get; set; }

      [DataMember(Name = "F", EmitDefaultValue = false)]
      public int? IdOrigem { get; set; }

      [DataMember(Name = "G", EmitDefaultValue = false)]
      public string Descricao { get; set; }
    }
  }
}
