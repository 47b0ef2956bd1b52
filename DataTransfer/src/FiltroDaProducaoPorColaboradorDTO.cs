/*
 * Holds filter settings for a per-worker production query: a period, company and operation ids
 * with display names, and flags to include any company or operation. Clona builds a new instance
 * and fills it through Copia, which gives the copy its own period and id lists.
 */
using PropertyChanged;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO {
    [AddINotifyPropertyChangedInterface]
    public class FiltroDaProducaoPorColaboradorDTO {
        public BasicPeriodoDTO Periodo { get; set; }
        public IEnumerable<int> IdsEmpresas { get; set; }
        public IEnumerable<int> IdsOperacoes { get; set; }
        public string NomesDasEmpresas { get; set; }
        public string NomesDasOperacoes { get; set; }
        public bool IsIncluirQualquerEmpresa { get; set; }
        public bool IsIncluirQualquerOperacao { get; set; }

        /// <summary>
        /// Periodo, IdsEmpresas and IdsOperacoes must be non-null on origem, or Clone and ToList
        /// throw before any later field is copied.
        /// </summary>
        public static void Copia(FiltroDaProducaoPorColaboradorDTO origem, FiltroDaProducaoPorColaboradorDTO destino) {
            destino.Periodo = origem.Periodo.Clone();
            // ToList builds a new list, so later edits to the source collection do not reach the
            // copy.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IdsOperacoes = origem.IdsOperacoes.ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.IsIncluirQualquerOperacao = origem.IsIncluirQualquerOperacao;
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.NomesDasOperacoes = origem.NomesDasOperacoes;
        }

        public FiltroDaProducaoPorColaboradorDTO Clona() {
            var c = new FiltroDaProducaoPorColaboradorDTO();

            Copia(this, c);

            return c;
        }
    }
}
