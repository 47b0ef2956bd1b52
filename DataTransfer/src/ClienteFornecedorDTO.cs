/*
 * Holds a client, supplier or employee record as a data contract for serialization, with nested
 * contracts for bank accounts, Pix data, overdue receivables and country. The setters for Cnpj,
 * Cpf and Cep remove punctuation as values arrive, so the stored form is digits only, and computed
 * properties rebuild formatted text from it. Copia and Clona copy one record into another, cloning
 * some nested objects and sharing others by reference. The computed and IgnoreDataMember
 * properties are not written by the serializer, so they exist only in the process that set them.
 */
#region using

using Constants.VO;
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

#endregion using

namespace DataTransfer.DTO
{
    #region

    /// <summary>
    /// DataContract members are opt-in, so only properties marked DataMember travel. The one-letter
    /// member names keep the payload small, and changing one breaks compatibility with the other
    /// side. IsReference = false means an object reachable twice is written twice.
    /// </summary>
    [DataContractAttribute(IsReference = false, Namespace = "", Name = "DC001")]
    public class ClienteFornecedorDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        #region Properties

        /// <summary>
        /// EmitDefaultValue = false leaves 0 out of the payload. The receiver still reads 0,
        /// because that is the default for int.
        /// </summary>
        [DataMember(IsRequired = false, Name = "A", EmitDefaultValue = false)]
        public int Id { get; set; }

        [DataMember(IsRequired = false, Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp { get; set; }

        [DataMember(IsRequired = false, Name = "C", EmitDefaultValue = false)]
        public string Nome { get; set; }

        [DataMember(IsRequired = false, Name = "D", EmitDefaultValue = false)]
        public string NomeFantasia { get; set; }

        /// <summary>
        /// Chooses whether CpfCnpj, CpfCnpjFormatado and IsPessoaJuridica use Cnpj or Cpf.
        /// </summary>
        [DataMember(IsRequired = false, Name = "E", EmitDefaultValue = false)]
        public bool Juridica { get; set; }

        /// <summary>
        /// The empty-string start applies only to objects built through a constructor.
        /// DataContractSerializer does not run field initializers, so after deserialization without
        /// member F this field is null.
        /// </summary>
        private string cnpj = string.Empty;

        [DataMember(IsRequired = false, Name = "F", EmitDefaultValue = false)]
        public string Cnpj
        {
            get { return this.cnpj; }
            set
            {
                // The raw value is compared before stripping. Storing "12345678000195" and then
                // assigning "12.345.678/0001-95" passes this test but stores the same digits.
                if (!string.Equals(this.cnpj, value, StringComparison.Ordinal))
                {
                    // Assigning null is ignored and the previous value stays, so the setter never
                    // makes this field null.
                    if (value != null)
                    {
                        // For example, "12.345.678/0001-95" becomes "12345678000195"; other
                        // characters such as spaces are kept.
                        this.cnpj = value.Replace(".", "").Replace("/", "").Replace("-", "");
                    }
                }
            }
        }

        /// <summary>
        /// Same construction and deserialization rule as the cnpj field.
        /// </summary>
        private string cpf = string.Empty;

        [DataMember(IsRequired = false, Name = "G", EmitDefaultValue = false)]
        public string Cpf
        {
            get { return this.cpf; }
            set
            {
                if (!string.Equals(this.cpf, value, StringComparison.Ordinal))
                {
                    if (value != null)
                    {
                        // For example, "123.456.789-09" becomes "12345678909". Null is ignored, as
                        // with Cnpj.
                        this.cpf = value.Replace(".", "").Replace("-", "");
                    }
                }
            }
        }

        [DataMember(IsRequired = false, Name = "H", EmitDefaultValue = false)]
        public string Rg { get; set; }

        [DataMember(IsRequired = false, Name = "I", EmitDefaultValue = false)]
        public string InscricaoEstadual { get; set; }

        [DataMember(IsRequired = false, Name = "J", EmitDefaultValue = false)]
        public string Logradouro { get; set; }

        [DataMember(IsRequired = false, Name = "K", EmitDefaultValue = false)]
        public string Numero { get; set; }

        [DataMember(IsRequired = false, Name = "L", EmitDefaultValue = false)]
        public string Complemento { get; set; }

        [DataMember(IsRequired = false, Name = "M", EmitDefaultValue = false)]
        public int IdMunicipio { get; set; }

        /// <summary>
        /// Same construction and deserialization rule as the cnpj field.
        /// </summary>
        private string cep = string.Empty;

        [DataMember(IsRequired = false, Name = "N", EmitDefaultValue = false)]
        public string Cep
        {
            get
            {
                return this.cep;
            }
            set
            {
                if (!string.Equals(this.cep, value, StringComparison.Ordinal))
                {
                    if (value != null)
                    {
                        // For example, "01310-100" becomes "01310100". Null is ignored.
                        this.cep = value.Replace("-", "");
                    }
                }
            }
        }

        [DataMember(IsRequired = false, Name = "O", EmitDefaultValue = false)]
        public string Email { get; set; }

        [DataMember(IsRequired = false, Name = "P", EmitDefaultValue = false)]
        public string EmailNotificacaoPagamentos { get; set; }

        [DataMember(IsRequired = false, Name = "Q", EmitDefaultValue = false)]
        public string Telefone { get; set; }

        [DataMember(IsRequired = false, Name = "R", EmitDefaultValue = false)]
        public string Fax { get; set; }

        [DataMember(IsRequired = false, Name = "S", EmitDefaultValue = false)]
        public string Telefone1 { get; set; }

        [DataMember(IsRequired = false, Name = "T", EmitDefaultValue = false)]
        public string Telefone2 { get; set; }

        [DataMember(IsRequired = false, Name = "U", EmitDefaultValue = false)]
        public bool IsCliente { get; set; }

        [DataMember(IsRequired = false, Name = "V", EmitDefaultValue = false)]
        public bool IsFornecedor { get; set; }

        [DataMember(IsRequired = false, Name = "W", EmitDefaultValue = false)]
        public bool IsFuncionario { get; set; }

        [DataMember(IsRequired = false, Name = "X", EmitDefaultValue = false)]
        public bool Ativo { get; set; }

        /// <summary>
        /// Null is the default for int?, so an absent account is omitted from the payload rather
        /// than sent as 0.
        /// </summary>
        [DataMember(IsRequired = false, Name = "Y", EmitDefaultValue = false)]
        public int? IdContaCliente { get; set; }

        [DataMember(IsRequired = false, Name = "Z", EmitDefaultValue = false)]
        public int? IdContaFornecedor { get; set; }

        [DataMember(IsRequired = false, Name = "a", EmitDefaultValue = false)]
        public int? IdContaFuncionario { get; set; }

        [DataMember(IsRequired = false, Name = "b", EmitDefaultValue = false)]
        public string Bairro { get; set; }

        [DataMember(IsRequired = false, Name = "c", EmitDefaultValue = false)]
        public string InscricaoMunicipal { get; set; }

        [DataMember(IsRequired = false, Name = "d", EmitDefaultValue = false)]
        public string FormaDeLancamentoDosRebates { get; set; }

        /// <summary>
        /// A zero percentage is omitted on the wire and read back as 0.
        /// </summary>
        [DataMember(IsRequired = false, Name = "e", EmitDefaultValue = false)]
        public decimal PercentagemDeRebateMateriais { get; set; }

        [DataMember(IsRequired = false, Name = "f", EmitDefaultValue = false)]
        public decimal PercentagemDeRebateServicos { get; set; }

        [DataMember(IsRequired = false, Name = "g", EmitDefaultValue = false)]
        public int? IdModeloNFServicos { get; set; }

        [DataMember(IsRequired = false, Name = "h", EmitDefaultValue = false)]
        public decimal TaxaDeAdministracao { get; set; }

        [DataMember(IsRequired = false, Name = "i", EmitDefaultValue = false)]
        public string FormaDeCobranca { get; set; }

        [DataMember(IsRequired = false, Name = "j", EmitDefaultValue = false)]
        public int? IdContaDeReceita { get; set; }

        [DataMember(IsRequired = false, Name = "k", EmitDefaultValue = false)]
        public int? IdUnidadeDeNegocio { get; set; }

        [DataMember(IsRequired = false, Name = "l", EmitDefaultValue = false)]
        public string EmailNFe { get; set; }

        [DataMember(IsRequired = false, Name = "m", EmitDefaultValue = false)]
        public bool IsProtestar { get; set; }

        [DataMember(IsRequired = false, Name = "n", EmitDefaultValue = false)]
        public int DiasProtesto { get; set; }

        [DataMember(IsRequired = false, Name = "o", EmitDefaultValue = false)]
        public bool IsEnvioAutomaticoNFSe { get; set; }

        [DataMember(IsRequired = false, Name = "p", EmitDefaultValue = false)]
        public string InscricaoSuframa { get; set; }

        /// <summary>
        /// Compared with Nullable.Equals, which compares DateTime ticks and ignores Kind. A value
        /// with the same ticks but a different Kind is therefore dropped rather than stored.
        /// </summary>
        private DateTime? dataDaUltimaRevisao;

        [DataMember(IsRequired = false, Name = "q", EmitDefaultValue = false)]
        public DateTime? DataDaUltimaRevisao
        {
            get
            {
                return this.dataDaUltimaRevisao;
            }
            set
            {
                if (!Nullable.Equals(this.dataDaUltimaRevisao, value))
                {
                    // Stores the result of ToUtc applied to the value, not the value itself.
                    this.dataDaUltimaRevisao = value.ToUtc();
                }
            }
        }

        /// <summary>
        /// Null and empty are both treated as "no categories" by PertenceAUmaOuMaisCategorias.
        /// Copia turns either into a new empty list.
        /// </summary>
        [DataMember(IsRequired = false, Name = "r", EmitDefaultValue = false)]
        public List<int> IdsCategorias { get; set; }

        [DataMember(IsRequired = false, Name = "s", EmitDefaultValue = false)]
        public List<ContaCorrenteDTO> ContasCorrentes { get; set; }

        [DataMember(IsRequired = false, Name = "t", EmitDefaultValue = false)]
        public MunicipioDTO Municipio { get; set; }

        [DataMember(IsRequired = false, Name = "u", EmitDefaultValue = false)]
        public DadosPixDTO DadosPix { get; set; }

        /// <summary>
        /// Copia does not assign this list, so a copy keeps its own value: null for a new instance.
        /// </summary>
        [DataMember(IsRequired = false, Name = "v", EmitDefaultValue = false)]
        public List<ContaAReceberDTO> ContasAReceberEmAtraso { get; set; }

        [DataMember(IsRequired = false, Name = "w", EmitDefaultValue = false)]
        public PaisDTO Pais { get; set; }

        /// <summary>
        /// Not serialized, so after a round trip this and the other IgnoreDataMember properties are
        /// null on the receiving side.
        /// </summary>
        [IgnoreDataMember]
        public ContaContabilDTO ContaContabilFornecedor { get; set; }

        [IgnoreDataMember]
        public ContaContabilDTO ContaContabilCliente { get; set; }

        [IgnoreDataMember]
        public ContaContabilDTO ContaContabilFuncionario { get; set; }

        [IgnoreDataMember]
        public ContaContabilDTO ContaContabilDeReceita { get; set; }

        [IgnoreDataMember]
        public UnidadeDeNegocioDTO UnidadeDeNegocio { get; set; }
        #endregion Properties

        #region Additional properties (Not Serializables)

        public string NomeENomeFantasia
        {
            get
            {
                // The custom format #000 pads Id to at least three digits: Id 7 gives "007", Id
                // 1234 gives "1234".
                var ret = $"{Nome} - {Id:#000}";

                // Contains is ordinal and case-sensitive. With Nome "Alfa Ltda", Id 7 and
                // NomeFantasia "Alfa", the result is "Alfa Ltda - 007". With NomeFantasia "Beta",
                // it is "Alfa Ltda - 007 (Beta)". Nome must be non-null whenever NomeFantasia is
                // non-empty.
                if (!string.IsNullOrEmpty(NomeFantasia) && !Nome.Contains(NomeFantasia))
                    ret += $" ({NomeFantasia})";

                return ret;
            }
        }

        public string NomeECnpj
        {
            get
            {
                // Uses the mask chosen by Juridica, so the text shows CPF or CNPJ punctuation to
                // match.
                return $"{Nome} - {CpfCnpjFormatado}";
            }
        }

        public string CpfCnpj
        {
            get
            {
                return Juridica ? Cnpj : Cpf;
            }
        }

        public string CpfCnpjFormatado
        {
            get
            {
                // The CNPJ mask has fourteen digit positions and the CPF mask eleven, matching the
                // digit-only form the setters store.
                return Juridica ? Cnpj.Formatted(@"##.###.###/####-##") : Cpf.Formatted(@"###.###.###-##");
            }
        }

        /// <summary>
        /// The three InscricaoEstadual predicates split every value into exactly one class. Blank
        /// or null means not a contributor. "ISENTO" or "ISENTA", after Trim and ToUpper, means
        /// exempt; for example " isento " is exempt. Anything else means it has an inscription.
        /// </summary>
        public bool IsPossuiInscricaoEstadual
        {
            get
            {
                // ToUpper uses the current culture, so the match on the exempt words depends on
                // it.
                return !string.IsNullOrWhiteSpace(InscricaoEstadual) && InscricaoEstadual.Trim().ToUpper() != "ISENTO" && InscricaoEstadual.Trim().ToUpper() != "ISENTA";
            }
        }

        public bool IsIsentoDeInscricaoEstadual
        {
            get
            {
                return !string.IsNullOrWhiteSpace(InscricaoEstadual) && (InscricaoEstadual.Trim().ToUpper() == "ISENTO" || InscricaoEstadual.Trim().ToUpper() == "ISENTA");
            }
        }

        public bool IsNaoContribuinteInscricaoEstadual
        {
            get
            {
                return string.IsNullOrWhiteSpace(InscricaoEstadual);
            }
        }

        public bool IsEstrangeiro
        {
            get
            {
                // A null Pais counts as domestic. The comparison of CodigoIso strings is ordinal
                // and case-sensitive.
                return Pais != null && Pais.CodigoIso != PaisVO.Brasil.CodigoIso;
            }
        }

        public bool IsPessoaJuridica
        {
            get
            {
                return Juridica;
            }
        }

        /// <summary>
        /// Defined as the negation of Juridica, so every record is exactly one of física or
        /// jurídica.
        /// </summary>
        public bool IsPessoaFisica
        {
            get
            {
                return !IsPessoaJuridica;
            }
        }

        #endregion Additional properties

        #region Copia e Clona

        /// <summary>
        /// Overwrites destino with origem's values. Both arguments must be non-null, or the first
        /// member access throws NullReferenceException. Pix data, country, category ids and current
        /// accounts are copied as new objects. Accounting accounts, Municipio, UnidadeDeNegocio and
        /// the TimeStamp array stay shared with origem.
        /// </summary>
        public static void Copia(ClienteFornecedorDTO origem, ClienteFornecedorDTO destino)
        {
            destino.Ativo = origem.Ativo;
            destino.Bairro = origem.Bairro;
            // Cep, Cnpj and Cpf go through their setters. The source values are already stripped,
            // so stripping again changes nothing. A null source value leaves destino's current
            // value in place instead of clearing it.
            destino.Cep = origem.Cep;
            // Cloned, so edits to destino's Pix data do not reach origem. A null source gives
            // null.
            destino.DadosPix = origem.DadosPix?.Clona();
            destino.DataDaUltimaRevisao = origem.DataDaUltimaRevisao;
            destino.Cnpj = origem.Cnpj;
            destino.Complemento = origem.Complemento;
            // Reference assignment: these ContaContabilDTO objects are shared, so changing one
            // through destino changes it for origem too.
            destino.ContaContabilFornecedor = origem.ContaContabilFornecedor;
            destino.ContaContabilFuncionario = origem.ContaContabilFuncionario;
            destino.ContaContabilCliente = origem.ContaContabilCliente;
            destino.ContaContabilDeReceita = origem.ContaContabilDeReceita;
            destino.Cpf = origem.Cpf;
            destino.DiasProtesto = origem.DiasProtesto;
            destino.Email = origem.Email;
            destino.EmailNFe = origem.EmailNFe;
            destino.EmailNotificacaoPagamentos = origem.EmailNotificacaoPagamentos;
            destino.Fax = origem.Fax;
            destino.Id = origem.Id;
            destino.IdContaCliente = origem.IdContaCliente;
            destino.IdContaFornecedor = origem.IdContaFornecedor;
            destino.IdContaFuncionario = origem.IdContaFuncionario;
            destino.IdMunicipio = origem.IdMunicipio;
            destino.InscricaoEstadual = origem.InscricaoEstadual;
            destino.InscricaoMunicipal = origem.InscricaoMunicipal;
            destino.InscricaoSuframa = origem.InscricaoSuframa;
            destino.IsCliente = origem.IsCliente;
            destino.IsEnvioAutomaticoNFSe = origem.IsEnvioAutomaticoNFSe;
            destino.IsFornecedor = origem.IsFornecedor;
            destino.IsFuncionario = origem.IsFuncionario;
            destino.IsProtestar = origem.IsProtestar;
            destino.Juridica = origem.Juridica;
            destino.Logradouro = origem.Logradouro;
            // Municipio is shared while Pais is cloned. Treat Municipio as read-only in a copy.
            destino.Municipio = origem.Municipio;
            destino.Nome = origem.Nome;
            destino.NomeFantasia = origem.NomeFantasia;
            destino.Numero = origem.Numero;
            destino.Pais = origem.Pais?.Clona();
            destino.Rg = origem.Rg;
            destino.Telefone = origem.Telefone;
            destino.Telefone1 = origem.Telefone1;
            destino.Telefone2 = origem.Telefone2;
            // The byte array is shared, not duplicated. Writing into it changes the timestamp of
            // both records.
            destino.TimeStamp = origem.TimeStamp;
            destino.FormaDeLancamentoDosRebates = origem.FormaDeLancamentoDosRebates;
            destino.PercentagemDeRebateMateriais = origem.PercentagemDeRebateMateriais;
            destino.PercentagemDeRebateServicos = origem.PercentagemDeRebateServicos;
            destino.IdModeloNFServicos = origem.IdModeloNFServicos;
            destino.TaxaDeAdministracao = origem.TaxaDeAdministracao;
            destino.FormaDeCobranca = origem.FormaDeCobranca;
            destino.IdContaDeReceita = origem.IdContaDeReceita;
            destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
            destino.UnidadeDeNegocio = origem.UnidadeDeNegocio;

            // A fresh list is always created, so destino never shares the list with origem and is
            // never null, even when origem's list is null.
            destino.IdsCategorias = new List<int>();
            foreach (var idCategoria in origem.IdsCategorias ?? new List<int>())
            {
                destino.IdsCategorias.Add(idCategoria);
            }

            destino.ContasCorrentes = new List<ContaCorrenteDTO>();
            foreach (var contaCorrente in origem.ContasCorrentes ?? new List<ContaCorrenteDTO>())
            {
                // Each account is cloned through ContaCorrenteDTO.Clona. A null entry in origem's
                // list throws here.
                destino.ContasCorrentes.Add(contaCorrente.Clona());
            }
        }

        /// <summary>
        /// The new instance starts with empty Cnpj, Cpf and Cep, so null values in this record come
        /// out as empty strings in the clone.
        /// </summary>
        public ClienteFornecedorDTO Clona()
        {
            var novoModel = new ClienteFornecedorDTO();

            Copia(this, novoModel);

            return novoModel;
        }

        #endregion Copia e Clona

        #region Métodos


        /// <summary>
        /// Returns true when at least one given id is also in IdsCategorias.
        /// </summary>
        public bool PertenceAUmaOuMaisCategorias(IEnumerable<int> idsCategorias)
        {
            // This early return happens before idsCategorias is touched, so a null argument
            // returns false here. With a non-empty own list, a null argument makes Intersect throw
            // ArgumentNullException.
            if (this.IdsCategorias == null || !this.IdsCategorias.Any())
                return false;

            // Intersect is set-based, so duplicates do not matter. Own [3, 5] and query [1, 5]
            // give true; own [3, 5] and query [1, 2] give false.
            return idsCategorias.Intersect(this.IdsCategorias).Any();
        }
        #endregion


        #region classes adicionais
        /// <summary>
        /// Data contract names are scoped per contract, so this class reuses member names "A" to
        /// "L" without clashing with the outer class.
        /// </summary>
        [DataContractAttribute(IsReference = false, Namespace = "", Name = "DC001a")]
        public class ContaCorrenteDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            #region Properties

            [DataMember(IsRequired = false, Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(IsRequired = false, Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp { get; set; }

            [DataMember(IsRequired = false, Name = "C", EmitDefaultValue = false)]
            public int IdClienteFornecedor { get; set; }

            [DataMember(IsRequired = false, Name = "D", EmitDefaultValue = false)]
            public int IdBanco { get; set; }

            [DataMember(IsRequired = false, Name = "E", EmitDefaultValue = false)]
            public string CodigoDoBanco { get; set; }

            [DataMember(IsRequired = false, Name = "F", EmitDefaultValue = false)]
            public string NomeDoBanco { get; set; }

            [DataMember(IsRequired = false, Name = "G", EmitDefaultValue = false)]
            public string CodigoDaAgencia { get; set; }

            [DataMember(IsRequired = false, Name = "H", EmitDefaultValue = false)]
            public string NumeroDaConta { get; set; }

            [DataMember(IsRequired = false, Name = "I", EmitDefaultValue = false)]
            public string TipoDeConta { get; set; }

            [DataMember(IsRequired = false, Name = "J", EmitDefaultValue = false)]
            public string NomeDoFavorecido { get; set; }

            [DataMember(IsRequired = false, Name = "K", EmitDefaultValue = false)]
            public string Operacao { get; set; }

            [DataMember(IsRequired = false, Name = "L", EmitDefaultValue = false)]
            public string Variacao { get; set; }

            #endregion Properties

            #region Copia e Clona

            /// <summary>
            /// Copies all twelve properties one to one. destino must be non-null; nothing is
            /// normalized.
            /// </summary>
            public static void Copia(ContaCorrenteDTO origem, ContaCorrenteDTO destino)
            {
                destino.CodigoDaAgencia = origem.CodigoDaAgencia;
                destino.CodigoDoBanco = origem.CodigoDoBanco;
                destino.Id = origem.Id;
                destino.IdBanco = origem.IdBanco;
                destino.IdClienteFornecedor = origem.IdClienteFornecedor;
                destino.NomeDoFavorecido = origem.NomeDoFavorecido;
                destino.NomeDoBanco = origem.NomeDoBanco;
                destino.NumeroDaConta = origem.NumeroDaConta;
                destino.Operacao = origem.Operacao;
                // The TimeStamp array is shared between origem and destino.
                destino.TimeStamp = origem.TimeStamp;
                destino.TipoDeConta = origem.TipoDeConta;
                destino.Variacao = origem.Variacao;
            }

            /// <summary>
            /// Builds a new instance and fills it through Copia. This is the per-element copy that
            /// ClienteFornecedorDTO.Copia uses for ContasCorrentes.
            /// </summary>
            public ContaCorrenteDTO Clona()
            {
                var novoModel = new ContaCorrenteDTO();

                Copia(this, novoModel);

                return novoModel;
            }

            #endregion Copia e Clona
        }

        /// <summary>
        /// IdBanco is nullable here, unlike in ContaCorrenteDTO, so a Pix record can omit the bank
        /// on the wire.
        /// </summary>
        [DataContractAttribute(IsReference = false, Namespace = "", Name = "DC001b")]
        public class DadosPixDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            #region Properties

            [DataMember(IsRequired = false, Name = "A", EmitDefaultValue = false)]
            public int? IdBanco { get; set; }

            [DataMember(IsRequired = false, Name = "B", EmitDefaultValue = false)]
            public string CodigoDoBanco { get; set; }

            [DataMember(IsRequired = false, Name = "C", EmitDefaultValue = false)]
            public string NomeDoBanco { get; set; }

            [DataMember(IsRequired = false, Name = "D", EmitDefaultValue = false)]
            public string TipoDeChave { get; set; }

            [DataMember(IsRequired = false, Name = "E", EmitDefaultValue = false)]
            public string Chave { get; set; }

            #endregion Properties

            #region Copia e Clona

            /// <summary>
            /// All five members are value types or strings, so destino shares no mutable state with
            /// origem after this copy.
            /// </summary>
            public static void Copia(DadosPixDTO origem, DadosPixDTO destino)
            {
                destino.Chave = origem.Chave;
                destino.CodigoDoBanco = origem.CodigoDoBanco;
                destino.IdBanco = origem.IdBanco;
                destino.NomeDoBanco = origem.NomeDoBanco;
                destino.TipoDeChave = origem.TipoDeChave;
            }

            public DadosPixDTO Clona()
            {
                var novoModel = new DadosPixDTO();

                Copia(this, novoModel);

                return novoModel;
            }

            #endregion Copia e Clona
        }

        /// <summary>
        /// This contract has no Copia or Clona, which is consistent with the outer Copia leaving
        /// ContasAReceberEmAtraso untouched.
        /// </summary>
        [DataContractAttribute(IsReference = false, Namespace = "", Name = "DC001c")]
        public class ContaAReceberDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            #region Properties

            [DataMember(IsRequired = false, Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(IsRequired = false, Name = "B", EmitDefaultValue = false)]
            public string NumeroDocumento { get; set; }

            [DataMember(IsRequired = false, Name = "C", EmitDefaultValue = false)]
            public string NumeroParcela { get; set; }

            /// <summary>
            /// Starts at DateTime.MinValue, which EmitDefaultValue = false leaves out of the
            /// payload.
            /// </summary>
            private DateTime dataVencimento;

            [DataMember(IsRequired = false, Name = "D", EmitDefaultValue = false)]
            public DateTime DataVencimento
            {
                get
                {
                    return this.dataVencimento;
                }
                set
                {
                    // DateTime.Equals compares ticks only, so assigning the same instant with a
                    // different Kind is ignored and keeps the earlier Kind.
                    if (!DateTime.Equals(this.dataVencimento, value))
                    {
                        // Stores the result of ToUtc applied to the value, as DataDaUltimaRevisao
                        // does.
                        this.dataVencimento = value.ToUtc();
                    }
                }
            }

            /// <summary>
            /// A zero balance is omitted on the wire and read back as 0.
            /// </summary>
            [DataMember(IsRequired = false, Name = "E", EmitDefaultValue = false)]
            public decimal SaldoAReceber { get; set; }

            #endregion Properties
        }

        /// <summary>
        /// Has no change notification, unlike the other nested contracts.
        /// </summary>
        [DataContractAttribute(IsReference = false, Namespace = "", Name = "DC001d")]
        public class PaisDTO
        {
            /// <summary>
            /// IsEstrangeiro compares this code with PaisVO.Brasil.CodigoIso to tell foreign
            /// records from domestic ones.
            /// </summary>
            [DataMember(IsRequired = false, Name = "A", EmitDefaultValue = false)]
            public string CodigoIso { get; set; }

            [DataMember(IsRequired = false, Name = "B", EmitDefaultValue = false)]
            public string CodigoRfb { get; set; }

            [DataMember(IsRequired = false, Name = "C", EmitDefaultValue = false)]
            public string Nome { get; set; }

            /// <summary>
            /// Copies all three strings. destino must be non-null.
            /// </summary>
            public static void Copia(PaisDTO origem, PaisDTO destino)
            {
                destino.CodigoIso = origem.CodigoIso;
                destino.CodigoRfb = origem.CodigoRfb;
                destino.Nome = origem.Nome;
            }

            /// <summary>
            /// ClienteFornecedorDTO.Copia calls this so each copy gets its own PaisDTO.
            /// </summary>
            public PaisDTO Clona()
            {
                var novoModel = new PaisDTO();

                Copia(this, novoModel);

                return novoModel;
            }
        }
        #endregion
    }

    #endregion
}
