using Infra;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Enumera os filtros da consulta de lavouras.
    /// </summary>
    [DataContract]
    public class FiltroDeLavourasDTO
    {
        #region Método(s) para clonar:

        /// <summary>
        /// Copia os dados do objeto de origem para o objeto de destino.
        /// </summary>
        /// <param name="origem">O objeto de origem.</param>
        /// <param name="destino">O objeto de destino.</param>
        public static void Copia(FiltroDeLavourasDTO origem, FiltroDeLavourasDTO destino)
        {
            // Both members are an int and an immutable string, so plain assignment already gives
            // an independent copy. A reference-typed member added later needs its own copy here.
            destino.IdAnoAgricola = origem.IdAnoAgricola;
            destino.Safra = origem.Safra;
        }

        /// <summary>
        /// Clona essa instância.
        /// O objeto criado é uma cópia exata desse.
        /// </summary>
        /// <returns>O objeto criado.</returns>
        public FiltroDeLavourasDTO Clona()
        {
            // Clona builds a new instance and delegates to Copia, so any member left out of Copia
            // is also absent from the clone.
            FiltroDeLavourasDTO destino = new FiltroDeLavourasDTO();
            FiltroDeLavourasDTO.Copia(this, destino);
            return destino;
        }

        #endregion

        #region Data properties:

        /// <summary>
        /// O ano agrícola.
        /// </summary>
        [DataMember]
        public int IdAnoAgricola { get; set; }

        /// <summary>
        /// A safra.
        /// </summary>
        [DataMember]
        public string Safra { get; set; }

        #endregion
    }
}
