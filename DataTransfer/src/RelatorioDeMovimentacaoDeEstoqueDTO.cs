/*
 * Carries the rows of a stock movement report and can move each row's display names out into
 * per-entity lookup tables and back again. Each Item holds ids plus names, but the names are
 * marked IgnoreDataMember, so they stay out of the Item contract. Normaliza collects them into the
 * nine public dictionaries keyed by id, and Denormaliza copies them from those dictionaries back
 * onto every row. Normaliza needs Itens set with the names filled in. Denormaliza needs Itens set
 * and every referenced id present in its dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
   public class RelatorioDeMovimentacaoDeEstoqueDTO : DTOBase
   {
      /// <summary>
      /// One report row. Data members use single-letter names under an empty namespace, so renaming
      /// a letter or a contract name changes the serialized form. Because EmitDefaultValue is
      /// false, nulls are omitted, and so are zero ints and decimals; both read back as the same
      /// defaults.
      /// </summary>
      [DataContract(Name = "DC242", Namespace = "")]
      public class Item
      {
         private DateTime? dataReferencia;

         [DataMember(Name = "A", EmitDefaultValue = false)]
         public DateTime? DataReferencia
         {
            get { return dataReferencia; }
            // SpecifyKind only relabels the kind and keeps the ticks. A Local 10:00 value is
            // stored as 10:00 Utc, not converted. Null stays null.
            set { dataReferencia = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null; }
         }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "C", EmitDefaultValue = false)]
         public string Natureza { get; set; }

         [DataMember(Name = "D", EmitDefaultValue = false)]
         public int IdItem { get; set; }

         [DataMember(Name = "E", EmitDefaultValue = false)]
         public int IdGrupo { get; set; }

         [DataMember(Name = "F", EmitDefaultValue = false)]
         public int IdLocal { get; set; }

         [DataMember(Name = "G", EmitDefaultValue = false)]
         public int IdUnidadeDeMedida { get; set; }

         [DataMember(Name = "H", EmitDefaultValue = false)]
         public int? IdItemDeImobilizado { get; set; }

         [DataMember(Name = "I", EmitDefaultValue = false)]
         public int? IdCentroDeCustoRequisicao { get; set; }

         [DataMember(Name = "J", EmitDefaultValue = false)]
         public int? IdCentroDeCustoLavoura { get; set; }

         [DataMember(Name = "K", EmitDefaultValue = false)]
         public int? IdCultura { get; set; }

         [DataMember(Name = "L", EmitDefaultValue = false)]
         public int? IdFazenda { get; set; }

         [DataMember(Name = "M", EmitDefaultValue = false)]
         public int? IdTalhao { get; set; }

         [DataMember(Name = "N", EmitDefaultValue = false)]
         public string NumeroDoLote { get; set; }

         [DataMember(Name = "O", EmitDefaultValue = false)]
         public string Origem { get; set; }

         [DataMember(Name = "P", EmitDefaultValue = false)]
         public int IdOrigem { get; set; }

         [DataMember(Name = "Q", EmitDefaultValue = false)]
         public string NumeroDocumento { get; set; }

         [DataMember(Name = "R", EmitDefaultValue = false)]
         public string NomeDoRequisitante { get; set; }

         [DataMember(Name = "S", EmitDefaultValue = false)]
         public string Historico { get; set; }

         [DataMember(Name = "T", EmitDefaultValue = false)]
         public decimal? LeituraHorimetro { get; set; }

         [DataMember(Name = "U", EmitDefaultValue = false)]
         public decimal Quantidade { get; set; }

         [DataMember(Name = "V", EmitDefaultValue = false)]
         public decimal CustoMedio { get; set; }

         [DataMember(Name = "W", EmitDefaultValue = false)]
         public decimal Valor { get; set; }

         [DataMember(Name = "X", EmitDefaultValue = false)]
         public decimal? AreaDeAplicacao { get; set; }

         /// <summary>
         /// The names and codes below are outside the contract. They are filled by the caller
         /// before Normaliza, or by Denormaliza from the lookup dictionaries.
         /// </summary>
         [IgnoreDataMember]
         public string NomeDoItemDeEstoque { get; set; }

         [IgnoreDataMember]
         public string NomeDoGrupoDeEstoque { get; set; }

         [IgnoreDataMember]
         public string NomeDoLocalDeArmazenagem { get; set; }

         [IgnoreDataMember]
         public string AbreviaturaDaUnidadeDeMedida { get; set; }

         [IgnoreDataMember]
         public string CodigoDeFrotaDoItemDeImobilizado { get; set; }

         [IgnoreDataMember]
         public string DescricaoDoItemDeImobilizado { get; set; }

         [IgnoreDataMember]
         public string NomeDoCentroDeCustoDeRequisicao { get; set; }

         [IgnoreDataMember]
         public string NomeDoCentroDeCustoDeLavoura { get; set; }

         [IgnoreDataMember]
         public string NomeDaCultura { get; set; }

         [IgnoreDataMember]
         public string NomeDaFazenda { get; set; }

         [IgnoreDataMember]
         public string CodigoDoTalhao { get; set; }
      }

      /// <summary>
      /// Lookup entries built by Normaliza, one per distinct id. Each pairs an id from Item with
      /// the name or code that Item carries outside its contract.
      /// </summary>
      [DataContract(Name = "DC242a", Namespace = "")]
      public class ItemDeEstoque
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [DataContract(Name = "DC242b", Namespace = "")]
      public class GrupoDeEstoque
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [DataContract(Name = "DC242c", Namespace = "")]
      public class LocalDeArmazenagem
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [DataContract(Name = "DC242d", Namespace = "")]
      public class UnidadeDeMedida
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Abreviatura { get; set; }
      }

      /// <summary>
      /// Both code and description come from the row, and both are part of the grouping key in
      /// normalizaItensDeImobilizado.
      /// </summary>
      [DataContract(Name = "DC242e", Namespace = "")]
      public class ItemDeImobilizado
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string CodigoDeFrota { get; set; }

         [DataMember(Name = "C", EmitDefaultValue = false)]
         public string Descricao { get; set; }
      }

      /// <summary>
      /// A single table serves both the lavoura and the requisicao cost center ids of Item.
      /// </summary>
      [DataContract(Name = "DC242f", Namespace = "")]
      public class CentroDeCusto
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [DataContract(Name = "DC242g", Namespace = "")]
      public class Cultura
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [DataContract(Name = "DC242h", Namespace = "")]
      public class Fazenda
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [DataContract(Name = "DC242i", Namespace = "")]
      public class Talhao
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Codigo { get; set; }
      }

      /// <summary>
      /// Hidden from the debugger view, since the Itens property shows the same list.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private List<Item> itens;

      public List<Item> Itens
      {
         get
         {
            return itens;
         }
         set
         {
            // The static Equals on a List compares references. Assigning the same instance, or
            // null over null, skips the notification. Adding to or removing from the list never
            // notifies.
            if (Equals(itens, value))
               return;
            itens = value;
            NotificaAlteracao(PropertyNames.Itens);
         }
      }

      /// <summary>
      /// Public fields with no change notification. Each is replaced wholesale by its normaliza
      /// method and read with the indexer in Denormaliza, so a missing key there throws.
      /// </summary>
      public Dictionary<int, ItemDeEstoque> ItensDeEstoque;

      public Dictionary<int, GrupoDeEstoque> GruposDeEstoque;

      public Dictionary<int, LocalDeArmazenagem> LocaisDeArmazenagem;

      public Dictionary<int, UnidadeDeMedida> UnidadesDeMedida;

      public Dictionary<int, ItemDeImobilizado> ItensDeImobilizado;

      public Dictionary<int, CentroDeCusto> CentrosDeCustos;

      public Dictionary<int, Cultura> Culturas;

      public Dictionary<int, Fazenda> Fazendas;

      public Dictionary<int, Talhao> Talhoes;

      /// <summary>
      /// Each step rebuilds one dictionary from the current Itens and replaces what was there, and
      /// the steps don't depend on each other. Empty Itens yields empty dictionaries; null Itens
      /// throws.
      /// </summary>
      public void Normaliza()
      {
         normalizaItensDeEstoque();
         normalizaGruposDeEstoque();
         normalizaLocaisDeArmazenagem();
         normalizaUnidadesDeMedida();
         normalizaItensDeImobilizado();
         normalizaCentrosDeCustos();
         normalizaCulturas();
         normalizaFazendas();
         normalizaTalhoes();
      }

      public void Denormaliza()
      {
         // Throws NullReferenceException if Itens is null; empty Itens changes nothing.
         foreach (var _ in Itens)
         {
            // Required ids are always looked up. A row whose IdItem, IdGrupo, IdLocal or
            // IdUnidadeDeMedida is absent from its dictionary, including 0, raises
            // KeyNotFoundException.
            _.NomeDoItemDeEstoque = ItensDeEstoque[_.IdItem].Nome;
            _.NomeDoGrupoDeEstoque = GruposDeEstoque[_.IdGrupo].Nome;
            _.NomeDoLocalDeArmazenagem = LocaisDeArmazenagem[_.IdLocal].Nome;
            _.AbreviaturaDaUnidadeDeMedida = UnidadesDeMedida[_.IdUnidadeDeMedida].Abreviatura;
            // Optional ids give null names when unset. When set, the id must be in the dictionary.
            _.CodigoDeFrotaDoItemDeImobilizado = !_.IdItemDeImobilizado.HasValue ? null : ItensDeImobilizado[_.IdItemDeImobilizado.Value].CodigoDeFrota;
            _.DescricaoDoItemDeImobilizado = !_.IdItemDeImobilizado.HasValue ? null : ItensDeImobilizado[_.IdItemDeImobilizado.Value].Descricao;
            // Both cost center ids resolve against the one CentrosDeCustos table, so each gets
            // whichever name normalizaCentrosDeCustos kept for that id.
            _.NomeDoCentroDeCustoDeLavoura = !_.IdCentroDeCustoLavoura.HasValue ? null : CentrosDeCustos[_.IdCentroDeCustoLavoura.Value].Nome;
            _.NomeDoCentroDeCustoDeRequisicao = !_.IdCentroDeCustoRequisicao.HasValue ? null : CentrosDeCustos[_.IdCentroDeCustoRequisicao.Value].Nome;
            _.NomeDaCultura = !_.IdCultura.HasValue ? null : Culturas[_.IdCultura.Value].Nome;
            _.NomeDaFazenda = !_.IdFazenda.HasValue ? null : Fazendas[_.IdFazenda.Value].Nome;
            _.CodigoDoTalhao = !_.IdTalhao.HasValue ? null : Talhoes[_.IdTalhao.Value].Codigo;
         }
      }

      private void normalizaItensDeEstoque()
      {
         // The anonymous key compares id and name by value, with ordinal string equality, so rows
         // repeating the same pair collapse into one entry. If one id appears with two names, for
         // example id 7 with "X" on one row and "x" on another, two groups share Id 7 and
         // ToDictionary throws ArgumentException.
         var itensDeEstoque = Itens.GroupBy(item => new
         {
            item.IdItem,
            item.NomeDoItemDeEstoque
         }).Select(grupo => new ItemDeEstoque
         {
            Id = grupo.Key.IdItem,
            Nome = grupo.Key.NomeDoItemDeEstoque
         });
         ItensDeEstoque = itensDeEstoque.ToDictionary(c => c.Id);
      }

      private void normalizaGruposDeEstoque()
      {
         // Same pattern as normalizaItensDeEstoque. IdGrupo is non-nullable, so every row
         // contributes, including rows with id 0.
         var grupos = Itens.GroupBy(item => new
         {
            item.IdGrupo,
            item.NomeDoGrupoDeEstoque
         }).Select(grupo => new GrupoDeEstoque
         {
            Id = grupo.Key.IdGrupo,
            Nome = grupo.Key.NomeDoGrupoDeEstoque
         });
         GruposDeEstoque = grupos.ToDictionary(c => c.Id);
      }

      private void normalizaLocaisDeArmazenagem()
      {
         // Same id and name grouping. Every row contributes its IdLocal, and an id seen with two
         // names throws in ToDictionary.
         var locais = Itens.GroupBy(item => new
         {
            item.IdLocal,
            item.NomeDoLocalDeArmazenagem
         }).Select(grupo => new LocalDeArmazenagem
         {
            Id = grupo.Key.IdLocal,
            Nome = grupo.Key.NomeDoLocalDeArmazenagem
         });
         LocaisDeArmazenagem = locais.ToDictionary(c => c.Id);
      }

      private void normalizaUnidadesDeMedida()
      {
         // Same grouping on id and abbreviation. A null abbreviation is a valid key value and
         // becomes a null Abreviatura.
         var unidadesDeMedida = Itens.GroupBy(item => new
         {
            item.IdUnidadeDeMedida,
            item.AbreviaturaDaUnidadeDeMedida
         }).Select(grupo => new UnidadeDeMedida
         {
            Id = grupo.Key.IdUnidadeDeMedida,
            Abreviatura = grupo.Key.AbreviaturaDaUnidadeDeMedida
         });
         UnidadesDeMedida = unidadesDeMedida.ToDictionary(c => c.Id);
      }

      private void normalizaItensDeImobilizado()
      {
         // Rows without an asset id are skipped. Code and description are both in the key, so an
         // id seen with the same code but a different description still forms two groups and
         // causes a duplicate-key exception.
         var itensDeImobilizado = Itens.Where(item => item.IdItemDeImobilizado.HasValue).GroupBy(item => new
         {
            Id = item.IdItemDeImobilizado.Value,
            item.CodigoDeFrotaDoItemDeImobilizado,
            item.DescricaoDoItemDeImobilizado
         }).Select(grupo => new ItemDeImobilizado
         {
            Id = grupo.Key.Id,
            CodigoDeFrota = grupo.Key.CodigoDeFrotaDoItemDeImobilizado,
            Descricao = grupo.Key.DescricaoDoItemDeImobilizado
         });
         ItensDeImobilizado = itensDeImobilizado.ToDictionary(c => c.Id);
      }

      private void normalizaCentrosDeCustos()
      {
         // Built by hand instead of with GroupBy because two columns feed one table. ContainsKey
         // keeps the first name seen for an id and never throws on a conflict. If row 1 has
         // lavoura 5 named A and row 2 has requisicao 5 named B, id 5 keeps A.
         CentrosDeCustos = new Dictionary<int, CentroDeCusto>();
         foreach (var item in Itens)
         {
            // Within a row, the lavoura id is registered before the requisicao id. If both are the
            // same id with different names, the lavoura name wins.
            if (item.IdCentroDeCustoLavoura.HasValue && !CentrosDeCustos.ContainsKey(item.IdCentroDeCustoLavoura.Value))
            {
               var centroDeCusto = new CentroDeCusto
               {
                  Id = item.IdCentroDeCustoLavoura.Value,
                  Nome = item.NomeDoCentroDeCustoDeLavoura
               };
               CentrosDeCustos.Add
               (
                  centroDeCusto.Id,
                  centroDeCusto
               );
            }

            if (item.IdCentroDeCustoRequisicao.HasValue && !CentrosDeCustos.ContainsKey(item.IdCentroDeCustoRequisicao.Value))
            {
               var centroDeCusto = new CentroDeCusto
               {
                  Id = item.IdCentroDeCustoRequisicao.Value,
                  Nome = item.NomeDoCentroDeCustoDeRequisicao
               };
               CentrosDeCustos.Add
               (
                  centroDeCusto.Id,
                  centroDeCusto
               );
            }
         }
      }

      private void normalizaCulturas()
      {
         // The HasValue filter must precede the key, since reading Value on an empty nullable
         // throws InvalidOperationException.
         var culturas = Itens.Where(item => item.IdCultura.HasValue).GroupBy(item => new
         {
            Id = item.IdCultura.Value,
            item.NomeDaCultura
         }).Select(grupo => new Cultura
         {
            Id = grupo.Key.Id,
            Nome = grupo.Key.NomeDaCultura
         });
         Culturas = culturas.ToDictionary(c => c.Id);
      }

      private void normalizaFazendas()
      {
         // Same filter-then-group pattern as culturas. A farm id seen with two different names
         // throws in ToDictionary.
         var fazendas = Itens.Where(item => item.IdFazenda.HasValue).GroupBy(item => new
         {
            Id = item.IdFazenda.Value,
            item.NomeDaFazenda
         }).Select(grupo => new Fazenda
         {
            Id = grupo.Key.Id,
            Nome = grupo.Key.NomeDaFazenda
         });
         Fazendas = fazendas.ToDictionary(c => c.Id);
      }

      private void normalizaTalhoes()
      {
         // Talhao keeps a code rather than a name, taken from CodigoDoTalhao. Rows with no
         // IdTalhao are left out.
         var talhoes = Itens.Where(item => item.IdTalhao.HasValue).GroupBy(item => new
         {
            Id = item.IdTalhao.Value,
            item.CodigoDoTalhao
         }).Select(grupo => new Talhao
         {
            Id = grupo.Key.Id,
            Codigo = grupo.Key.CodigoDoTalhao
         });
         Talhoes = talhoes.ToDictionary(c => c.Id);
      }
   }
}
