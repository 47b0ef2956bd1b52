/*
 * Carries receivable rows together with lookup tables, so that repeated client names and text
 * fields travel as small integer keys instead of full strings. On the sending side, Normaliza
 * first stamps each row's text fields with hashes and then rebuilds the seven dictionaries from
 * Itens. On the receiving side, Denormaliza reads the ids and hashes back through those
 * dictionaries to refill the name properties. Itens and the dictionaries are public state shared
 * by the two methods, and Denormaliza expects all of them to be filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
  /// <summary>
  /// Receivable rows plus lookup tables for client names and for text fields keyed by hash, so each
  /// repeated string is serialized once.
  /// </summary>
  public class ContasAReceberPorOrigemDTO
  {
    /// <summary>
    /// The one-letter member names are the wire format; keep them stable.
    /// </summary>
    [DataContract(Name = "DC211", Namespace = "")]
    public class Item
    {
      /// <summary>
      /// Backing fields let the date setters force DateTimeKind.Utc; SpecifyKind relabels the value
      /// without shifting its clock time, so 10:00 Local is stored as 10:00 Utc.
      /// </summary>
      private DateTime dataVencimento;
      private DateTime dataEmissao;
      /// <summary>
      /// EmitDefaultValue = false drops members holding their type's default, such as 0, 0m or
      /// null, from the output; the reader then keeps the default, so the value still round-trips.
      /// </summary>
      [DataMember(Name = "A", EmitDefaultValue = false)]
      public int IdContaAReceber { get; set; }
      /// <summary>
      /// An unset or omitted date stays DateTime.MinValue; any date passed through the setter,
      /// including one set while reading, comes out with Kind Utc.
      /// </summary>
      [DataMember(Name = "B", EmitDefaultValue = false)]
      public DateTime DataVencimento { get { return dataVencimento; } set { dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc); } }
      [DataMember(Name = "C", EmitDefaultValue = false)]
      public DateTime DataEmissao { get { return dataEmissao; } set { dataEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc); } }
      /// <summary>
      /// Key into ClientesDORNEVO; an id of 0 is not written, but it still reads back as 0 and
      /// matches a table entry for 0.
      /// </summary>
      [DataMember(Name = "D", EmitDefaultValue = false)]
      public int IdClienteDORNEVO { get; set; }
      [DataMember(Name = "E", EmitDefaultValue = false)]
      public int IdCliente { get; set; }
      [DataMember(Name = "F", EmitDefaultValue = false)]
      public string NumeroDocumento { get; set; }
      [DataMember(Name = "G", EmitDefaultValue = false)]
      public string DescricaoDaOrigem { get; set; }
      /// <summary>
      /// The Hash fields are set by Normaliza from the names below and are the only link back to
      /// those names after reading.
      /// </summary>
      [DataMember(Name = "H", EmitDefaultValue = false)]
      public int? HashDaNotaDeEmpenho { get; set; }
      [DataMember(Name = "I", EmitDefaultValue = false)]
      public int? HashDaDotacao { get; set; }
      [DataMember(Name = "J", EmitDefaultValue = false)]
      public int? HashDoDepartamento { get; set; }
      [DataMember(Name = "K", EmitDefaultValue = false)]
      public int? HashDaUnidade { get; set; }
      [DataMember(Name = "L", EmitDefaultValue = false)]
      public int? HashDoCentroDeCustos { get; set; }
      [DataMember(Name = "M", EmitDefaultValue = false)]
      public string PlacaOuIdentificacao { get; set; }
      [DataMember(Name = "N", EmitDefaultValue = false)]
      public decimal ValorDaOrigem { get; set; }
      [DataMember(Name = "O", EmitDefaultValue = false)]
      public decimal ValorPrincipal { get; set; }
      [DataMember(Name = "P", EmitDefaultValue = false)]
      public decimal Valor { get; set; }
      [DataMember(Name = "Q", EmitDefaultValue = false)]
      public decimal ValorRecebido { get; set; }
      [DataMember(Name = "R", EmitDefaultValue = false)]
      public decimal SaldoAReceber { get; set; }

      /// <summary>
      /// The names below are not serialized; Denormaliza restores them from the dictionaries.
      /// </summary>
      [IgnoreDataMember]
      public string NomeDoClienteDORNEVO { get; set; }
      [IgnoreDataMember]
      public string NomeDoCliente { get; set; }
      [IgnoreDataMember]
      public string NumeroDaNotaDeEmpenho { get; set; }
      [IgnoreDataMember]
      public string NumeroDaDotacao { get; set; }
      [IgnoreDataMember]
      public string NomeDoDepartamento { get; set; }
      [IgnoreDataMember]
      public string NomeDaUnidade { get; set; }
      [IgnoreDataMember]
      public string NomeDoCentroDeCustos { get; set; }
    }

    /// <summary>
    /// Lookup entry for ClientesDORNEVO, keyed by Id, which is the same value as
    /// Item.IdClienteDORNEVO.
    /// </summary>
    public class ClienteDORNEVO
    {
      public int Id { get; set; }
      public string Nome { get; set; }
    }

    public class Cliente
    {
      public int Id { get; set; }
      public string Nome { get; set; }
    }

    /// <summary>
    /// Hash equals the value in Item.HashDaNotaDeEmpenho, and Nome is the NumeroDaNotaDeEmpenho
    /// text it came from; Dotacao, Departamento, Unidade and CentroDeCustos pair hash and text the
    /// same way for their fields.
    /// </summary>
    public class NotaDeEmpenho
    {
      public int Hash { get; set; }
      public string Nome { get; set; }
    }

    public class Dotacao
    {
      public int Hash { get; set; }
      public string Nome { get; set; }
    }

    public class Departamento
    {
      public int Hash { get; set; }
      public string Nome { get; set; }
    }

    public class Unidade
    {
      public int Hash { get; set; }
      public string Nome { get; set; }
    }

    public class CentroDeCustos
    {
      public int Hash { get; set; }
      public string Nome { get; set; }
    }

    /// <summary>
    /// Source for Normaliza and target for Denormaliza; both iterate it and throw if it is null.
    /// </summary>
    public List<Item> Itens { get; set; }
    /// <summary>
    /// Each dictionary is replaced as a whole by Normaliza and only read by Denormaliza; the keys
    /// are client ids here and in Clientes, and hashes in the five tables below.
    /// </summary>
    public Dictionary<int, ClienteDORNEVO> ClientesDORNEVO { get; set; }
    public Dictionary<int, Cliente> Clientes { get; set; }
    public Dictionary<int, NotaDeEmpenho> NotasDeEmpenho { get; set; }
    public Dictionary<int, Dotacao> Dotacoes { get; set; }
    public Dictionary<int, Departamento> Departamentos { get; set; }
    public Dictionary<int, Unidade> Unidades { get; set; }
    public Dictionary<int, CentroDeCustos> CentrosDeCustos { get; set; }

    /// <summary>
    /// Hashes must be assigned before the hash-keyed tables are built, because those tables skip
    /// rows whose hash is null.
    /// </summary>
    public void Normaliza()
    {
      // Rehashes every row from its current texts, so hashes left over from an earlier read or
      // call are overwritten.
      atribuiHashes();

      // The seven builders read only Itens and each writes its own dictionary, so their order
      // among themselves does not matter; a duplicate key in one of them throws, leaving the
      // tables built before it already replaced.
      normalizaClientesDORNEVO();
      normalizaClientes();
      normalizaDotacoes();
      normalizaNotasDeEmpenho();
      normalizaDepartamentos();
      normalizaUnidades();
      normalizaCentrosDeCustos();
    }
    /// <summary>
    /// Client names fall back to an empty string when missing, while hash-based fields fall back to
    /// null, so a null text on the sender stays null.
    /// </summary>
    public void Denormaliza()
    {
      // Needs Itens and all seven dictionaries set, as after Normaliza on the sender or after
      // reading; a null dictionary throws NullReferenceException.
      foreach (var item in Itens)
      {
        // If the stored name was itself null, the lookup succeeds and the property gets null, not
        // string.Empty.
        item.NomeDoClienteDORNEVO = ClientesDORNEVO.ContainsKey(item.IdClienteDORNEVO) ? ClientesDORNEVO[item.IdClienteDORNEVO].Nome : string.Empty;
        item.NomeDoCliente = Clientes.ContainsKey(item.IdCliente) ? Clientes[item.IdCliente].Nome : string.Empty;
        // Worked case: NumeroDaDotacao "12.3" on the sender got hash h, so Dotacoes[h].Nome is
        // "12.3" and the row gets it back; a null hash gives null, and so does a hash absent from
        // the table.
        item.NumeroDaDotacao = !item.HashDaDotacao.HasValue ? null : Dotacoes.ContainsKey(item.HashDaDotacao.Value) ? Dotacoes[item.HashDaDotacao.Value].Nome : null;
        item.NumeroDaNotaDeEmpenho = !item.HashDaNotaDeEmpenho.HasValue ? null : NotasDeEmpenho.ContainsKey(item.HashDaNotaDeEmpenho.Value) ? NotasDeEmpenho[item.HashDaNotaDeEmpenho.Value].Nome : null;
        item.NomeDoDepartamento = !item.HashDoDepartamento.HasValue ? null : Departamentos.ContainsKey(item.HashDoDepartamento.Value) ? Departamentos[item.HashDoDepartamento.Value].Nome : null;
        item.NomeDaUnidade = !item.HashDaUnidade.HasValue ? null : Unidades.ContainsKey(item.HashDaUnidade.Value) ? Unidades[item.HashDaUnidade.Value].Nome : null;
        item.NomeDoCentroDeCustos = !item.HashDoCentroDeCustos.HasValue ? null : CentrosDeCustos.ContainsKey(item.HashDoCentroDeCustos.Value) ? CentrosDeCustos[item.HashDoCentroDeCustos.Value].Nome : null;
      }
    }

    /// <summary>
    /// Uses string.GetHashCode, which on .NET Framework 4.7.2 is the same for equal strings within
    /// one process; a null text keeps a null hash. Two different texts sharing a hash make
    /// duplicate keys in the tables.
    /// </summary>
    private void atribuiHashes()
    {
      // Hashes the five text fields of every row; client names are not hashed, since the client
      // ids already serve as keys.
      foreach (var item in Itens)
      {
        // Equal texts give equal hashes within one process, so all rows sharing a text share one
        // key and one table entry.
        item.HashDaDotacao = item.NumeroDaDotacao != null ? item.NumeroDaDotacao.GetHashCode() : null;
        item.HashDaNotaDeEmpenho = item.NumeroDaNotaDeEmpenho != null ? item.NumeroDaNotaDeEmpenho.GetHashCode() : null;
        item.HashDoDepartamento = item.NomeDoDepartamento != null ? item.NomeDoDepartamento.GetHashCode() : null;
        item.HashDaUnidade = item.NomeDaUnidade != null ? item.NomeDaUnidade.GetHashCode() : null;
        item.HashDoCentroDeCustos = item.NomeDoCentroDeCustos != null ? item.NomeDoCentroDeCustos.GetHashCode() : null;
      }
    }
    /// <summary>
    /// For rows (7, "A"), (7, "A") and (9, "B"), grouping gives two groups and the table {7: "A",
    /// 9: "B"}; one more row (7, "C") would form a third group, again with key 7.
    /// </summary>
    private void normalizaClientesDORNEVO()
    {
      // Grouping on id and name means an id seen with two different names yields a duplicate key,
      // and ToDictionary throws.
      var clientesDORNEVO = Itens.GroupBy(item => new
                                              {
                                                Id = item.IdClienteDORNEVO,
                                                Nome = item.NomeDoClienteDORNEVO
                                              })
                                              .Select(grupo => new ClienteDORNEVO
                                                               {
                                                                 Id = grupo.Key.Id,
                                                                 Nome = grupo.Key.Nome
                                                               })
                                              .ToDictionary(c => c.Id);
      ClientesDORNEVO = clientesDORNEVO;
    }
    /// <summary>
    /// Rows are grouped on IdCliente and NomeDoCliente and keyed by IdCliente, so each distinct
    /// client id yields one entry holding its name.
    /// </summary>
    private void normalizaClientes()
    {
      // Same rule as the DORNEVO clients: each IdCliente must always carry the same name.
      var clientes = Itens.GroupBy(item => new
                                          {
                                            IdCliente = item.IdCliente,
                                            NomeDoCliente = item.NomeDoCliente
                                          })
                                          .Select(grupo => new Cliente
                                                           {
                                                             Id = grupo.Key.IdCliente,
                                                             Nome = grupo.Key.NomeDoCliente
                                                           })
                                          .ToDictionary(e => e.Id);
      // Assigned only after ToDictionary succeeds, so on a duplicate key the previous Clientes
      // table stays in place.
      Clientes = clientes;
    }
    /// <summary>
    /// Grouping on hash and text together collapses each repeated text to one entry; five rows with
    /// the same dotação text give one Dotacao.
    /// </summary>
    private void normalizaDotacoes()
    {
      // Rows without a dotação are left out, so the table holds only texts that were present.
      var dotacoes = Itens.Where(item => item.HashDaDotacao.HasValue)
                          .GroupBy(item => new
                                           {
                                             Hash = item.HashDaDotacao.Value,
                                             Nome = item.NumeroDaDotacao
                                           })
                          .Select(grupo => new Dotacao
                                           {
                                             Hash = grupo.Key.Hash,
                                             Nome = grupo.Key.Nome,
                                           })
                          .ToDictionary(e => e.Hash);
      // As with the client tables, the old Dotacoes is replaced only when the new dictionary is
      // built without error.
      Dotacoes = dotacoes;
    }
    /// <summary>
    /// Keyed by HashDaNotaDeEmpenho, which is what Denormaliza looks up to fill
    /// NumeroDaNotaDeEmpenho.
    /// </summary>
    private void normalizaNotasDeEmpenho()
    {
      // Built from the same hashes as the other tables, so it inherits the same collision risk.
      var notasDeEmpenho = Itens.Where(item => item.HashDaNotaDeEmpenho.HasValue)
                                .GroupBy(item => new
                                                 {
                                                   Hash = item.HashDaNotaDeEmpenho.Value,
                                                   Nome = item.NumeroDaNotaDeEmpenho
                                                 })
                                .Select(grupo => new NotaDeEmpenho
                                                 {
                                                   Hash = grupo.Key.Hash,
                                                   Nome = grupo.Key.Nome,
                                                 })
                                .ToDictionary(e => e.Hash);
      NotasDeEmpenho = notasDeEmpenho;
    }
    /// <summary>
    /// Same shape as normalizaDotacoes, applied to department names: rows with a null name are
    /// skipped, and repeats collapse to one entry per hash.
    /// </summary>
    private void normalizaDepartamentos()
    {
      // The Where filter must come before GroupBy, because HashDoDepartamento.Value throws
      // InvalidOperationException on a null hash.
      var departamentos = Itens.Where(item => item.HashDoDepartamento.HasValue)
                               .GroupBy(item => new
                                                {
                                                  Hash = item.HashDoDepartamento.Value,
                                                  Nome = item.NomeDoDepartamento
                                                })
                               .Select(grupo => new Departamento
                                                {
                                                  Hash = grupo.Key.Hash,
                                                  Nome = grupo.Key.Nome,
                                                })
                               .ToDictionary(e => e.Hash);
      Departamentos = departamentos;
    }
    /// <summary>
    /// Same shape again for unit names, feeding the HashDaUnidade lookup in Denormaliza.
    /// </summary>
    private void normalizaUnidades()
    {
      var unidades = Itens.Where(item => item.HashDaUnidade.HasValue)
                          .GroupBy(item => new
                                           {
                                             Hash = item.HashDaUnidade.Value,
                                             Nome = item.NomeDaUnidade
                                           })
                          .Select(grupo => new Unidade
                                           {
                                             Hash = grupo.Key.Hash,
                                             Nome = grupo.Key.Nome,
                                           })
                          .ToDictionary(e => e.Hash);
      Unidades = unidades;
    }
    /// <summary>
    /// Rows without a cost-centre name have a null hash and are filtered out, so they get no entry
    /// and read back as null.
    /// </summary>
    private void normalizaCentrosDeCustos()
    {
      // A hash collision between two different cost-centre names gives a duplicate key, and
      // ToDictionary throws.
      var centrosDeCusto = Itens.Where(item => item.HashDoCentroDeCustos.HasValue)
                                .GroupBy(item => new
                                                 {
                                                   Hash = item.HashDoCentroDeCustos.Value,
                                                   Nome = item.NomeDoCentroDeCustos
                                                 })
                                .Select(grupo => new CentroDeCustos
                                                 {
                                                   Hash = grupo.Key.Hash,
                                                   Nome = grupo.Key.Nome,
                                                 })
                                .ToDictionary(e => e.Hash);
      // Assigned only after ToDictionary succeeds, so on a duplicate key the previous
      // CentrosDeCustos stays in place.
      CentrosDeCustos = centrosDeCusto;
    }
  }
}
