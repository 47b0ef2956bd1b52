/*
 * Balances of advances per supplier. Items are serialized as data contracts with one-letter member
 * names, and fields holding their default value are left out. `Normaliza` collects each item's
 * accounting account into `ContasContabeis`, keyed by id. `Denormaliza` points each item back at
 * the shared entry for its `IdContaContabil`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
  public class AdiantamentosAFornecedoresDTO
  {
    public List<Item> Itens { get; set; }

    public Dictionary<int, ContaContabil> ContasContabeis { get; set; }

    [DataContract(Name = "DC248a", Namespace = "")]
    public class Item
    {
      /// <summary>
      /// With `EmitDefaultValue = false`, an id of 0, a `Saldo` of 0 or a null string is not
      /// written. Each comes back as its default on reading.
      /// </summary>
      [DataMember(Name = "A", EmitDefaultValue = false)]
      public int IdContaAdiantamento { get; set; }
      [DataMember(Name = "B", EmitDefaultValue = false)]
      public int IdFornecedor { get; set; }
      [DataMember(Name = "C", EmitDefaultValue = false)]
      public string NomeDoFornecedor { get; set; }
      [DataMember(Name = "D", EmitDefaultValue = false)]
      public string NomeFantasiaDoFornecedor { get; set; }
      [DataMember(Name = "E", EmitDefaultValue = false)]
      public string CnpjDoFornecedor { get; set; }
      [DataMember(Name = "F", EmitDefaultValue = false)]
      public string CpfDoFornecedor { get; set; }
      [DataMember(Name = "G", EmitDefaultValue = false)]
      public string RazaoSocialDaEmpresa { get; set; }
      [DataMember(Name = "H", EmitDefaultValue = false)]
      public string NomeDaEmpresa { get; set; }
      [DataMember(Name = "I", EmitDefaultValue = false)]
      public int IdContaContabil { get; set; }
      [DataMember(Name = "J", EmitDefaultValue = false)]
      public decimal Saldo { get; set; }
      [DataMember(Name = "K", EmitDefaultValue = false)]
      public DateTime? DataDoUltimoAdiantamento { get; set; }
      [DataMember(Name = "L", EmitDefaultValue = false)]
      public DateTime? DataDaUltimaBaixa { get; set; }

      [DataMember(Name = "M", EmitDefaultValue = false)]
      public ContaContabil ContaContabil { get; set; }
    }

    [DataContract(Name = "DC248b", Namespace = "")]
    public class ContaContabil
    {
      [DataMember(Name = "A", EmitDefaultValue = false)]
      public int Id { get; set; }
      [DataMember(Name = "B", EmitDefaultValue = false)]
      public string Classificacao { get; set; }
      [DataMember(Name = "C", EmitDefaultValue = false)]
      public string Nome { get; set; }
    }

    public void Normaliza()
    {
      normalizaContasContabeis();
    }

    /// <summary>
    /// Requires `Itens` and `ContasContabeis` to be set. An `IdContaContabil` missing from the
    /// dictionary throws `KeyNotFoundException`. Items with the same id end up sharing one
    /// `ContaContabil` instance.
    /// </summary>
    public void Denormaliza()
    {
      foreach (var item in Itens)
      {
        item.ContaContabil = ContasContabeis[item.IdContaContabil];
      }
    }

    /// <summary>
    /// Every item needs a non-null `ContaContabil`. Grouping uses id, name and classification
    /// together. If two items share an id but differ in name or classification, two groups carry
    /// the same `Id` and `ToDictionary` throws `ArgumentException`.
    /// </summary>
    private void normalizaContasContabeis()
    {

      var contasContabeis =
        Itens
          .GroupBy(i => new { i.IdContaContabil, i.ContaContabil.Nome, i.ContaContabil.Classificacao })
          .Select(grupo => new ContaContabil
          {
            Id = grupo.Key.IdContaContabil,
            Nome = grupo.Key.Nome,
            Classificacao = grupo.Key.Classificacao
          });

      ContasContabeis = contasContabeis.ToDictionary(c => c.Id);
    }
  }
}
