/*
 * Holds one Frotas reading tied to a client id: a timestamp and counts of service orders, budgets,
 * maintenance fees and exceptions, serialized under short member names.
 */
using System;
using System.Runtime.Serialization;

namespace DataTransfer.Proxy
{
  [DataContract(Name = "DC020")]
  public class LeituraFrotasProxy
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
      // Marks the stored time as UTC without converting it, so assigned and deserialized values
      // both carry that kind.
      set
      {
        this.dataEHora = DateTime.SpecifyKind(value, DateTimeKind.Utc);
      }
    }

    [DataMember(Name = "C")]
    public int IdCliente { get; set; }

    [DataMember(Name = "D")]
    public int NumeroDeOrdensDeServico { get; set; }

    [DataMember(Name = "E")]
    public int NumeroDeOrcamentos { get; set; }

    [DataMember(Name = "F")]
    public int NumeroDeTaxasDeManutencao { get; set; }

    [DataMember(Name = "G")]
    public int NumeroDeExcecoes { get; set; }

    /// <summary>
    /// Excluded from the contract, so it is null after deserialization until set.
    /// </summary>
    [IgnoreDataMember]
    public string NomeDoCliente { get; set; }
  }
}
