/*
 * Defines a serializable fixed-asset record whose every value lives in a private field behind a
 * property that stores a new value and passes its name to OnPropertyChanged only when it differs
 * from the stored one. Some setters also announce a read-only property computed from their value:
 * Codigo, Descricao, Marca and Modelo announce Caption, Ativo announces Situacao, and Componentes
 * announces IsComponente. DataDeAquisicao and DataDaReforma relabel incoming dates as UTC, while
 * DataDeEntrada and DataDeSaida keep the Kind they receive. Copia pushes one record's values
 * through the destination's setters and builds a fresh component list, cloning each component, and
 * Clona runs Copia into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
    /// <summary>
    /// The wire name of the contract and the single-letter member names below are what serializer
    /// peers match on. Renaming any of them breaks compatibility with data already exchanged, while
    /// the C# property names can change freely. The members are listed in alphabetical order of
    /// their wire names.
    /// </summary>
    [DataContract(Name = "DC159", Namespace = "")]
    public class ItemDeImobilizadoDTO : DTOBase {

        /// <summary>
        /// With EmitDefaultValue false, a value equal to its type's default is left out of the
        /// payload. That covers 0 for int and decimal, false for bool, null for references and
        /// nullables, and DateTime.MinValue. The receiver then gets the same default back, so
        /// omission carries no separate meaning.
        /// </summary>
        [DataMember(Name="A", EmitDefaultValue = false)]
        public int Id {
            get { return this.id; }
            set {
                // Ints compare by value, so assigning the id the record already holds changes
                // nothing and raises no notice; this skip-on-equal check is the pattern every
                // setter below follows with a comparison suited to its type.
                if (this.id != value) {
                    this.id = value;
                    // The property name is passed as a string literal, which the compiler does not
                    // check, so renaming the property means changing this text too or listeners
                    // will hear a name that no longer exists.
                    this.OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Hiding the field keeps debugger windows from listing each value twice; the property
        /// above still shows it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int id;

        /// <summary>
        /// Equality here is by reference, because object.Equals does not compare array contents.
        /// Assigning a new array with the same bytes still stores it and raises the notice.
        /// </summary>
        [DataMember(Name="B", EmitDefaultValue = false)]
        public byte[] TimeStamp {
            // The getter hands out the stored array itself, so a caller writing into it changes
            // this record's TimeStamp in place without going through the setter.
            get { return this.timeStamp; }
            set {
                // The static object.Equals accepts null on either side without throwing: null to
                // null is skipped, and null to an array or an array to null counts as a change.
                if (object.Equals(this.timeStamp, value) == false) {
                    this.timeStamp = value;
                    this.OnPropertyChanged("TimeStamp");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        byte[] timeStamp;

        /// <summary>
        /// Only the id is held here; NomeDaEmpresa is a separate member and is not refreshed when
        /// this changes.
        /// </summary>
        [DataMember(Name="C", EmitDefaultValue = false)]
        public int IdEmpresa {
            get { return this.idEmpresa; }
            set {
                if (this.idEmpresa != value) {
                    this.idEmpresa = value;
                    this.OnPropertyChanged("IdEmpresa");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idEmpresa;

        /// <summary>
        /// NomeDaCategoria is kept on its own and is not derived from or updated by this id.
        /// </summary>
        [DataMember(Name="D", EmitDefaultValue = false)]
        public int IdCategoria {
            get { return this.idCategoria; }
            set {
                if (this.idCategoria != value) {
                    this.idCategoria = value;
                    this.OnPropertyChanged("IdCategoria");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idCategoria;

        [DataMember(Name="E", EmitDefaultValue = false)]
        public string Codigo {
            get { return this.codigo; }
            set {
                // Comparison is ordinal and case-sensitive. A change in letter case alone counts
                // as a change and raises notices. Null and empty are treated as different values.
                if (string.Equals(this.codigo, value, StringComparison.Ordinal) == false) {
                    this.codigo = value;
                    // Caption is announced before Codigo. Listeners that read Caption on the first
                    // notice already see the new code, because the field is assigned before either
                    // notice.
                    this.OnPropertyChanged("Caption");
                    this.OnPropertyChanged("Codigo");

                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string codigo;

        /// <summary>
        /// CodigoDeFrota does not take part in Caption, so only its own name is announced.
        /// </summary>
        [DataMember(Name="F", EmitDefaultValue = false)]
        public string CodigoDeFrota {
            get { return this.codigoDeFrota; }
            set {
                if (string.Equals(this.codigoDeFrota, value, StringComparison.Ordinal) == false) {
                    this.codigoDeFrota = value;
                    this.OnPropertyChanged("CodigoDeFrota");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string codigoDeFrota;

        [DataMember(Name="G", EmitDefaultValue = false)]
        public string Descricao {
            get { return this.descricao; }
            set {
                // Descricao is the first part of Caption, so it raises the same pair of notices as
                // Codigo, with Caption first.
                if (string.Equals(this.descricao, value, StringComparison.Ordinal) == false) {
                    this.descricao = value;
                    this.OnPropertyChanged("Caption");
                    this.OnPropertyChanged("Descricao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string descricao;

        [DataMember(Name="H", EmitDefaultValue = false)]
        public string Marca {
            get { return this.marca; }
            set {
                // Under ordinal comparison, going from null to an empty Marca is a change, so both
                // notices fire and Caption gains a lone space before the next part.
                if (string.Equals(this.marca, value, StringComparison.Ordinal) == false) {
                    this.marca = value;
                    this.OnPropertyChanged("Caption");
                    this.OnPropertyChanged("Marca");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string marca;

        [DataMember(Name="I", EmitDefaultValue = false)]
        public string Modelo {
            get { return this.modelo; }
            set {
                // Modelo follows the same rule as Marca: null leaves it out of Caption, any other
                // value, even empty, adds a space and the text.
                if (string.Equals(this.modelo, value, StringComparison.Ordinal) == false) {
                    this.modelo = value;
                    this.OnPropertyChanged("Caption");
                    this.OnPropertyChanged("Modelo");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string modelo;

        [DataMember(Name="J", EmitDefaultValue = false)]
        public string NumeroDeSerie {
            get { return this.numeroDeSerie; }
            set {
                // NumeroDeSerie and Chassi below are stored as text without any format check and
                // do not feed Caption.
                if (string.Equals(this.numeroDeSerie, value, StringComparison.Ordinal) == false) {
                    this.numeroDeSerie = value;
                    this.OnPropertyChanged("NumeroDeSerie");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string numeroDeSerie;

        [DataMember(Name="K", EmitDefaultValue = false)]
        public string Chassi {
            get { return this.chassi; }
            set {
                if (string.Equals(this.chassi, value, StringComparison.Ordinal) == false) {
                    this.chassi = value;
                    this.OnPropertyChanged("Chassi");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string chassi;

        [DataMember(Name="L", EmitDefaultValue = false)]
        public int AnoDeFabricacao {
            get { return this.anoDeFabricacao; }
            set {
                // The year is a plain int with no range check, so 0 or a negative year is stored
                // as given; a year of 0 is also left out of the payload.
                if (this.anoDeFabricacao != value) {
                    this.anoDeFabricacao = value;
                    this.OnPropertyChanged("AnoDeFabricacao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int anoDeFabricacao;

        [DataMember(Name="M", EmitDefaultValue = false)]
        public DateTime DataDeAquisicao {
            get { return this.dataDeAquisicao; }
            set {
                // DateTime.Equals compares ticks only and ignores Kind. Assigning the same instant
                // with a different Kind therefore leaves the stored value and its Kind unchanged
                // and raises no notice.
                if (DateTime.Equals(this.dataDeAquisicao, value) == false) {
                    // SpecifyKind only relabels the value as UTC; it does not convert it. A local
                    // 10:00 value is stored as 10:00 UTC.
                    this.dataDeAquisicao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    // The notice comes after the UTC relabelling, so a listener reading
                    // DataDeAquisicao sees Kind Utc.
                    this.OnPropertyChanged("DataDeAquisicao");
                }
            }
        }

        /// <summary>
        /// Unlike the other fields, this one is visible in the debugger.
        /// </summary>
        DateTime dataDeAquisicao;

        [DataMember(Name="N", EmitDefaultValue = false)]
        public int IdContaContabil {
            // CaptionDaContaContabil is held separately and is not recomputed from this id.
            get { return this.idContaContabil; }
            set {
                if (this.idContaContabil != value) {
                    this.idContaContabil = value;
                    this.OnPropertyChanged("IdContaContabil");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idContaContabil;

        [DataMember(Name="O", EmitDefaultValue = false)]
        public int IdUnidadeDeMedida {
            // AbreviaturaDaUnidadeDeMedida is held separately and is not recomputed from this id.
            get { return this.idUnidadeDeMedida; }
            set {
                if (this.idUnidadeDeMedida != value) {
                    this.idUnidadeDeMedida = value;
                    this.OnPropertyChanged("IdUnidadeDeMedida");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idUnidadeDeMedida;

        [DataMember(Name="P", EmitDefaultValue = false)]
        public decimal Quantidade {
            get { return this.quantidade; }
            set {
                // decimal.Equals compares numeric value, not scale. Changing 1.0 to 1.00 is
                // ignored, and the stored value keeps its earlier scale.
                if (decimal.Equals(this.quantidade, value) == false) {
                    this.quantidade = value;
                    this.OnPropertyChanged("Quantidade");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal quantidade;

        [DataMember(Name="Q", EmitDefaultValue = false)]
        public string Localizacao {
            get { return this.localizacao; }
            set {
                if (string.Equals(this.localizacao, value, StringComparison.Ordinal) == false) {
                    this.localizacao = value;
                    this.OnPropertyChanged("Localizacao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string localizacao;

        /// <summary>
        /// The default of int? is null, not 0, so with EmitDefaultValue false a null id is left out
        /// of the payload while an id of 0 is written and read back as 0.
        /// </summary>
        [DataMember(Name="R", EmitDefaultValue = false)]
        public int? IdUnidadeDeNegocio {
            get { return this.idUnidadeDeNegocio; }
            set {
                // Nullable.Equals treats two nulls as equal, and null as unequal to any value,
                // including 0. Changing from null to 0 therefore raises a notice.
                if (Nullable.Equals(this.idUnidadeDeNegocio, value) == false) {
                    this.idUnidadeDeNegocio = value;
                    this.OnPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? idUnidadeDeNegocio;

        [DataMember(Name="S", EmitDefaultValue = false)]
        public int? IdFazenda {
            get { return this.idFazenda; }
            set {
                if (Nullable.Equals(this.idFazenda, value) == false) {
                    this.idFazenda = value;
                    this.OnPropertyChanged("IdFazenda");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? idFazenda;

        [DataMember(Name="T", EmitDefaultValue = false)]
        public decimal ValorDeAquisicao {
            get { return this.valorDeAquisicao; }
            set {
                // No relation to ValorAtual or ValorDeMercado is enforced; each of these amounts
                // is stored and announced on its own.
                if (decimal.Equals(this.valorDeAquisicao, value) == false) {
                    this.valorDeAquisicao = value;
                    this.OnPropertyChanged("ValorDeAquisicao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal valorDeAquisicao;

        [DataMember(Name="U", EmitDefaultValue = false)]
        public decimal ValorAtual {
            get { return this.valorAtual; }
            set {
                // A value of 0 is left out of the payload and read back as 0, so a zeroed current
                // value survives the round trip.
                if (decimal.Equals(this.valorAtual, value) == false) {
                    this.valorAtual = value;
                    this.OnPropertyChanged("ValorAtual");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal valorAtual;

        [DataMember(Name="V", EmitDefaultValue = false)]
        public bool Ativo {
            get { return this.ativo; }
            set {
                // The field is assigned before either notice, so a listener handling the Situacao
                // notice already reads the new text, for example false gives "Inativo".
                if (this.ativo != value) {
                    this.ativo = value;
                    // Situacao is derived from Ativo, so both names are announced when Ativo
                    // changes.
                    this.OnPropertyChanged("Situacao");
                    this.OnPropertyChanged("Ativo");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ativo;

        [DataMember(Name="W", EmitDefaultValue = false)]
        public string Observacoes {
            get { return this.observacoes; }
            set {
                if (string.Equals(this.observacoes, value, StringComparison.Ordinal) == false) {
                    this.observacoes = value;
                    this.OnPropertyChanged("Observacoes");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string observacoes;

        [DataMember(Name="X", EmitDefaultValue = false)]
        public bool ConsomeCombustivel {
            get { return this.consomeCombustivel; }
            set {
                // A plain flag with no dependent property, so only its own name is announced.
                if (this.consomeCombustivel != value) {
                    this.consomeCombustivel = value;
                    this.OnPropertyChanged("ConsomeCombustivel");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool consomeCombustivel;

        [DataMember(Name="Y", EmitDefaultValue = false)]
        public string UnidadeDeTrabalho {
            get { return this.unidadeDeTrabalho; }
            set {
                if (string.Equals(this.unidadeDeTrabalho, value, StringComparison.Ordinal) == false) {
                    this.unidadeDeTrabalho = value;
                    this.OnPropertyChanged("UnidadeDeTrabalho");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string unidadeDeTrabalho;

        [DataMember(Name="Z", EmitDefaultValue = false)]
        public string TipoDeUso {
            get { return this.tipoDeUso; }
            set {
                if (string.Equals(this.tipoDeUso, value, StringComparison.Ordinal) == false) {
                    this.tipoDeUso = value;
                    this.OnPropertyChanged("TipoDeUso");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string tipoDeUso;

        [DataMember(Name="a", EmitDefaultValue = false)]
        public int? Potencia {
            get { return this.potencia; }
            set {
                // Like the other nullable ints, null is omitted from the payload, while 0 is
                // written and stays distinct from null.
                if (Nullable.Equals(this.potencia, value) == false) {
                    this.potencia = value;
                    this.OnPropertyChanged("Potencia");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? potencia;

        [DataMember(Name="b", EmitDefaultValue = false)]
        public string Capacidade {
            get { return this.capacidade; }
            set {
                if (string.Equals(this.capacidade, value, StringComparison.Ordinal) == false) {
                    this.capacidade = value;
                    this.OnPropertyChanged("Capacidade");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string capacidade;

        [DataMember(Name="c", EmitDefaultValue = false)]
        public string Cor {
            get { return this.cor; }
            set {
                if (string.Equals(this.cor, value, StringComparison.Ordinal) == false) {
                    this.cor = value;
                    this.OnPropertyChanged("Cor");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string cor;

        [DataMember(Name="d", EmitDefaultValue = false)]
        public string Placa {
            get { return this.placa; }
            set {
                if (string.Equals(this.placa, value, StringComparison.Ordinal) == false) {
                    this.placa = value;
                    this.OnPropertyChanged("Placa");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string placa;

        [DataMember(Name="e", EmitDefaultValue = false)]
        public string Renavam {
            get { return this.renavam; }
            set {
                if (string.Equals(this.renavam, value, StringComparison.Ordinal) == false) {
                    this.renavam = value;
                    this.OnPropertyChanged("Renavam");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string renavam;

        [DataMember(Name="f", EmitDefaultValue = false)]
        public string Adquirido {
            get { return this.adquirido; }
            set {
                if (string.Equals(this.adquirido, value, StringComparison.Ordinal) == false) {
                    this.adquirido = value;
                    this.OnPropertyChanged("Adquirido");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string adquirido;

        [DataMember(Name="g", EmitDefaultValue = false)]
        public string CpfCnpj {
            get { return this.cpfCnpj; }
            set {
                if (string.Equals(this.cpfCnpj, value, StringComparison.Ordinal) == false) {
                    this.cpfCnpj = value;
                    this.OnPropertyChanged("CpfCnpj");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string cpfCnpj;

        [DataMember(Name="h", EmitDefaultValue = false)]
        public decimal? ValorDeMercado {
            get { return this.valorDeMercado; }
            set {
                // Nullable.Equals uses decimal equality when both sides have values, so 5.0
                // replacing 5.00 is ignored and the earlier scale is kept, as with Quantidade.
                if (Nullable.Equals(this.valorDeMercado, value) == false) {
                    this.valorDeMercado = value;
                    this.OnPropertyChanged("ValorDeMercado");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal? valorDeMercado;

        [DataMember(Name="i", EmitDefaultValue = false)]
        public string FrequenciaDeDepreciacao {
            get { return this.frequenciaDeDepreciacao; }
            set {
                if (string.Equals(this.frequenciaDeDepreciacao, value, StringComparison.Ordinal) == false) {
                    this.frequenciaDeDepreciacao = value;
                    this.OnPropertyChanged("FrequenciaDeDepreciacao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string frequenciaDeDepreciacao;

        [DataMember(Name="j", EmitDefaultValue = false)]
        public int? VidaUtil {
            get { return this.vidaUtil; }
            set {
                // VidaUtil is stored as given with no unit or range check, and null stays distinct
                // from 0.
                if (Nullable.Equals(this.vidaUtil, value) == false) {
                    this.vidaUtil = value;
                    this.OnPropertyChanged("VidaUtil");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? vidaUtil;

        [DataMember(Name="k", EmitDefaultValue = false)]
        public decimal? TaxaDeValorResidual {
            get { return this.taxaDeValorResidual; }
            set {
                // The rate is stored as given with no range check; null means no value, which
                // differs from a rate of 0.
                if (Nullable.Equals(this.taxaDeValorResidual, value) == false) {
                    this.taxaDeValorResidual = value;
                    this.OnPropertyChanged("TaxaDeValorResidual");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal? taxaDeValorResidual;

        [DataMember(Name="l", EmitDefaultValue = false)]
        public int? IdContaContabilDepreciacao {
            get { return this.idContaContabilDepreciacao; }
            set {
                // The depreciation account and cost centre below are independent nullable ids;
                // setting one never changes the other.
                if (Nullable.Equals(this.idContaContabilDepreciacao, value) == false) {
                    this.idContaContabilDepreciacao = value;
                    this.OnPropertyChanged("IdContaContabilDepreciacao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? idContaContabilDepreciacao;

        [DataMember(Name="m", EmitDefaultValue = false)]
        public int? IdCentroDeCustoDepreciacao {
            get { return this.idCentroDeCustoDepreciacao; }
            set {
                if (Nullable.Equals(this.idCentroDeCustoDepreciacao, value) == false) {
                    this.idCentroDeCustoDepreciacao = value;
                    this.OnPropertyChanged("IdCentroDeCustoDepreciacao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? idCentroDeCustoDepreciacao;

        [DataMember(Name="n", EmitDefaultValue = false)]
        public string NomeDaEmpresa {
            get { return this.nomeDaEmpresa; }
            set {
                // This and the other display names below are plain text carried alongside their
                // ids; none of them is looked up or refreshed when an id changes.
                if (string.Equals(this.nomeDaEmpresa, value, StringComparison.Ordinal) == false) {
                    this.nomeDaEmpresa = value;
                    this.OnPropertyChanged("NomeDaEmpresa");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDaEmpresa;

        [DataMember(Name="o", EmitDefaultValue = false)]
        public string NomeDaCategoria {
            get { return this.nomeDaCategoria; }
            set {
                if (string.Equals(this.nomeDaCategoria, value, StringComparison.Ordinal) == false) {
                    this.nomeDaCategoria = value;
                    this.OnPropertyChanged("NomeDaCategoria");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDaCategoria;

        [DataMember(Name="p", EmitDefaultValue = false)]
        public string CaptionDaContaContabil {
            get { return this.captionDaContaContabil; }
            set {
                if (string.Equals(this.captionDaContaContabil, value, StringComparison.Ordinal) == false) {
                    this.captionDaContaContabil = value;
                    this.OnPropertyChanged("CaptionDaContaContabil");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string captionDaContaContabil;

        [DataMember(Name="q", EmitDefaultValue = false)]
        public string AbreviaturaDaUnidadeDeMedida {
            get { return this.abreviaturaDaUnidadeDeMedida; }
            set {
                if (string.Equals(this.abreviaturaDaUnidadeDeMedida, value, StringComparison.Ordinal) == false) {
                    this.abreviaturaDaUnidadeDeMedida = value;
                    this.OnPropertyChanged("AbreviaturaDaUnidadeDeMedida");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string abreviaturaDaUnidadeDeMedida;

        [DataMember(Name="r", EmitDefaultValue = false)]
        public string NomeDaUnidadeDeNegocio {
            get { return this.nomeDaUnidadeDeNegocio; }
            set {
                if (string.Equals(this.nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal) == false) {
                    this.nomeDaUnidadeDeNegocio = value;
                    this.OnPropertyChanged("NomeDaUnidadeDeNegocio");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDaUnidadeDeNegocio;

        [DataMember(Name="s", EmitDefaultValue = false)]
        public string NomeDaFazenda {
            get { return this.nomeDaFazenda; }
            set {
                if (string.Equals(this.nomeDaFazenda, value, StringComparison.Ordinal) == false) {
                    this.nomeDaFazenda = value;
                    this.OnPropertyChanged("NomeDaFazenda");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDaFazenda;

        [DataMember(Name="t", EmitDefaultValue = false)]
        public int? IdItemPrincipal {
            get { return this.idItemPrincipal; }
            set {
                // The id is stored as given; this class does not relate it to Componentes or check
                // it against Id.
                if (Nullable.Equals(this.idItemPrincipal, value) == false) {
                    this.idItemPrincipal = value;
                    this.OnPropertyChanged("IdItemPrincipal");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? idItemPrincipal;

        [DataMember(Name="u", EmitDefaultValue = false)]
        public DateTime? DataDaReforma {
            get { return this.dataDaReforma; }
            set {
                if (Nullable.Equals(this.dataDaReforma, value) == false) {
                    // A null value is stored as null. Any other value is relabelled as UTC without
                    // conversion, in the same way as DataDeAquisicao.
                    this.dataDaReforma = value == null ? default(DateTime?) : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
                    this.OnPropertyChanged("DataDaReforma");
                }
            }
        }

        /// <summary>
        /// Unlike most fields, this one is visible in the debugger.
        /// </summary>
        DateTime? dataDaReforma;

        [DataMember(Name="v", EmitDefaultValue = false)]
        public string RelacaoDePosse {
            get { return this.relacaoDePosse; }
            set {
                if (string.Equals(this.relacaoDePosse, value, StringComparison.Ordinal) == false) {
                    this.relacaoDePosse = value;
                    this.OnPropertyChanged("RelacaoDePosse");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string relacaoDePosse;

        [DataMember(Name="w", EmitDefaultValue = false)]
        public int? NumeroParcelasCiap {
            get { return this.numeroParcelasCiap; }
            set {
                // Null is omitted from the payload, while 0 is written and read back as 0, so the
                // two stay distinct.
                if (Nullable.Equals(this.numeroParcelasCiap, value) == false) {
                    this.numeroParcelasCiap = value;
                    this.OnPropertyChanged("NumeroParcelasCiap");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? numeroParcelasCiap;

        [DataMember(Name="x", EmitDefaultValue = false)]
        public int? IdInscricaoEstadual {
            get { return this.idInscricaoEstadual; }
            set {
                // NumeroInscricaoEstadual is a separate text member and is not kept in step with
                // this id.
                if (Nullable.Equals(this.idInscricaoEstadual, value) == false) {
                    this.idInscricaoEstadual = value;
                    this.OnPropertyChanged("IdInscricaoEstadual");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? idInscricaoEstadual;

        [DataMember(Name="y", EmitDefaultValue = false)]
        public string NumeroInscricaoEstadual {
            get { return this.numeroInscricaoEstadual; }
            set {
                if (string.Equals(this.numeroInscricaoEstadual, value, StringComparison.Ordinal) == false) {
                    this.numeroInscricaoEstadual = value;
                    this.OnPropertyChanged("NumeroInscricaoEstadual");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string numeroInscricaoEstadual;

        [DataMember(Name="z", EmitDefaultValue = false)]
        public string Funcao {
            get { return this.funcao; }
            set {
                if (string.Equals(this.funcao, value, StringComparison.Ordinal) == false) {
                    this.funcao = value;
                    this.OnPropertyChanged("Funcao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string funcao;

        [DataMember(Name="a1", EmitDefaultValue = false)]
        public string DescricaoDetalhada {
            get { return this.descricaoDetalhada; }
            set {
                if (string.Equals(this.descricaoDetalhada, value, StringComparison.Ordinal) == false) {
                    this.descricaoDetalhada = value;
                    this.OnPropertyChanged("DescricaoDetalhada");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string descricaoDetalhada;

        [DataMember(Name="a2", EmitDefaultValue = false)]
        public int? IdItemDeNotaFiscalDeFornecedor {
            get { return this.idItemDeNotaFiscalDeFornecedor; }
            set {
                if (Nullable.Equals(this.idItemDeNotaFiscalDeFornecedor, value) == false) {
                    this.idItemDeNotaFiscalDeFornecedor = value;
                    this.OnPropertyChanged("IdItemDeNotaFiscalDeFornecedor");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? idItemDeNotaFiscalDeFornecedor;

        [DataMember(Name="a3", EmitDefaultValue = false)]
        public int? NumeroDeArquivos {
            get { return this.numeroDeArquivos; }
            set {
                if (Nullable.Equals(this.numeroDeArquivos, value) == false) {
                    this.numeroDeArquivos = value;
                    this.OnPropertyChanged("NumeroDeArquivos");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? numeroDeArquivos;

        [DataMember(Name="a4", EmitDefaultValue = false)]
        public int? CodigoNuntec {
            get { return this.codigoNuntec; }
            set {
                if (Nullable.Equals(this.codigoNuntec, value) == false) {
                    this.codigoNuntec = value;
                    this.OnPropertyChanged("CodigoNuntec");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? codigoNuntec;

        [DataMember(Name="a5", EmitDefaultValue = false)]
        public string TipoDeContratacao {
            get { return this.tipoDeContratacao; }
            set {
                if (string.Equals(this.tipoDeContratacao, value, StringComparison.Ordinal) == false) {
                    this.tipoDeContratacao = value;
                    this.OnPropertyChanged("TipoDeContratacao");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string tipoDeContratacao;

        [DataMember(Name="a6", EmitDefaultValue = false)]
        public int? IdProprietario {
            get { return this.idProprietario; }
            set {
                if (Nullable.Equals(this.idProprietario, value) == false) {
                    this.idProprietario = value;
                    this.OnPropertyChanged("IdProprietario");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? idProprietario;

        [DataMember(Name="a7", EmitDefaultValue = false)]
        public DateTime? DataDeEntrada {
            get { return this.dataDeEntrada; }
            set {
                // Nullable.Equals on dates compares ticks and ignores Kind, so the same instant
                // arriving with another Kind is skipped and the stored Kind stays.
                if (Nullable.Equals(this.dataDeEntrada, value) == false) {
                    // The value is stored with the Kind it arrives with.
                    this.dataDeEntrada = value;
                    this.OnPropertyChanged("DataDeEntrada");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime? dataDeEntrada;

        [DataMember(Name="a8", EmitDefaultValue = false)]
        public int? NumeroNotaFiscalDeEntrada {
            get { return this.numeroNotaFiscalDeEntrada; }
            set {
                if (Nullable.Equals(this.numeroNotaFiscalDeEntrada, value) == false) {
                    this.numeroNotaFiscalDeEntrada = value;
                    this.OnPropertyChanged("NumeroNotaFiscalDeEntrada");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? numeroNotaFiscalDeEntrada;

        [DataMember(Name="a9", EmitDefaultValue = false)]
        public string SerieNotaFiscalDeEntrada {
            get { return this.serieNotaFiscalDeEntrada; }
            set {
                if (string.Equals(this.serieNotaFiscalDeEntrada, value, StringComparison.Ordinal) == false) {
                    this.serieNotaFiscalDeEntrada = value;
                    this.OnPropertyChanged("SerieNotaFiscalDeEntrada");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string serieNotaFiscalDeEntrada;

        [DataMember(Name="b1", EmitDefaultValue = false)]
        public DateTime? DataDeSaida {
            get { return this.dataDeSaida; }
            set {
                // No order against DataDeEntrada is checked, so an exit date earlier than the
                // entry date is stored as given.
                if (Nullable.Equals(this.dataDeSaida, value) == false) {
                    // The value is stored with the Kind it arrives with.
                    this.dataDeSaida = value;
                    this.OnPropertyChanged("DataDeSaida");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime? dataDeSaida;

        [DataMember(Name="b2", EmitDefaultValue = false)]
        public int? NumeroNotaFiscalDeSaida {
            get { return this.numeroNotaFiscalDeSaida; }
            set {
                if (Nullable.Equals(this.numeroNotaFiscalDeSaida, value) == false) {
                    this.numeroNotaFiscalDeSaida = value;
                    this.OnPropertyChanged("NumeroNotaFiscalDeSaida");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? numeroNotaFiscalDeSaida;

        [DataMember(Name="b3", EmitDefaultValue = false)]
        public string SerieNotaFiscalDeSaida {
            get { return this.serieNotaFiscalDeSaida; }
            set {
                if (string.Equals(this.serieNotaFiscalDeSaida, value, StringComparison.Ordinal) == false) {
                    this.serieNotaFiscalDeSaida = value;
                    this.OnPropertyChanged("SerieNotaFiscalDeSaida");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string serieNotaFiscalDeSaida;

        [DataMember(Name="b4", EmitDefaultValue = false)]
        public List<ItemDeImobilizadoDTO> Componentes {
            get { return this.componentes; }
            set {
                // Equality here is by reference. Adding or removing items in the current list
                // changes nothing here and raises no notice; only assigning another list instance
                // does.
                if (object.Equals(this.componentes, value) == false) {
                    this.componentes = value;
                    // IsComponente depends on whether the list is null, so it is announced with
                    // every list change.
                    this.OnPropertyChanged("IsComponente");
                    this.OnPropertyChanged("Componentes");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<ItemDeImobilizadoDTO> componentes;

        /// <summary>
        /// Joins the parts with single spaces. Marca and Modelo are left out when they are null,
        /// but an empty string still adds a space. With Descricao "Trator", Marca "MF", Modelo null
        /// and Codigo "12", the result is "Trator MF (12)". A null Descricao or Codigo is
        /// concatenated as empty text, so the result is never null. Every setter whose value
        /// appears here raises a Caption notice.
        /// </summary>
        public string Caption { get => this.Descricao + (this.Marca == null ? "" : " " + this.Marca) + (this.Modelo == null ? "" : " " + this.Modelo) + " (" + this.Codigo + ")"; }

        /// <summary>
        /// Depends only on Ativo, whose setter raises the Situacao notice. The text is either
        /// "Inativo" or "Ativo".
        /// </summary>
        public string Situacao { get => this.Ativo == false ? "Inativo" : "Ativo"; }

        /// <summary>
        /// True exactly when Componentes is null. An empty list therefore counts as not being a
        /// component. This follows the list reference, so the Componentes setter raises the
        /// IsComponente notice too.
        /// </summary>
        public bool IsComponente { get => this.Componentes == null; }

        /// <summary>
        /// Copies every value of one record onto another through the public setters, except
        /// DataDaReforma, which is copied through its field. Because the setters are used, the
        /// destination raises a change notice for each value that actually differs, including the
        /// extra Caption and Situacao notices. Id and TimeStamp are copied as well, so the
        /// destination describes the same stored record rather than a new one. Both arguments must
        /// be non-null, because members are read and set on them without checks.
        /// </summary>
        public static void Copia(ItemDeImobilizadoDTO origem, ItemDeImobilizadoDTO destino) {
            // Values go through the destination's setters in alphabetical order, so a listener can
            // observe a half-copied record; if Codigo, Descricao, Marca and Modelo all differ,
            // Caption is announced four times and its middle values mix old and new parts.
            destino.Adquirido = origem.Adquirido;
            destino.AnoDeFabricacao = origem.AnoDeFabricacao;
            // Going through the setter means a differing Ativo also raises the Situacao notice on
            // the destination.
            destino.Ativo = origem.Ativo;
            destino.Capacidade = origem.Capacidade;
            destino.Chassi = origem.Chassi;
            destino.Codigo = origem.Codigo;
            destino.CodigoDeFrota = origem.CodigoDeFrota;
            destino.CodigoNuntec = origem.CodigoNuntec;
            destino.ConsomeCombustivel = origem.ConsomeCombustivel;
            destino.Cor = origem.Cor;
            destino.CpfCnpj = origem.CpfCnpj;
            // The setter relabels the copied date as UTC; if the destination already holds the
            // same ticks with another Kind, it keeps that Kind and no notice fires.
            destino.DataDeAquisicao = origem.DataDeAquisicao;
            // Both of these dates are copied with the Kind they have in the source, since their
            // setters do no relabelling.
            destino.DataDeEntrada = origem.DataDeEntrada;
            destino.DataDeSaida = origem.DataDeSaida;
            destino.Descricao = origem.Descricao;
            destino.DescricaoDetalhada = origem.DescricaoDetalhada;
            destino.FrequenciaDeDepreciacao = origem.FrequenciaDeDepreciacao;
            destino.Funcao = origem.Funcao;
            destino.Id = origem.Id;
            destino.IdCategoria = origem.IdCategoria;
            destino.IdCentroDeCustoDepreciacao = origem.IdCentroDeCustoDepreciacao;
            destino.IdContaContabil = origem.IdContaContabil;
            destino.IdContaContabilDepreciacao = origem.IdContaContabilDepreciacao;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.IdFazenda = origem.IdFazenda;
            destino.IdInscricaoEstadual = origem.IdInscricaoEstadual;
            destino.IdItemDeNotaFiscalDeFornecedor = origem.IdItemDeNotaFiscalDeFornecedor;
            destino.IdItemPrincipal = origem.IdItemPrincipal;
            destino.IdProprietario = origem.IdProprietario;
            destino.IdUnidadeDeMedida = origem.IdUnidadeDeMedida;
            destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
            destino.Localizacao = origem.Localizacao;
            destino.Marca = origem.Marca;
            destino.Modelo = origem.Modelo;
            destino.NumeroDeArquivos = origem.NumeroDeArquivos;
            destino.NumeroDeSerie = origem.NumeroDeSerie;
            destino.NumeroInscricaoEstadual = origem.NumeroInscricaoEstadual;
            destino.NumeroNotaFiscalDeEntrada = origem.NumeroNotaFiscalDeEntrada;
            destino.NumeroNotaFiscalDeSaida = origem.NumeroNotaFiscalDeSaida;
            destino.NumeroParcelasCiap = origem.NumeroParcelasCiap;
            destino.Observacoes = origem.Observacoes;
            destino.Placa = origem.Placa;
            destino.Potencia = origem.Potencia;
            destino.Quantidade = origem.Quantidade;
            destino.RelacaoDePosse = origem.RelacaoDePosse;
            destino.Renavam = origem.Renavam;
            destino.SerieNotaFiscalDeEntrada = origem.SerieNotaFiscalDeEntrada;
            destino.SerieNotaFiscalDeSaida = origem.SerieNotaFiscalDeSaida;
            destino.TaxaDeValorResidual = origem.TaxaDeValorResidual;
            destino.TipoDeUso = origem.TipoDeUso;
            destino.TipoDeContratacao = origem.TipoDeContratacao;
            destino.UnidadeDeTrabalho = origem.UnidadeDeTrabalho;
            destino.ValorAtual = origem.ValorAtual;
            destino.ValorDeAquisicao = origem.ValorDeAquisicao;
            destino.ValorDeMercado = origem.ValorDeMercado;
            destino.VidaUtil = origem.VidaUtil;

            // The display names are copied as text after the ids; nothing checks that they match
            // the ids now on the destination.
            destino.AbreviaturaDaUnidadeDeMedida = origem.AbreviaturaDaUnidadeDeMedida;
            destino.CaptionDaContaContabil = origem.CaptionDaContaContabil;
            destino.NomeDaCategoria = origem.NomeDaCategoria;
            destino.NomeDaEmpresa = origem.NomeDaEmpresa;
            destino.NomeDaFazenda = origem.NomeDaFazenda;
            destino.NomeDaUnidadeDeNegocio = origem.NomeDaUnidadeDeNegocio;
            // This assigns the field directly, so no DataDaReforma notice is raised on the
            // destination and the UTC relabelling in the setter is skipped. The value keeps the
            // Kind it has in the source.
            destino.dataDaReforma = origem.dataDaReforma;
            // This copies the array reference, not the bytes. Source and copy share one TimeStamp
            // array, and the setter fires only when the destination held a different array object.
            destino.TimeStamp = origem.TimeStamp;
            // When the source has no component list, the destination keeps whatever list it
            // already had. It is not set to null, so IsComponente on the destination can differ
            // from the source after the copy.
            if (origem.Componentes == null)
                return;
            // The destination always gets a new list of its own, so adding or removing components
            // on the copy never changes the source's list. Each component is cloned in turn, so
            // the copy is deep at every level. A list that contains the item itself, directly or
            // through a component, would recurse without end.
            destino.Componentes = new List<ItemDeImobilizadoDTO>();
            // The source list is read while the destination list is filled, and a null element in
            // the source list throws when Clona is called on it.
            foreach (var item in origem.Componentes)
                destino.Componentes.Add(item.Clona());
        }

        /// <summary>
        /// Returns a new instance filled by Copia. Components are cloned recursively. When the
        /// source has no component list, the clone's list stays null as well, because a new
        /// instance starts with none.
        /// </summary>
        public ItemDeImobilizadoDTO Clona() {
            // A new instance starts with every field at its default, so each value that differs
            // from its default raises a notice during the copy.
            ItemDeImobilizadoDTO result = new ItemDeImobilizadoDTO();
            // The notices are raised on an object no caller holds yet, so listeners attached after
            // Clona returns see none of them.
            ItemDeImobilizadoDTO.Copia(this, result);
            return result;
        }

    }

}
