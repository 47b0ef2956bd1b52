/*
 * Holds one Econocar reading: a timestamp plus counts of service orders, budgets, clients and
 * exceptions, serialized under short member names.
 */
using System;
using System.Runtime.Serialization;

namespace DataTransfer.Proxy
{
  [DataContract(Name = "DC190")]
  public class LeituraEconocarProxy
  {
    private DateTime dataEHora;

    [DataMember(Name = "A")]
    public int Id { get; set; }

    [DataMember(Name = "B")]
    public DateTime DataEHora
    {
      get
      {
        return this.dataEHora;
      }
      // SpecifyKind only relabels the value as UTC without shifting its clock time, so a local
      // 14:00 stays 14:00.
      set
      {
        this.dataEHora = DateTime.SpecifyKind(value, DateTimeKind.Utc);
      }
    }

    [DataMember(Name = "C")]
    public int NumeroDeOrdensDeServico { get; set; }

    [DataMember(Name = "D")]
    public int NumeroDeOrcamentos { get; set; }

    [DataMember(Name = "E")]
    public int NumeroDeClientes { get; set; }

    [DataMember(Name = "F")]
    public int NumeroDeExcecoes { get; set; }
  }
}
