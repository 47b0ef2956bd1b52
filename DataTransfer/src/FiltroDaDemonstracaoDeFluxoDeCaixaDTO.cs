/*
 * Bindable filter for the cash flow statement: a period, selected company and current account ids
 * with their display names, and flags to include any company or account. Copia writes one filter's
 * values into another, and Clona builds a fresh filter through Copia.
 */
using System.Collections.Generic;
using System.Linq;
using PropertyChanged;

namespace DataTransfer.DTO {
    [AddINotifyPropertyChangedInterface]
    public class FiltroDaDemonstracaoDeFluxoDeCaixaDTO {
        public BasicPeriodoDTO Periodo { get; set; }
        public IEnumerable<int> IdsEmpresas { get; set; }
        public IEnumerable<int> IdsContasCorrentes { get; set; }
        public string NomesDasEmpresas { get; set; }
        public string NomesDasContasCorrentes { get; set; }
        public bool IsIncluirQualquerEmpresa { get; set; }
        public bool IsIncluirQualquerContaCorrente { get; set; }

        /// <summary>
        /// ToList materialises both id sequences, so the destination never shares a lazy query or
        /// the origin's collection object. Periodo goes through its own Clone, while strings and
        /// bools are plainly assigned. A null Periodo or id list on the origin throws.
        /// </summary>
        public static void Copia(FiltroDaDemonstracaoDeFluxoDeCaixaDTO origem, FiltroDaDemonstracaoDeFluxoDeCaixaDTO destino) {
            destino.Periodo = origem.Periodo.Clone();
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IdsContasCorrentes = origem.IdsContasCorrentes.ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.IsIncluirQualquerContaCorrente = origem.IsIncluirQualquerContaCorrente;
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.NomesDasContasCorrentes = origem.NomesDasContasCorrentes;
        }

        /// <summary>
        /// Edits to the returned copy's id lists leave this filter's lists untouched.
        /// </summary>
        public FiltroDaDemonstracaoDeFluxoDeCaixaDTO Clona() {
            var retorno = new FiltroDaDemonstracaoDeFluxoDeCaixaDTO();
            Copia(this, retorno);

            return retorno;
        }
    }
}
