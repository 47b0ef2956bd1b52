/*
 * Carries production cost data per formula. Each Item pairs a stock item and a farm with a
 * production date and a cost month, and lists ingredient Subitens with quantity used and total
 * cost. Produtos, Ingredientes and Granjas hold id and name pairs, while the names on Item and
 * Subitem are IgnoreDataMember, so only ids are serialized for them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
  public class CustosPorFormulaDTO {
    public List<Item> Itens { get; set; }
    public List<ItemDeEstoque> Produtos { get; set; }
    public List<ItemDeEstoque> Ingredientes { get; set; }
    public List<Granja> Granjas { get; set; }

    #region DataContracts

    [DataContract(Name = "DC272a", Namespace = "")]
    public class Item {
      /// <summary>
      /// No EmitDefaultValue setting appears here, so every member is written even when zero or
      /// null.
      /// </summary>
      [DataMember(Name = "A")]
      public Int32 IdItemDeEstoque { get; set; }
      [DataMember(Name = "B")]
      public Int32 IdGranja { get; set; }
      DateTime dataDeProducao;
      [DataMember(Name = "C")]
      public DateTime DataDeProducao {
        get { return dataDeProducao; }
        // Relabels the date as UTC without shifting its clock time.
        set { dataDeProducao = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
      }
      [DataMember(Name = "D")]
      public Int32 AnoDoCustoFabril { get; set; }
      [DataMember(Name = "E")]
      public Int32 MesDoCustoFabril { get; set; }
      [DataMember(Name = "F")]
      public List<Subitem> Subitens { get; set; }
      [IgnoreDataMember]
      public String NomeDoItemDeEstoque { get; set; }
      [IgnoreDataMember]
      public String NomeDaGranja { get; set; }
    }


    [DataContract(Name = "DC272b", Namespace = "")]
    public class Subitem {
      [DataMember(Name = "A")]
      public Int32 IdItemDeEstoque { get; set; }
      [DataMember(Name = "B")]
      public Decimal QuantidadeUtilizada { get; set; }
      [DataMember(Name = "C")]
      public Decimal CustoTotal { get; set; }
      [IgnoreDataMember]
      public String NomeDoItemDeEstoque { get; set; }
    }


    [DataContract(Name = "DC272c", Namespace = "")]
    public class ItemDeEstoque {
      [DataMember(Name = "A")]
      public Int32 Id { get; set; }
      [DataMember(Name = "B")]
      public String Nome { get; set; }
    }


    [DataContract(Name = "DC272d", Namespace = "")]
    public class Granja {
      [DataMember(Name = "A")]
      public Int32 Id { get; set; }
      [DataMember(Name = "B")]
      public String Nome { get; set; }
    }
    #endregion
  }
}
