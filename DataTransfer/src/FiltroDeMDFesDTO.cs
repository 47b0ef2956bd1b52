/*
 * Holds the MDFe query filter and makes independent copies of it: Clona creates a blank instance
 * and Copia fills all seven properties from the source. The woven PropertyChanged support makes
 * each setter notify listeners.
 */
using PropertyChanged;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Propriedades do filtro para consultar MDFes
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeMDFesDTO
    {
        public BasicPeriodoDTO Periodo { get; set; }
        public IEnumerable<int> IdsEmpresas { get; set; }
        public IEnumerable<int> IdsInscricoes { get; set; }
        public string NomesDasEmpresas { get; set; }
        public string Series { get; set; }
        public bool IsIncluirQualquerEmpresa { get; set; }
        public bool IsIncluirQualquerInscricao { get; set; }

        /// <summary>
        ///  Método auxiliar na implementação da clonagem
        /// </summary>
        public static void Copia(FiltroDeMDFesDTO origem, FiltroDeMDFesDTO destino)
        {
            // Periodo is copied through its own Clone, so a source with a null Periodo throws
            // NullReferenceException here.
            destino.Periodo = origem.Periodo.Clone();
            // ToList builds new lists, so the copy keeps its ids even if the source collection
            // changes later; a null id collection throws ArgumentNullException.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IdsInscricoes = origem.IdsInscricoes.ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.IsIncluirQualquerInscricao = origem.IsIncluirQualquerInscricao;
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.Series = origem.Series;
        }

        public FiltroDeMDFesDTO Clona()
        {
            FiltroDeMDFesDTO clone = new FiltroDeMDFesDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
