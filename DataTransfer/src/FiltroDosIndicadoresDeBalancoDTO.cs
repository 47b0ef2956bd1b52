using Infra;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Enumera os filtros usados no cálculo dos indicadores dentro do Balanço (Financeiro).
    /// </summary>
    [DataContract]
    [PropertyChanged.AddINotifyPropertyChangedInterface]
    public class FiltroDosIndicadoresDeBalancoDTO
    {
        #region Método(s) para clonar:

        /// <summary>
        /// Copia os dados do objeto de origem para o objeto de destino.
        /// </summary>
        /// <param name="origem">O objeto de origem.</param>
        /// <param name="destino">O objeto de destino.</param>
        public static void Copia(FiltroDosIndicadoresDeBalancoDTO origem, FiltroDosIndicadoresDeBalancoDTO destino)
        {
            // Periodo is cloned, not shared, so a change to the copy's period leaves the origin
            // unchanged.
            destino.Periodo = origem.Periodo.Clone();
            // ToList gives the destination its own list and enumerates any lazy query from the
            // origin once, here.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            // Suppliers have only an id list; this filter has no matching "any supplier" flag or
            // supplier names to copy alongside it.
            destino.IdsFornecedores = origem.IdsFornecedores.ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            // Names are immutable strings, so sharing the reference gives an independent value.
            // They are not derived from IdsEmpresas.
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
        }

        /// <summary>
        /// Clona essa instância.
        /// O objeto criado é uma cópia exata desse.
        /// </summary>
        /// <returns>O objeto criada.</returns>
        public FiltroDosIndicadoresDeBalancoDTO Clona()
        {
            // A new instance filled by Copia. Only the members Copia assigns reach the clone.
            FiltroDosIndicadoresDeBalancoDTO destino = new FiltroDosIndicadoresDeBalancoDTO();
            FiltroDosIndicadoresDeBalancoDTO.Copia(this, destino);
            return destino;
        }

        #endregion

        #region Data properties:
        /// <summary>
        /// Os limites para o período.
        /// </summary>
        [DataMember]
        public BasicPeriodoDTO Periodo { get; set; }

        /// <summary>
        /// Os ids das empresas.
        /// </summary>
        [DataMember]
        public IEnumerable<int> IdsEmpresas { get; set; }

        /// <summary>
        /// Os ids dos fornecedores.
        /// </summary>
        [DataMember]
        public IEnumerable<int> IdsFornecedores { get; set; }

        /// <summary>
        /// Os nomes das empresas
        /// </summary>
        [DataMember]
        public string NomesDasEmpresas { get; set; }

        /// <summary>
        /// Indica se contas de empresas deverão ser incluídas nas contas a pagar, independente de quais forem.
        /// </summary>
        [DataMember]
        public bool IsIncluirQualquerEmpresa { get; set; }

        #endregion
    }
}
