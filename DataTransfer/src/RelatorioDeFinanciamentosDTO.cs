/*
 * Describes a financing report payload made of installment rows plus lookup lists of companies,
 * suppliers, business units, currencies, crop years and properties, and a dictionary of ledger
 * accounts. Each Parcela holds integer ids that match the Id of entries in those lookups, and its
 * display properties (names, CNPJ/CPF, matrícula, ContaCredito) are excluded from serialization.
 * After a data contract round trip they are therefore null unless set again on the receiving side.
 * Date setters normalize values through ToUtc, including values written by the deserializer.
 */
namespace DataTransfer.DTO
{
   using Infra.TypeExtension;
   using PropertyChanged;
   using System;
   using System.Collections.Generic;
   using System.Runtime.Serialization;
   using static DataTransfer.DTO.RelatorioDeFinanciamentosDTO;

   /// <summary>
   /// The PropertyChanged weaver adds INotifyPropertyChanged, so bindings can observe every
   /// property, including those on the nested types that carry the same attribute.
   /// </summary>
   [AddINotifyPropertyChangedInterface]
   public class RelatorioDeFinanciamentosDTO
   {
      /// <summary>
      /// Each Parcela mixes contract-level fields (number, object, amounts borrowed) with
      /// per-installment fields. Installments of the same contract therefore repeat the contract
      /// data on every row.
      /// </summary>
      public List<Parcela> Parcelas { get; set; }
      public List<Empresa> Empresas { get; set; }
      public List<Fornecedor> Fornecedores { get; set; }
      public List<UnidadeDeNegocio> UnidadesDeNegocios { get; set; }
      public List<Moeda> Moedas { get; set; }
      public List<AnoAgricola> AnosAgricolas { get; set; }
      public List<Imovel> Imoveis { get; set; }
      /// <summary>
      /// Unlike the other lookups this is a dictionary keyed by int, so each key appears once.
      /// Adding an entry whose key already exists through Add throws.
      /// </summary>
      public Dictionary<int, ContaContabilDTO> ContasContabeis { get; set; }

      [AddINotifyPropertyChangedInterface]
      [DataContract(Name = "DC275", Namespace = "")]
      public class Parcela
      {
         /// <summary>
         /// Member names are single letters scoped to this contract. Renaming the C# property keeps
         /// the payload, but changing a letter or the DC275 contract name breaks compatibility with
         /// data written under the old name. With EmitDefaultValue false, zero ids, zero amounts,
         /// null strings and default dates are left out and come back as their defaults.
         /// </summary>
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int IdContrato { get; set; }
         [DataMember(Name = "B", EmitDefaultValue = false)]
         public int IdContaAPagar { get; set; }
         [DataMember(Name = "C", EmitDefaultValue = false)]
         public int IdEmpresa { get; set; }
         [DataMember(Name = "D", EmitDefaultValue = false)]
         public int IdFornecedor { get; set; }
         [DataMember(Name = "E", EmitDefaultValue = false)]
         public int? IdUnidadeDeNegocio { get; set; }
         [DataMember(Name = "F", EmitDefaultValue = false)]
         public int IdAnoAgricola { get; set; }
         [DataMember(Name = "G", EmitDefaultValue = false)]
         public int IdMoeda { get; set; }
         [DataMember(Name = "H", EmitDefaultValue = false)]
         public int? IdImovelRural { get; set; }
         [DataMember(Name = "I", EmitDefaultValue = false)]
         public string NumeroDoContrato { get; set; }
         [DataMember(Name = "J", EmitDefaultValue = false)]
         public int? IdSituacaoDoCambio { get; set; }
         /// <summary>
         /// A backing field is needed because the setter stores a transformed value. Since the
         /// DataMember sits on the property, the deserializer also goes through this setter.
         /// </summary>
         DateTime dataDaContratacao;
         [DataMember(Name = "K", EmitDefaultValue = false)]
         public DateTime DataDaContratacao
         {
            get { return dataDaContratacao; }
            set
            {
               // DateTime.Equals compares ticks only and ignores Kind. For example, setting 10:00
               // Local when 10:00 Utc is already stored returns here and keeps the stored value
               // unchanged.
               if (DateTime.Equals(dataDaContratacao, value)) return;
               dataDaContratacao = value.ToUtc();
            }
         }
         [DataMember(Name = "L", EmitDefaultValue = false)]
         public string Objeto { get; set; }
         [DataMember(Name = "M", EmitDefaultValue = false)]
         public string NomeDaCategoria { get; set; }
         [DataMember(Name = "N", EmitDefaultValue = false)]
         public string TipoDeRecurso { get; set; }
         [DataMember(Name = "O", EmitDefaultValue = false)]
         public string Garantia { get; set; }
         [DataMember(Name = "P", EmitDefaultValue = false)]
         public decimal ValorTomado { get; set; }
         [DataMember(Name = "Q", EmitDefaultValue = false)]
         public decimal ValorTotalDoInvestimento { get; set; }
         [DataMember(Name = "R", EmitDefaultValue = false)]
         public decimal? TaxaDeCambioInicial { get; set; }
         [DataMember(Name = "S", EmitDefaultValue = false)]
         public decimal? TaxaEfetivaDeJuros { get; set; }
         [DataMember(Name = "T", EmitDefaultValue = false)]
         public string NumeroParcela { get; set; }
         DateTime dataVencimento;
         [DataMember(Name = "U", EmitDefaultValue = false)]
         public DateTime DataVencimento
         {
            get { return dataVencimento; }
            set
            {
               if (DateTime.Equals(dataVencimento, value)) return;
               dataVencimento = value.ToUtc();
            }
         }
         DateTime? dataPagamento;
         [DataMember(Name = "V", EmitDefaultValue = false)]
         public DateTime? DataPagamento
         {
            get { return dataPagamento; }
            set
            {
               // Nullable.Equals treats two nulls as equal, so assigning null over null returns
               // early. Any other change goes through ToUtc.
               if (Nullable.Equals(dataPagamento, value)) return;
               dataPagamento = value.ToUtc();
            }
         }
         [DataMember(Name = "W", EmitDefaultValue = false)]
         public decimal ValorPrincipal { get; set; }
         [DataMember(Name = "X", EmitDefaultValue = false)]
         public decimal ValorDosJuros { get; set; }
         [DataMember(Name = "Y", EmitDefaultValue = false)]
         public decimal ValorOutrosAcrescimosEDescontos { get; set; }
         [DataMember(Name = "Z", EmitDefaultValue = false)]
         public decimal ValorTotalDaContaAPagar { get; set; }
         [DataMember(Name = "a", EmitDefaultValue = false)]
         public decimal ValorPago { get; set; }
         [DataMember(Name = "b", EmitDefaultValue = false)]
         public decimal? ValorPrincipalEmMoedaEstrangeira { get; set; }
         [DataMember(Name = "c", EmitDefaultValue = false)]
         public decimal? ValorDosJurosEmMoedaEstrangeira { get; set; }
         [DataMember(Name = "d", EmitDefaultValue = false)]
         public int? IdContaCredito { get; set; }
         /// <summary>
         /// These properties sit outside the contract, so they are never sent.
         /// </summary>
         [IgnoreDataMember]
         public string CnpjDoFornecedor { get; set; }
         [IgnoreDataMember]
         public string CpfDoFornecedor { get; set; }
         [IgnoreDataMember]
         public string NomeDoFornecedor { get; set; }
         [IgnoreDataMember]
         public string NomeDoAnoAgricola { get; set; }
         [IgnoreDataMember]
         public string NomeDaEmpresa { get; set; }
         [IgnoreDataMember]
         public string NomeDaUnidadeDeNegocio { get; set; }
         [IgnoreDataMember]
         public string NomeDaMoeda { get; set; }
         [IgnoreDataMember]
         public string MatriculaDoImovel { get; set; }
         [IgnoreDataMember]
         public string NomeDoImovel { get; set; }
         [IgnoreDataMember]
         public ContaContabilDTO ContaCredito { get; set; }
      }

      /// <summary>
      /// Company lookup entry. A Parcela refers to it through IdEmpresa.
      /// </summary>
      [AddINotifyPropertyChangedInterface]
      [DataContract(Name = "DC275a", Namespace = "")]
      public class Empresa
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }
         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [AddINotifyPropertyChangedInterface]
      [DataContract(Name = "DC275b", Namespace = "")]
      public class Fornecedor
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }
         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
         [DataMember(Name = "C", EmitDefaultValue = false)]
         public string Cnpj { get; set; }
         [DataMember(Name = "D", EmitDefaultValue = false)]
         public string Cpf { get; set; }
      }

      [AddINotifyPropertyChangedInterface]
      [DataContract(Name = "DC275c", Namespace = "")]
      public class UnidadeDeNegocio
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }
         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [AddINotifyPropertyChangedInterface]
      [DataContract(Name = "DC275d", Namespace = "")]
      public class Moeda
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }
         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [AddINotifyPropertyChangedInterface]
      [DataContract(Name = "DC275e", Namespace = "")]
      public class AnoAgricola
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }
         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      [AddINotifyPropertyChangedInterface]
      [DataContract(Name = "DC275f", Namespace = "")]
      public class Imovel
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }
         [DataMember(Name = "B", EmitDefaultValue = false)]
         public string Matricula { get; set; }
         [DataMember(Name = "C", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }

      /// <summary>
      /// This is the value type of the ContasContabeis dictionary. CodigoReduzido is nullable, so
      /// an account without a reduced code omits member B.
      /// </summary>
      [AddINotifyPropertyChangedInterface]
      [DataContract(Name = "DC275g", Namespace = "")]
      public class ContaContabilDTO
      {
         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id { get; set; }
         [DataMember(Name = "B", EmitDefaultValue = false)]
         public int? CodigoReduzido { get; set; }
         [DataMember(Name = "C", EmitDefaultValue = false)]
         public string Classificacao { get; set; }
         [DataMember(Name = "D", EmitDefaultValue = false)]
         public string Nome { get; set; }
      }
   }
}
