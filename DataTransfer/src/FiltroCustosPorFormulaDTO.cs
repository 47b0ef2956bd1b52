/*
 * Holds a cost-by-formula filter: a period, lists of product and granja ids, and two "include any"
 * flags. Copia copies one filter onto another, calling Periodo.Clone() and building new lists with
 * ToList(), so later edits to the destination's lists leave the source unchanged. Clona makes a
 * fresh instance and fills it through Copia.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroCustosPorFormulaDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public BasicPeriodoDTO Periodo { get; set; }
        public List<int> IdsProdutos { get; set; }
        public List<int> IdsGranjas { get; set; }
        public bool IsIncluirQualquerProduto { get; set; }
        public bool IsIncluirQualquerGranja { get; set; }

        /// <summary>
        /// origem.Periodo, IdsProdutos and IdsGranjas must all be non-null, since Clone is called
        /// on the period and ToList throws on a null list.
        /// </summary>
        public static void Copia(FiltroCustosPorFormulaDTO origem, FiltroCustosPorFormulaDTO destino)
        {
            destino.Periodo = origem.Periodo.Clone();
            destino.IdsProdutos = origem.IdsProdutos.ToList();
            destino.IdsGranjas = origem.IdsGranjas.ToList();
            destino.IsIncluirQualquerGranja = origem.IsIncluirQualquerGranja;
            destino.IsIncluirQualquerProduto = origem.IsIncluirQualquerProduto;
        }

        public FiltroCustosPorFormulaDTO Clona()
        {
            var clone = new FiltroCustosPorFormulaDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
