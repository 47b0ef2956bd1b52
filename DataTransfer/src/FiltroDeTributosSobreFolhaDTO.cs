using Infra;
using Infra.TypeExtension;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Enumera os filtros usados no relatório de tributos sobre a folha.
    /// </summary>
    [DataContract]
    [PropertyChanged.AddINotifyPropertyChangedInterface]
    public class FiltroDeTributosSobreFolhaDTO
    {
        #region Método(s) para clonar:

        /// <summary>
        /// Copia os dados do objeto de origem para o objeto de destino.
        /// </summary>
        /// <param name="origem">O objeto de origem.</param>
        /// <param name="destino">O objeto de destino.</param>
        public static void Copia(FiltroDeTributosSobreFolhaDTO origem, FiltroDeTributosSobreFolhaDTO destino)
        {
            // Periodo goes through Clone instead of sharing the reference, so editing the cloned
            // period leaves the origin's period untouched.
            destino.Periodo = origem.Periodo.Clone();
            // ToList builds a new list, so the clone neither shares the origin's collection nor
            // re-runs a lazy query assigned to it. The sequence is enumerated once, here.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.TiposDeTributos = origem.TiposDeTributos.ToList();
            // When these flags are true, the id lists are still copied as they stand, so a clone
            // keeps any previous selection.
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.IsIncluirQualquerTipoDeTributo = origem.IsIncluirQualquerTipoDeTributo;
            // The display names are strings, so sharing the reference is enough. They are copied
            // as they are and not rebuilt from the ids.
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.NomesDosTiposDeTributos = origem.NomesDosTiposDeTributos;
        }

        /// <summary>
        /// Clona essa instância.
        /// O objeto criado é uma cópia exata desse.
        /// </summary>
        /// <returns>O objeto criada.</returns>
        public FiltroDeTributosSobreFolhaDTO Clona()
        {
            // A clone built here carries every member Copia assigns and nothing else.
            FiltroDeTributosSobreFolhaDTO destino = new FiltroDeTributosSobreFolhaDTO();
            FiltroDeTributosSobreFolhaDTO.Copia(this, destino);
            return destino;
        }

        #endregion

        #region Data properties:

        /// <summary>
        /// Os limites de datas do período.
        /// </summary>
        [DataMember]
        public BasicPeriodoDTO Periodo { get; set; }

        /// <summary>
        /// Os ids das empresas.
        /// </summary>
        [DataMember]
        public IEnumerable<int> IdsEmpresas { get; set; }

        /// <summary>
        /// Os tipos de tributos
        /// </summary>
        [DataMember]
        public IEnumerable<string> TiposDeTributos { get; set; }

        /// <summary>
        /// Os nomes das empresas
        /// </summary>
        [DataMember]
        public string NomesDasEmpresas { get; set; }

        /// <summary>
        /// Os nomes dos tipos de tributos.
        /// </summary>
        [DataMember]
        public string NomesDosTiposDeTributos { get; set; }

        /// <summary>
        /// Indica se tributos de qualquer empresa deverão ser incluídos, independente de quais forem.
        /// </summary>
        [DataMember]
        public bool IsIncluirQualquerEmpresa { get; set; }

        /// <summary>
        /// Indica se contas de qualquer tipo de tributo deverão ser incluídos nos tributos, independente de quais forem.
        /// </summary>
        [DataMember]
        public bool IsIncluirQualquerTipoDeTributo { get; set; }

        #endregion
    }
}
