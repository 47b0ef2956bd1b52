/*
 * Holds one accounting coding entry: IdContaContabil, NomeDaContaContabil, CodigoReduzido and
 * Classificacao, plus optional IdCentroDeCusto, IdUnidadeDeNegocio and IdImovelRural, and the
 * names for the first two of these. Each setter stores the value and calls
 * NotificarModificacaoDaPropriedade with that property's PropertyNames entry, but only when the
 * new value differs from the stored one. Copia pushes all nine properties from one instance into
 * another through those setters. Clona builds a fresh instance and fills it through Copia.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// With EmitDefaultValue = false on every member, a value of 0 or null is not written at all. A
    /// zero IdContaContabil or CodigoReduzido therefore reads back the same as an absent one.
    /// </summary>
    [DataContract(Name = "DC254")]
    public class CodificacaoContabilDTO : DTOBase
    {
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int IdContaContabil { get { return idContaContabil; } set { if (idContaContabil == value) return; idContaContabil = value; NotificarModificacaoDaPropriedade(PropertyNames.IdContaContabil); } }
        /// <summary>
        /// The static Equals compares strings by content, so assigning an equal but distinct string
        /// instance stores nothing and raises no notification, while null and empty count as
        /// different.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public string NomeDaContaContabil { get { return nomeDaContaContabil; } set { if (Equals(nomeDaContaContabil, value)) return; nomeDaContaContabil = value; NotificarModificacaoDaPropriedade(PropertyNames.NomeDaContaContabil); } }
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int CodigoReduzido { get { return codigoReduzido; } set { if (codigoReduzido == value) return; codigoReduzido = value; NotificarModificacaoDaPropriedade(PropertyNames.CodigoReduzido); } }
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string Classificacao { get { return classificacao; } set { if (Equals(classificacao, value)) return; classificacao = value; NotificarModificacaoDaPropriedade(PropertyNames.Classificacao); } }
        /// <summary>
        /// Nullable.Equals treats two nulls as equal and null as different from 0, so changing
        /// IdCentroDeCusto from null to 0 stores the 0 and notifies.
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public int? IdCentroDeCusto { get { return idCentroDeCusto; } set { if (Nullable.Equals(idCentroDeCusto, value)) return; idCentroDeCusto = value; NotificarModificacaoDaPropriedade(PropertyNames.IdCentroDeCusto); } }
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string NomeDoCentroDeCusto { get { return nomeDoCentroDeCusto; } set { if (Equals(nomeDoCentroDeCusto, value)) return; nomeDoCentroDeCusto = value; NotificarModificacaoDaPropriedade(PropertyNames.NomeDoCentroDeCusto); } }
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public int? IdUnidadeDeNegocio { get { return idUnidadeDeNegocio; } set { if (Nullable.Equals(idUnidadeDeNegocio, value)) return; idUnidadeDeNegocio = value; NotificarModificacaoDaPropriedade(PropertyNames.IdUnidadeDeNegocio); } }
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string NomeDaUnidadeDeNegocio { get { return nomeDaUnidadeDeNegocio; } set { if (Equals(nomeDaUnidadeDeNegocio, value)) return; nomeDaUnidadeDeNegocio = value; NotificarModificacaoDaPropriedade(PropertyNames.NomeDaUnidadeDeNegocio); } }
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public int? IdImovelRural { get { return idImovelRural; } set { if (Nullable.Equals(idImovelRural, value)) return; idImovelRural = value; NotificarModificacaoDaPropriedade(PropertyNames.IdImovelRural); } }
        /// <summary>
        /// Assigns through the public setters rather than the fields, so destino notifies for each
        /// property whose value differs from origem and stays silent for the rest. Both arguments
        /// must be non-null; a null one throws NullReferenceException on the first assignment.
        /// </summary>
        public static void Copia(CodificacaoContabilDTO origem, CodificacaoContabilDTO destino)
        {
            destino.Classificacao = origem.Classificacao;
            destino.CodigoReduzido = origem.CodigoReduzido;
            destino.IdContaContabil = origem.IdContaContabil;
            destino.IdCentroDeCusto = origem.IdCentroDeCusto;
            destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
            destino.IdImovelRural = origem.IdImovelRural;

            destino.NomeDaContaContabil = origem.NomeDaContaContabil;
            destino.NomeDaUnidadeDeNegocio = origem.NomeDaUnidadeDeNegocio;
            destino.NomeDoCentroDeCusto = origem.NomeDoCentroDeCusto;
        }

        /// <summary>
        /// The new instance starts with all defaults, so during Copia only properties where this
        /// instance holds a non-default value trigger notifications on the clone.
        /// </summary>
        public CodificacaoContabilDTO Clona()
        {
            CodificacaoContabilDTO clone = new CodificacaoContabilDTO();
            Copia(this, clone);
            return clone;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int codigoReduzido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string classificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDoCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idImovelRural;
    }
}
