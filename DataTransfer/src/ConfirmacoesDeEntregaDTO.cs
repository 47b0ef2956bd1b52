/*
 * Turns a flat list of delivery-confirmation rows into per-entity lookup tables and back.
 * Normaliza groups the rows by each referenced id together with its descriptive text and builds
 * one dictionary per entity: company, client, state registration, operation nature, stock item,
 * storage location and contract. Denormaliza reads those dictionaries to refill the descriptive
 * properties of every row. The descriptive properties are marked IgnoreDataMember, so only ids and
 * values travel in the Confirmacao data contract, and the dictionaries must be set, normally by
 * Normaliza, before Denormaliza runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
  public class ConfirmacoesDeEntregaDTO {
    /// <summary>
    /// Input rows for both directions; both public methods enumerate it, so it must be non-null
    /// before either is called.
    /// </summary>
    public List<Confirmacao> Confirmacoes { get; set; }
    /// <summary>
    /// Each dictionary below is keyed by the entity Id, replaced as a whole by its normaliza method
    /// and read by Denormaliza.
    /// </summary>
    public Dictionary<Int32, Empresa> Empresas { get; set; }
    public Dictionary<Int32, Cliente> Clientes { get; set; }
    public Dictionary<Int32, InscricaoEstadual> InscricoesEstaduais { get; set; }
    public Dictionary<Int32, NaturezaDeOperacao> NaturezasDeOperacoes { get; set; }
    public Dictionary<int, ItemDeEstoque> ItensDeEstoque { get; set; }
    public Dictionary<int, LocalDeArmazenagem> LocaisDeArmazenagem { get; set; }
    /// <summary>
    /// Holds only contracts referenced by rows whose IdContrato is not null.
    /// </summary>
    public Dictionary<int, Contrato> Contratos { get; set; }


    /// <summary>
    /// Rebuilds every dictionary from the current rows; the seven builders read only Confirmacoes
    /// and write separate properties, so their order does not matter. Any builder throws if two
    /// rows share an id but differ in the grouped text, because ToDictionary rejects the repeated
    /// key.
    /// </summary>
    public void Normaliza() {
      normalizaEmpresas();
      normalizaClientes();
      normalizaInscricoesEstaduais();
      normalizaNaturezasDeOperacoes();
      normalizaItensDeEstoque();
      normalizaLocaisDeArmazenagem();
      normalizaContratos();
    }


    /// <summary>
    /// Precondition: all seven dictionaries are non-null. Each lookup checks ContainsKey first, so
    /// an id missing from its dictionary yields null instead of a KeyNotFoundException.
    /// </summary>
    public void Denormaliza() {
      foreach (var confirmacao in Confirmacoes) {
        confirmacao.NomeDaEmpresa = Empresas.ContainsKey(confirmacao.IdEmpresa) ? Empresas[confirmacao.IdEmpresa].Nome : null;
        confirmacao.NomeDoCliente = Clientes.ContainsKey(confirmacao.IdCliente) ? Clientes[confirmacao.IdCliente].Nome : null;
        // Writes the combined CnpjCpf back into CnpjDoCliente and leaves CpfDoCliente as it was,
        // so a client built from a CPF gets that CPF in CnpjDoCliente.
        confirmacao.CnpjDoCliente = Clientes.ContainsKey(confirmacao.IdCliente) ? Clientes[confirmacao.IdCliente].CnpjCpf : null;
        confirmacao.NumeroDaInscricaoEstadual = InscricoesEstaduais.ContainsKey(confirmacao.IdInscricaoEstadual) ? InscricoesEstaduais[confirmacao.IdInscricaoEstadual].Nome : null;
        confirmacao.NomeDaNaturezaDaOperacao = NaturezasDeOperacoes.ContainsKey(confirmacao.IdNaturezaDaOperacao) ? NaturezasDeOperacoes[confirmacao.IdNaturezaDaOperacao].Nome : null;
        confirmacao.NomeDoItemDeEstoque = ItensDeEstoque.ContainsKey(confirmacao.IdItemDeEstoque) ? ItensDeEstoque[confirmacao.IdItemDeEstoque].Nome : null;
        // The null test comes before the cast because casting a null Int32? to Int32 throws
        // InvalidOperationException; a row without a storage location gets a null name.
        confirmacao.NomeDoLocalDeArmazenagem = confirmacao.IdLocalDeArmazenagem != null && LocaisDeArmazenagem.ContainsKey((Int32)confirmacao.IdLocalDeArmazenagem) ? LocaisDeArmazenagem[(Int32)confirmacao.IdLocalDeArmazenagem].Nome : null;
        confirmacao.NumeroDoContrato = confirmacao.IdContrato != null && Contratos.ContainsKey((Int32)confirmacao.IdContrato) ? Contratos[(Int32)confirmacao.IdContrato].Numero : null;
        confirmacao.NumeroDoContratoDoCliente = confirmacao.IdContrato != null && Contratos.ContainsKey((Int32)confirmacao.IdContrato) ? Contratos[(Int32)confirmacao.IdContrato].NumeroDoContratoDoCliente : null;
        // Refilled from Contrato.ResponsabilidadeDoFrete, the property normalizaContratos stored
        // this row value in.
        confirmacao.CriterioPesoEClassificacao = confirmacao.IdContrato != null && Contratos.ContainsKey((Int32)confirmacao.IdContrato) ? Contratos[(Int32)confirmacao.IdContrato].ResponsabilidadeDoFrete : null;
      }
    }


    private void normalizaEmpresas() {
      // Grouping on the id and name pair collapses repeated rows: three rows with IdEmpresa 5 and
      // the same name give one Empresa 5. Two rows with IdEmpresa 5 but different names form two
      // groups, and ToDictionary then throws ArgumentException on key 5.
      var empresas = this.Confirmacoes
        .GroupBy(confirmacao => new { confirmacao.IdEmpresa, confirmacao.NomeDaEmpresa })
        .Select(grupo => new Empresa {
          Id = grupo.Key.IdEmpresa,
          Nome = grupo.Key.NomeDaEmpresa,
        });
      // ToDictionary runs the deferred query, so the grouping happens here.
      Empresas = empresas.ToDictionary(e => e.Id);
    }


    private void normalizaClientes() {
      // CnpjDoCliente is used when present and CpfDoCliente only when CnpjDoCliente is null, so a
      // row with neither gives a null CnpjCpf. Both documents are in the grouping key, so rows for
      // one client must agree on both.
      var clientes = Confirmacoes
        .GroupBy(confirmacao => new { confirmacao.IdCliente, confirmacao.CnpjDoCliente, confirmacao.CpfDoCliente, confirmacao.NomeDoCliente })
        .Select(grupo => new Cliente {
          Id = grupo.Key.IdCliente,
          Nome = grupo.Key.NomeDoCliente,
          CnpjCpf = grupo.Key.CnpjDoCliente == null ? grupo.Key.CpfDoCliente : grupo.Key.CnpjDoCliente
        });
      Clientes = clientes.ToDictionary(c => c.Id);
    }


    private void normalizaInscricoesEstaduais() {
      // Same id and text grouping as normalizaEmpresas; the registration number string ends up in
      // Nome.
      var inscricoesEstaduais = Confirmacoes
        .GroupBy(confirmacao => new { confirmacao.IdInscricaoEstadual, confirmacao.NumeroDaInscricaoEstadual })
        .Select(grupo => new InscricaoEstadual {
          Id = grupo.Key.IdInscricaoEstadual,
          Nome = grupo.Key.NumeroDaInscricaoEstadual
        });
      InscricoesEstaduais = inscricoesEstaduais.ToDictionary(c => c.Id);
    }


    private void normalizaNaturezasDeOperacoes() {
      // Same id and name grouping as normalizaEmpresas, applied to the operation nature.
      var naturezasDeOperacoes = Confirmacoes
        .GroupBy(confirmacao => new { confirmacao.IdNaturezaDaOperacao, confirmacao.NomeDaNaturezaDaOperacao })
        .Select(grupo => new NaturezaDeOperacao {
          Id = grupo.Key.IdNaturezaDaOperacao,
          Nome = grupo.Key.NomeDaNaturezaDaOperacao
        });
      NaturezasDeOperacoes = naturezasDeOperacoes.ToDictionary(c => c.Id);
    }


    private void normalizaItensDeEstoque() {
      // Same id and name grouping as normalizaEmpresas, applied to the stock item.
      var itensDeEstoque = Confirmacoes
        .GroupBy(confirmacao => new { confirmacao.IdItemDeEstoque, confirmacao.NomeDoItemDeEstoque })
        .Select(grupo => new ItemDeEstoque {
          Id = grupo.Key.IdItemDeEstoque,
          Nome = grupo.Key.NomeDoItemDeEstoque
        });
      ItensDeEstoque = itensDeEstoque.ToDictionary(c => c.Id);
    }


    private void normalizaLocaisDeArmazenagem() {
      // Rows without a storage location are dropped before grouping, which keeps null out of the
      // dictionary and makes the cast to Int32 in the key safe.
      var locaisDeArmazenagem = Confirmacoes
        .Where(confirmacao => confirmacao.IdLocalDeArmazenagem != null).
          GroupBy(confirmacao => new { Id = (Int32)confirmacao.IdLocalDeArmazenagem, confirmacao.NomeDoLocalDeArmazenagem })
          .Select(grupo => new LocalDeArmazenagem {
            Id = grupo.Key.Id,
            Nome = grupo.Key.NomeDoLocalDeArmazenagem
          });
      LocaisDeArmazenagem = locaisDeArmazenagem.ToDictionary(c => c.Id);
    }


    private void normalizaContratos() {
      // Same null filter as normalizaLocaisDeArmazenagem. The key carries three text fields, so
      // rows sharing an IdContrato must agree on all three or ToDictionary throws on the repeated
      // id.
      var contratos = Confirmacoes
        .Where(confirmacao => confirmacao.IdContrato != null).
          GroupBy(confirmacao => new { Id = (Int32)confirmacao.IdContrato, confirmacao.NumeroDoContrato, confirmacao.NumeroDoContratoDoCliente, confirmacao.CriterioPesoEClassificacao })
          .Select(grupo => new Contrato {
            Id = grupo.Key.Id,
            Numero = grupo.Key.NumeroDoContrato,
            NumeroDoContratoDoCliente = grupo.Key.NumeroDoContratoDoCliente,
            ResponsabilidadeDoFrete = grupo.Key.CriterioPesoEClassificacao
          });
      Contratos = contratos.ToDictionary(c => c.Id);
    }
    #region DataContracts

    /// <summary>
    /// Serialized shape of one row, with single-letter member names. EmitDefaultValue = false
    /// leaves out any member holding its type's default, so an IdEmpresa of 0, a false
    /// IsDispensaConfirmacao or a null quantity is not written at all.
    /// </summary>
    [DataContract(Name = "DC267", Namespace = "")]
    public class Confirmacao {
      [DataMember(Name = "A", EmitDefaultValue = false)]
      public Int32 IdNota { get; set; }
      [DataMember(Name = "B", EmitDefaultValue = false)]
      public Int32 IdItemDeNota { get; set; }
      [DataMember(Name = "C", EmitDefaultValue = false)]
      public Int32? IdConfirmacao { get; set; }
      [DataMember(Name = "D", EmitDefaultValue = false)]
      public Int32? IdItemDeConfirmacao { get; set; }
      [DataMember(Name = "E", EmitDefaultValue = false)]
      public Int32 IdEmpresa { get; set; }
      [DataMember(Name = "F", EmitDefaultValue = false)]
      public String NumeroNotaFiscal { get; set; }
      [DataMember(Name = "G", EmitDefaultValue = false)]
      public String SerieNotaFiscal { get; set; }
      [DataMember(Name = "H", EmitDefaultValue = false)]
      public Int32 IdInscricaoEstadual { get; set; }
      DateTime dataDeSaida;
      [DataMember(Name = "I", EmitDefaultValue = false)]
      public DateTime DataDeSaida {
        get { return dataDeSaida; }
        // SpecifyKind only relabels the value as UTC and does not shift the clock time: 10:00 with
        // Kind Local is stored as 10:00 UTC.
        set { dataDeSaida = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
      }
      [DataMember(Name = "J", EmitDefaultValue = false)]
      public Int32 IdNaturezaDaOperacao { get; set; }
      [DataMember(Name = "K", EmitDefaultValue = false)]
      public Int32 IdCliente { get; set; }
      [DataMember(Name = "L", EmitDefaultValue = false)]
      public Int32 IdItemDeEstoque { get; set; }
      [DataMember(Name = "M", EmitDefaultValue = false)]
      public String AbreviaturaDaUnidadeDeMedida { get; set; }
      [DataMember(Name = "N", EmitDefaultValue = false)]
      public Int32? IdLocalDeArmazenagem { get; set; }
      [DataMember(Name = "O", EmitDefaultValue = false)]
      public Int32? IdContrato { get; set; }
      [DataMember(Name = "P", EmitDefaultValue = false)]
      public String PlacaDoVeiculo { get; set; }
      [DataMember(Name = "Q", EmitDefaultValue = false)]
      public Decimal? QuantidadeBrutaSaida { get; set; }
      [DataMember(Name = "R", EmitDefaultValue = false)]
      public Decimal? QuantidadeDescontosSaida { get; set; }
      [DataMember(Name = "S", EmitDefaultValue = false)]
      public Decimal? QuantidadeLiquidaSaida { get; set; }
      [DataMember(Name = "T", EmitDefaultValue = false)]
      public Decimal ValorLiquidoSaida { get; set; }
      [DataMember(Name = "U", EmitDefaultValue = false)]
      public Boolean IsDispensaConfirmacao { get; set; }
      DateTime? dataDaConfirmacaoDeEntrega;
      [DataMember(Name = "V", EmitDefaultValue = false)]
      public DateTime? DataDaConfirmacaoDeEntrega {
        get { return dataDaConfirmacaoDeEntrega; }
        // Null stays null; any other value is relabelled as UTC the same way as DataDeSaida.
        set { dataDaConfirmacaoDeEntrega = value == null ? null : DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); }
      }
      [DataMember(Name = "W", EmitDefaultValue = false)]
      public Decimal? QuantidadeBrutaConfirmada { get; set; }
      [DataMember(Name = "X", EmitDefaultValue = false)]
      public Decimal? QuantidadeDescontosConfirmada { get; set; }
      [DataMember(Name = "Y", EmitDefaultValue = false)]
      public Decimal? QuantidadeLiquidaConfirmada { get; set; }
      [DataMember(Name = "Z", EmitDefaultValue = false)]
      public Decimal? ValorLiquidoConfirmado { get; set; }
      [DataMember(Name = "a", EmitDefaultValue = false)]
      public Int32? IdFatura { get; set; }
      [DataMember(Name = "b", EmitDefaultValue = false)]
      public List<ApropriacaoPorContrato> Apropriacoes { get; set; }
      /// <summary>
      /// The IgnoreDataMember properties below are left out of the contract; they hold the
      /// descriptive text that the normaliza methods read and Denormaliza writes back.
      /// </summary>
      [IgnoreDataMember]
      public String NomeDaEmpresa { get; set; }
      [IgnoreDataMember]
      public String CnpjDoCliente { get; set; }
      [IgnoreDataMember]
      public String CpfDoCliente { get; set; }
      [IgnoreDataMember]
      public String NomeDoCliente { get; set; }
      [IgnoreDataMember]
      public String NumeroDaInscricaoEstadual { get; set; }
      [IgnoreDataMember]
      public String NomeDaNaturezaDaOperacao { get; set; }
      [IgnoreDataMember]
      public String NomeDoItemDeEstoque { get; set; }
      [IgnoreDataMember]
      public String NomeDoLocalDeArmazenagem { get; set; }
      [IgnoreDataMember]
      public String NumeroDoContrato { get; set; }
      [IgnoreDataMember]
      public String NumeroDoContratoDoCliente { get; set; }
      [IgnoreDataMember]
      public String CriterioPesoEClassificacao { get; set; }
    }


    /// <summary>
    /// Lookup entries such as this one are built by the normaliza methods, with Id used as the
    /// dictionary key.
    /// </summary>
    public class Empresa {
      public Int32 Id { get; set; }
      public String Nome { get; set; }
    }


    public class Cliente {
      public Int32 Id { get; set; }
      public String Nome { get; set; }
      /// <summary>
      /// Holds the CNPJ when the row had one, otherwise the CPF.
      /// </summary>
      public String CnpjCpf { get; set; }
    }


    public class InscricaoEstadual {
      public Int32 Id { get; set; }
      public String Nome { get; set; }
    }


    public class NaturezaDeOperacao {
      public Int32 Id { get; set; }
      public String Nome { get; set; }
    }


    public class ItemDeEstoque {
      public Int32 Id { get; set; }
      public String Nome { get; set; }
    }


    public class LocalDeArmazenagem {
      public Int32 Id { get; set; }
      public String Nome { get; set; }
    }


    /// <summary>
    /// ResponsabilidadeDoFrete holds the value copied from Confirmacao.CriterioPesoEClassificacao,
    /// and Denormaliza copies it back.
    /// </summary>
    public class Contrato {
      public Int32 Id { get; set; }
      public String Numero { get; set; }
      public String NumeroDoContratoDoCliente { get; set; }
      public String ResponsabilidadeDoFrete { get; set; }
    }


    public class ApropriacaoPorContrato {
      public Int32 IdApropriacao { get; set; }
      public Int32 IdItemDeConfirmacaoDeEntrega { get; set; }
      public Int32 IdContrato { get; set; }
      public Int32? IdFatura { get; set; }
      public String NumeroDoContrato { get; set; }
      public String NumeroDoContratoDoCliente { get; set; }
      public String CriterioDePesoEClassificacao { get; set; }
      public Decimal Quantidade { get; set; }
      public Decimal Percentagem { get; set; }
    }
    #endregion
  }
}
