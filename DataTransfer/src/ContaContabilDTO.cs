/*
 * Holds one record under the contract name DC033, to be moved between layers by the data-contract
 * serializer, with each stored property mapped to a one-letter member name. The computed
 * properties are read-only flags that compare GrupoDoDRE, GrupoDeOrcamentoAgricola, Natureza or
 * Classificacao with fixed literals. Copia copies every stored property from one instance to
 * another, and Clona builds on it to make a copy. The class also serves as an equality comparer
 * that treats two records as the same when their Id values match.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.Common;
using System.Runtime.Serialization.Json;
using Infra;
using Infra.TypeExtension;

namespace DataTransfer.DTO {
    /// <summary>
    /// Because every member sets EmitDefaultValue to false, a zero Int32, a false Boolean and a
    /// null reference are left out of the output. On deserialization those members keep their
    /// default values, so a false Ativa makes the round trip unchanged.
    /// </summary>
    [DataContract(Name = "DC033", Namespace = "")]
    public class ContaContabilDTO : IEqualityComparer<ContaContabilDTO>, INotifyPropertyChanged {

        #region Eventos

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Propriedades

        /// <summary>
        /// Id alone drives Equals and GetHashCode below, so changing it on an instance held in a
        /// hashed collection puts that instance in the wrong bucket.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public Int32 Id { get; set; }

        /// <summary>
        /// Copia assigns this array by reference, so a source and its copy share the same byte
        /// array.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public Byte[] TimeStamp { get; set; }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public Int32 CodigoReduzido { get; set; }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public Int32? IdContaMae { get; set; }

        [DataMember(Name = "E", EmitDefaultValue = false)]
        public String NomeDaContaMae { get; set; }

        [DataMember(Name = "F", EmitDefaultValue = false)]
        public String ClassificacaoDaContaMae { get; set; }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public String Natureza { get; set; }

        [DataMember(Name = "H", EmitDefaultValue = false)]
        public String GrupoDeOrcamentoAgricola { get; set; }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public String TipoDeCustoVariavel { get; set; }

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public String Nome { get; set; }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public Int32 SequenciaClassificacao { get; set; }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public Int32 Grau { get; set; }

        [DataMember(Name = "M", EmitDefaultValue = false)]
        public Boolean Ativa { get; set; }

        [DataMember(Name = "N", EmitDefaultValue = false)]
        public String GrupoDoDRE { get; set; }

        [DataMember(Name = "O", EmitDefaultValue = false)]
        public Int32 DigitosDoGrau { get; set; }

        [DataMember(Name = "P", EmitDefaultValue = false)]
        public String Classificacao { get; set; }

        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public String ClassificacaoDestino { get; set; }

        [DataMember(Name = "R", EmitDefaultValue = false)]
        public Boolean IsChecked { get; set; }

        [DataMember(Name = "S", EmitDefaultValue = false)]
        public Int32? IdContaIRPF { get; set; }

        [DataMember(Name = "T", EmitDefaultValue = false)]
        public String NomeDaContaIRPF { get; set; }

        [DataMember(Name = "U", EmitDefaultValue = false)]
        public Int32? IdContaDaDfc { get; set; }

        [DataMember(Name = "V", EmitDefaultValue = false)]
        public String NomeDaContaDaDfc { get; set; }

        [DataMember(Name = "W", EmitDefaultValue = false)]
        public Boolean IsEbitda { get; set; }

        [DataMember(Name = "X", EmitDefaultValue = false)]
        public String Finalidade { get; set; }

        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public String NivelDeAcesso { get; set; }

        #endregion

        #region Propriedades calculadas

        /// <summary>
        /// The comparisons are exact and case-sensitive, and a null group matches none of them. For
        /// example, GrupoDoDRE "DESPESAS" gives true whatever GrupoDeOrcamentoAgricola holds.
        /// </summary>
        public Boolean ExigeCentroDeCustos {
            get {
                return GrupoDeOrcamentoAgricola == "CUSTOS VARIAVEIS" || GrupoDeOrcamentoAgricola == "CUSTOS FIXOS" || GrupoDoDRE == "DESPESAS";
            }
        }

        /// <summary>
        /// True for any one of eight exact GrupoDoDRE values. These are the same literals that the
        /// single-value Is properties below test one by one.
        /// </summary>
        public Boolean ExigeUnidadeDeNegocios {
            get {
                return GrupoDoDRE == "CUSTOS" || GrupoDoDRE == "DESPESAS" || GrupoDoDRE == "RECEITA BRUTA" || GrupoDoDRE == "RECEITA LÍQUIDA" ||
                        GrupoDoDRE == "DEDUÇÕES DA RECEITA BRUTA" || GrupoDoDRE == "RECEITAS NÃO OPERACIONAIS" ||
                        GrupoDoDRE == "DESPESAS NÃO OPERACIONAIS" || GrupoDoDRE == "CUSTOS DOS PRODUTOS VENDIDOS";
            }
        }

        /// <summary>
        /// The String.IsNullOrEmpty guard means Left is only called on a non-empty Classificacao. A
        /// null or empty value gives false.
        /// </summary>
        public Boolean IsAtivo {
            get {
                return !String.IsNullOrEmpty(Classificacao) && Classificacao.Left(1) == "1";
            }
        }

        /// <summary>
        /// Same pattern as IsAtivo, testing the leading "2" instead. A Classificacao can therefore
        /// satisfy at most one of the two.
        /// </summary>
        public Boolean IsPassivo {
            get {
                return !String.IsNullOrEmpty(Classificacao) && Classificacao.Left(1) == "2";
            }
        }

        /// <summary>
        /// Each of these flags is a single exact comparison, so a GrupoDoDRE that differs only in
        /// case or accents matches none of them.
        /// </summary>
        public Boolean IsReceitaBruta {
            get {
                return GrupoDoDRE == "RECEITA BRUTA";
            }
        }

        public Boolean IsDeducoesDaReceitaBruta {
            get {
                return GrupoDoDRE == "DEDUÇÕES DA RECEITA BRUTA";
            }
        }

        public Boolean IsCustos {
            get {
                return GrupoDoDRE == "CUSTOS";
            }
        }

        public Boolean IsDespesas {
            get {
                return GrupoDoDRE == "DESPESAS";
            }
        }

        public Boolean IsCpv {
            get {
                return GrupoDoDRE == "CUSTOS DOS PRODUTOS VENDIDOS";
            }
        }

        public Boolean IsReceitasNaoOperacionais {
            get {
                return GrupoDoDRE == "RECEITAS NÃO OPERACIONAIS";
            }
        }

        public Boolean IsDespesasNaoOperacionais {
            get {
                return GrupoDoDRE == "DESPESAS NÃO OPERACIONAIS";
            }
        }

        /// <summary>
        /// If Natureza is null or holds any other text, both this flag and IsNaturezaCredora are
        /// false.
        /// </summary>
        public Boolean IsNaturezaDevedora {
            get {
                return Natureza == "DEVEDORA";
            }
        }

        public Boolean IsNaturezaCredora {
            get {
                return Natureza == "CREDORA";
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// This copies all 25 stored properties, and the computed flags follow from the copied
        /// values. It does not copy PropertyChanged subscribers. A null origem or destino throws
        /// NullReferenceException. Any new stored property has to be added here, or Copia and Clona
        /// will silently leave it at its default.
        /// </summary>
        public static void Copia(ContaContabilDTO origem, ContaContabilDTO destino) {
            destino.Ativa = origem.Ativa;
            destino.Classificacao = origem.Classificacao;
            destino.ClassificacaoDaContaMae = origem.ClassificacaoDaContaMae;
            destino.ClassificacaoDestino = origem.ClassificacaoDestino;
            destino.CodigoReduzido = origem.CodigoReduzido;
            destino.DigitosDoGrau = origem.DigitosDoGrau;
            destino.Finalidade = origem.Finalidade;
            destino.Grau = origem.Grau;
            destino.GrupoDeOrcamentoAgricola = origem.GrupoDeOrcamentoAgricola;
            destino.GrupoDoDRE = origem.GrupoDoDRE;
            destino.Id = origem.Id;
            destino.IdContaDaDfc = origem.IdContaDaDfc;
            destino.IdContaMae = origem.IdContaMae;
            destino.IdContaIRPF = origem.IdContaIRPF;
            destino.IsChecked = origem.IsChecked;
            destino.IsEbitda = origem.IsEbitda;
            destino.Natureza = origem.Natureza;
            destino.NivelDeAcesso = origem.NivelDeAcesso;
            destino.Nome = origem.Nome;
            destino.NomeDaContaDaDfc = origem.NomeDaContaDaDfc;
            destino.NomeDaContaMae = origem.NomeDaContaMae;
            destino.NomeDaContaIRPF = origem.NomeDaContaIRPF;
            destino.SequenciaClassificacao = origem.SequenciaClassificacao;
            destino.TimeStamp = origem.TimeStamp;
            destino.TipoDeCustoVariavel = origem.TipoDeCustoVariavel;
        }

        /// <summary>
        /// The copy is shallow: string references are shared and the TimeStamp array is the same
        /// object, so changing its bytes affects both instances.
        /// </summary>
        public ContaContabilDTO Clona() {
            var destino = new ContaContabilDTO();
            Copia(this, destino);
            return destino;
        }

        /// <summary>
        /// Because this is an instance method of IEqualityComparer, any instance, even an empty
        /// one, can be passed as the comparer to a set or a Distinct call. Records with equal Id
        /// compare equal even when every other field differs. A null argument throws.
        /// </summary>
        public Boolean Equals(ContaContabilDTO conta1, ContaContabilDTO conta2) {
            return conta1.Id == conta2.Id;
        }

        /// <summary>
        /// Returning Id keeps the hash consistent with Equals. For example, two records with Id 42
        /// both hash to 42.
        /// </summary>
        public Int32 GetHashCode(ContaContabilDTO conta) {
            return conta.Id;
        }

        #endregion
    }
}
