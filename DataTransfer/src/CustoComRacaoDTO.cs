/*
 * Carries feed consumption and cost figures for one IdGranja and IdItemDeEstoque pair. The data
 * contract gives it short member names A to I. The two theoretical consumption values are excluded
 * from serialization. The totals and the cost per kg are computed on each read.
 */
using System;
using System.Runtime.Serialization;
namespace DataTransfer.DTO
{
  [DataContract(Name = "DC071", Namespace = "")]
  public class CustoComRacaoDTO
  {
    [DataMember(Name = "A")]
    public int IdGranja { get; set; }

    [DataMember(Name = "B")]
    public int IdItemDeEstoque { get; set; }

    [DataMember(Name = "C")]
    public Decimal ConsumoDeProduto { get; set; }

    [DataMember(Name = "D")]
    public Decimal ConsumoDeMilhoUmido { get; set; }

    [DataMember(Name = "E")]
    public Decimal ConsumoDeMilhoSeco { get; set; }

    [DataMember(Name = "F")]
    public Decimal CustoDoProduto { get; set; }

    [DataMember(Name = "G")]
    public Decimal CustoDoMilhoUmido { get; set; }

    [DataMember(Name = "H")]
    public Decimal CustoDoMilhoSeco { get; set; }

    [DataMember(Name = "I")]
    public Decimal CustosIndiretos { get; set; }

    [IgnoreDataMember]
    public Decimal ConsumoTeoricoDeMilhoUmido { get; set; }

    [IgnoreDataMember]
    public Decimal ConsumoTeoricoDeMilhoSeco { get; set; }

    public Decimal ConsumoTotal
    {
      get
      {
        return this.ConsumoDeProduto + this.ConsumoDeMilhoUmido + this.ConsumoDeMilhoSeco;
      }
    }

    public Decimal CustoTotal
    {
      get
      {
        return this.CustoDoProduto + this.CustoDoMilhoUmido + this.CustoDoMilhoSeco + this.CustosIndiretos;
      }
    }

    public Decimal CustoPorKg
    {
      get
      {
        // A zero guard avoids dividing by zero. Example: consumption 100+50+50=200 and costs
        // 300+100+80+20=500 give 2.5.
        return this.ConsumoTotal == Decimal.Zero ? Decimal.Zero : this.CustoTotal / this.ConsumoTotal;
      }
    }
  }
}
