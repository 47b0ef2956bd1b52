/*
 * Holds a report filter whose period is a due-date range and makes independent copies of it. Copia
 * overwrites all seven properties of an existing destination, and Clona applies it to a new
 * instance. Both therefore fail the same way when the source's period or id collections are null.
 */
using PropertyChanged;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Propriedades do filtro
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoRelatorioDeFinanciamentosDTO
    {
        public BasicPeriodoDTO PeriodoDeVencimento { get; set; }
        public IEnumerable<int> IdsEmpresas { get; set; }
        public IEnumerable<int> IdsFornecedores { get; set; }
        public string NomesDasEmpresas { get; set; }
        public string NomesDosFornecedores { get; set; }
        public bool IsIncluirQualquerEmpresa { get; set; }
        public bool IsIncluirQualquerFornecedor { get; set; }

        /// <summary>
        /// Copia um objeto em outro (clone). Método auxiliar na implementação da clonagem
        /// </summary>
        public static void Copia(FiltroDoRelatorioDeFinanciamentosDTO origem, FiltroDoRelatorioDeFinanciamentosDTO destino)
        {
            // Uses Clone rather than sharing the reference; a null PeriodoDeVencimento throws
            // NullReferenceException.
            destino.PeriodoDeVencimento = origem.PeriodoDeVencimento.Clone();
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IdsFornecedores = origem.IdsFornecedores.ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.IsIncluirQualquerFornecedor = origem.IsIncluirQualquerFornecedor;
            // Strings are immutable, so sharing the name references is enough for an independent
            // copy.
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.NomesDosFornecedores = origem.NomesDosFornecedores;
        }

        public FiltroDoRelatorioDeFinanciamentosDTO Clona()
        {
            FiltroDoRelatorioDeFinanciamentosDTO clone = new FiltroDoRelatorioDeFinanciamentosDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
