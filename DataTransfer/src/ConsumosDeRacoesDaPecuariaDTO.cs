/*
 * Carries feed-consumption records per livestock location, and each Item holds seven
 * animal-category head counts and seven matching consumption totals. Normaliza collects the
 * location Id and name pairs from the items into LocaisDePecuaria. Denormaliza copies the names
 * back onto the items from that lookup, so LocaisDePecuaria must be filled before it runs. The
 * location name on Item is left out of the data contract, so the lookup is where the name is
 * carried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
  public class ConsumosDeRacoesDaPecuariaDTO
  {
    /// <summary>
    /// Short member names keep the serialized form compact, and EmitDefaultValue false leaves out
    /// zero counts and a default date.
    /// </summary>
    [DataContract(Name = "DC212", Namespace = "")]
    public class Item
    {
      private DateTime dataDeReferencia;

      [DataMember(Name = "A", EmitDefaultValue = false)]
      public int Id { get; set; }
      [DataMember(Name = "B", EmitDefaultValue = false)]
      public DateTime DataDeReferencia
      {
        get { return dataDeReferencia; }
        set { dataDeReferencia = value.ToUtc(); }
      }
      [DataMember(Name = "C", EmitDefaultValue = false)]
      public int IdLocalDePecuaria { get; set; }
      [DataMember(Name = "D", EmitDefaultValue = false)]
      public int NumeroDeBezerros { get; set; }
      [DataMember(Name = "E", EmitDefaultValue = false)]
      public int NumeroDeBezerras { get; set; }
      [DataMember(Name = "F", EmitDefaultValue = false)]
      public int NumeroDeNovilhos { get; set; }
      [DataMember(Name = "G", EmitDefaultValue = false)]
      public int NumeroDeNovilhas { get; set; }
      [DataMember(Name = "H", EmitDefaultValue = false)]
      public int NumeroDeBois { get; set; }
      [DataMember(Name = "I", EmitDefaultValue = false)]
      public int NumeroDeVacas { get; set; }
      [DataMember(Name = "J", EmitDefaultValue = false)]
      public int NumeroDeTouros { get; set; }
      [DataMember(Name = "K", EmitDefaultValue = false)]
      public int ConsumoTotalBezerros { get; set; }
      [DataMember(Name = "L", EmitDefaultValue = false)]
      public int ConsumoTotalBezerras { get; set; }
      [DataMember(Name = "M", EmitDefaultValue = false)]
      public int ConsumoTotalNovilhos { get; set; }
      [DataMember(Name = "N", EmitDefaultValue = false)]
      public int ConsumoTotalNovilhas { get; set; }
      [DataMember(Name = "O", EmitDefaultValue = false)]
      public int ConsumoTotalBois { get; set; }
      [DataMember(Name = "P", EmitDefaultValue = false)]
      public int ConsumoTotalVacas { get; set; }
      [DataMember(Name = "Q", EmitDefaultValue = false)]
      public int ConsumoTotalTouros { get; set; }

      /// <summary>
      /// Not serialized; Denormaliza fills it from LocaisDePecuaria.
      /// </summary>
      [IgnoreDataMember]
      public string NomeDoLocalDePecuaria { get; set; }

      /// <summary>
      /// Computed on each read and has no DataMember, so the contract never serializes it; for
      /// example, 4 bezerros, 6 vacas and 0 in every other category give 10.
      /// </summary>
      public int NumeroTotalDeAnimais
      {
        get
        {
          return NumeroDeBezerros +
                 NumeroDeBezerras +
                 NumeroDeNovilhos +
                 NumeroDeNovilhas +
                 NumeroDeBois +
                 NumeroDeVacas +
                 NumeroDeTouros;
        }
      }

      /// <summary>
      /// Computed on each read from the seven consumption fields and, like the head-count total, is
      /// not part of the contract.
      /// </summary>
      public int ConsumoTotal
      {
        get
        {
          return ConsumoTotalBezerros +
                 ConsumoTotalBezerras +
                 ConsumoTotalNovilhos +
                 ConsumoTotalNovilhas +
                 ConsumoTotalBois +
                 ConsumoTotalVacas +
                 ConsumoTotalTouros;
        }
      }
    }

    public class LocalDePecuaria
    {
      public int Id { get; set; }
      public string Nome { get; set; }
    }

    public List<Item> Itens { get; set; }
    public Dictionary<int, LocalDePecuaria> LocaisDePecuaria { get; set; }

    public void Normaliza()
    {
      normalizaLocaisDePecuaria();
    }

    public void Denormaliza()
    {
      foreach (var item in Itens)
      {
        // An Id that is not in the lookup gets an empty name instead of throwing; a null Itens or
        // LocaisDePecuaria throws.
        item.NomeDoLocalDePecuaria = LocaisDePecuaria.ContainsKey(item.IdLocalDePecuaria) ? LocaisDePecuaria[item.IdLocalDePecuaria].Nome : string.Empty;
      }
    }

    private void normalizaLocaisDePecuaria()
    {
      // Grouping on the Id and name pair gives one entry per distinct pair; two items with the
      // same Id but different names produce the same key twice, and ToDictionary throws
      // ArgumentException. Any previous dictionary is replaced.
      var locaisDePecuaria = Itens.GroupBy(item => new
                                                   {
                                                     Id = item.IdLocalDePecuaria,
                                                     Nome = item.NomeDoLocalDePecuaria
                                                   })
                                                   .Select(grupo => new LocalDePecuaria
                                                                    {
                                                                      Id = grupo.Key.Id,
                                                                      Nome = grupo.Key.Nome
                                                                    })
                                                   .ToDictionary(c =>c.Id);
      LocaisDePecuaria = locaisDePecuaria;
    }
  }
}
