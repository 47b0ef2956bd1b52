/*
 * Serializable, change-notifying filter for CTes by period, companies, series and an any-company
 * flag. Clona fills a new instance through Copia, so a new property must also be added to Copia or
 * clones drop it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    [Serializable]
    public class FiltroDeCTesDTO
    {
        public BasicPeriodoDTO Periodo { get; set; }
        public IEnumerable<int> IdsEmpresas { get; set; }
        public string NomesDasEmpresas { get; set; }

        public string Series { get; set; }

        public bool IsIncluirQualquerEmpresa { get; set; }

        public static void Copia(FiltroDeCTesDTO origem, FiltroDeCTesDTO destino)
        {
            destino.Periodo = origem.Periodo.Clone();
            // ToList materializes a separate list, so later changes to the source sequence don't
            // reach the copy; a null IdsEmpresas throws here.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.Series = origem.Series;
        }

        public FiltroDeCTesDTO Clona()
        {
            var novoFiltro = new FiltroDeCTesDTO();
            Copia(this, novoFiltro);
            return novoFiltro;
        }
    }
}
