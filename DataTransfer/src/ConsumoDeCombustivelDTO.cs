/*
 * Carries one asset's fuel consumption over a meter interval, serialized under the short contract
 * names DC119 and A to J. The derived work and average properties have no DataMember, so they are
 * not serialized and are recomputed from the stored readings.
 */
using System;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    [DataContract(Name = "DC119")]
    public class ConsumoDeCombustivelDTO
  {
    [DataMember(Name = "A")]
    public virtual int IdItemDeImobilizado { get; set; }

    [DataMember(Name = "B")]
    public virtual string NomeDaCategoriaDeImobilizado { get; set; }

    [DataMember(Name = "C")]
    public virtual string CodigoDeFrota { get; set; }

    [DataMember(Name = "D")]
    public virtual string NomeDoItemDeImobilizado { get; set; }

    [DataMember(Name = "E")]
    public virtual string NomeDaFazenda { get; set; }

    [DataMember(Name = "F")]
    public virtual decimal Consumo { get; set; }

    [DataMember(Name = "G")]
    public virtual int HorimetroOdometroInicial { get; set; }

    [DataMember(Name = "H")]
    public virtual int HorimetroOdometroFinal { get; set; }

    [DataMember(Name = "I")]
    public virtual string UnidadeDeTrabalho { get; set; }

    [DataMember(Name = "J")]
    public virtual decimal ValorTotalConsumo { get; set; }

    /// <summary>
    /// Final minus initial reading, e.g. 1200 - 1150 = 50; it goes negative if the final reading is
    /// smaller.
    /// </summary>
    public virtual int Trabalho { get { return this.HorimetroOdometroFinal - this.HorimetroOdometroInicial; } }

    public virtual string TrabalhoAsString { get { return string.Format("{0} {1}", this.Trabalho, this.UnidadeDeTrabalho); } }

    public virtual decimal ConsumoMedio { get
      {
        if (UnidadeDeTrabalho != "Hora")
          return 0M;
        // Applies only when the unit is "Hora": consumption 400 over 50 hours gives 8.0, and zero
        // work gives 0 instead of a division error.
        return this.Trabalho == 0 ? 0M : Decimal.Round(this.Consumo / this.Trabalho, 1);
      } }

    public virtual decimal RendimentoMedio
    {
      get
      {
        if (UnidadeDeTrabalho != "Km")
          return 0M;
        // Applies only when the unit is "Km": work divided by consumption, so 300 over 40 gives
        // 7.5, and zero consumption gives 0.
        return this.Consumo == 0M ? 0M : Decimal.Round(this.Trabalho / this.Consumo, 1);
      }
    }
    
    public virtual bool IsSummary { get { return false; } }
  }
}
