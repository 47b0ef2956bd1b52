/*
 * Holds a filter by company and supplier and copies it without sharing its collections. Clona
 * passes a fresh instance to Copia, which assigns all seven properties. Because the class is woven
 * for PropertyChanged, copying into an existing instance also raises change notifications on it.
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
    public class FiltroDePagamentosDeTitulosDTO
    {
        public BasicPeriodoDTO Periodo { get; set; }
        public IEnumerable<int> IdsEmpresas { get; set; }
        public IEnumerable<int> IdsFornecedores { get; set; }
        public string NomesDasEmpresas { get; set; }
        public string NomesDosFornecedores { get; set; }
        public bool IsIncluirQualquerEmpresa { get; set; }
        public bool IsIncluirQualquerFornecedor { get; set; }

        /// <summary>
        /// Copia um objeto em outro (clone). Método auxiliar na implementação da clonagem
        /// </summary>
        public static void Copia(FiltroDePagamentosDeTitulosDTO origem, FiltroDePagamentosDeTitulosDTO destino)
        {
            // A null Periodo throws NullReferenceException, so Clona only works on filters whose
            // period is set.
            destino.Periodo = origem.Periodo.Clone();
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            // Copying the supplier ids into a new list detaches them from the source; if
            // IdsFornecedores is null, ToList throws ArgumentNullException before the flags and
            // names are copied.
            destino.IdsFornecedores = origem.IdsFornecedores.ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.IsIncluirQualquerFornecedor = origem.IsIncluirQualquerFornecedor;
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.NomesDosFornecedores = origem.NomesDosFornecedores;
        }

        public FiltroDePagamentosDeTitulosDTO Clona()
        {
            FiltroDePagamentosDeTitulosDTO clone = new FiltroDePagamentosDeTitulosDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
