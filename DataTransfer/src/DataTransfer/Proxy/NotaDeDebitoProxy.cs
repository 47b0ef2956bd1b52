/*
 * Carries a debit note through a data contract, with Fody weaving change notification into its
 * setters. Both date setters relabel values as UTC, the invoice id and date may be null, and the
 * company and client ids are kept out of the serialized form.
 */
using PropertyChanged;
using System;
using System.Runtime.Serialization;

namespace DataTransfer.Proxy
{
  [DataContract(Name = "DC195", Namespace = "")]
  [AddINotifyPropertyChangedInterface]
  public class NotaDeDebitoProxy
  {
    private DateTime dataDeEmissao;
    private DateTime? dataDaFatura;

    /// <summary>
    /// Because of EmitDefaultValue = false, zero ids and amounts and null optional fields are left
    /// out on write.
    /// </summary>
    [DataMember(Name = "A", EmitDefaultValue = false)]
    public int Id { get; set; }

    [DataMember(Name = "B", EmitDefaultValue = false)]
    public DateTime DataDeEmissao
    {
      get
      {
        return this.dataDeEmissao;
      }
      set
      {
        this.dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
      }
    }

    [DataMember(Name = "C", EmitDefaultValue = false)]
    public string NomeDoCliente { get; set; }

    [DataMember(Name = "D", EmitDefaultValue = false)]
    public int? IdFatura { get; set; }

    [DataMember(Name = "E", EmitDefaultValue = false)]
    public DateTime? DataDaFatura
    {
      get
      {
        return this.dataDaFatura;
      }
      set
      {
        // Null passes through unchanged; any other value keeps its clock time and is only marked
        // UTC.
        this.dataDaFatura = !value.HasValue ? new DateTime?() : new DateTime?(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc));
      }
    }

    [DataMember(Name = "F", EmitDefaultValue = false)]
    public Decimal ValorTotal { get; set; }

    [DataMember(Name = "G", EmitDefaultValue = false)]
    public Decimal SaldoDeAdiantamentos { get; set; }

    [IgnoreDataMember]
    public int IdEmpresa { get; set; }

    [IgnoreDataMember]
    public int IdCliente { get; set; }
  }
}
