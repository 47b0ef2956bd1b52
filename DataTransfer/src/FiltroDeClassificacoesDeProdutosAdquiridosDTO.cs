/*
 * Holds filter options for entry date, stock items and suppliers, each as a flag plus its
 * criterion. Copia transfers all values from origem into destino, and Clona runs Copia into a new
 * instance.
 */
namespace DataTransfer.DTO
{
    using System.Collections.Generic;
    using System.Linq;

    public class FiltroDeClassificacoesDeProdutosAdquiridosDTO
    {
        public bool IsFiltrarDataDeEntrada { get; set; }

        public bool IsFiltrarItensDeEstoque { get; set; }

        public bool IsFiltrarFornecedores { get; set; }

        public BasicPeriodoDTO PeriodoDeEntrada { get; set; }

        public List<int> IdsItensDeEstoque { get; set; }

        public List<int> IdsFornecedores { get; set; }

        public static void Copia(FiltroDeClassificacoesDeProdutosAdquiridosDTO origem, FiltroDeClassificacoesDeProdutosAdquiridosDTO destino)
        {
            destino.IsFiltrarDataDeEntrada = origem.IsFiltrarDataDeEntrada;
            destino.IsFiltrarItensDeEstoque = origem.IsFiltrarItensDeEstoque;
            destino.IsFiltrarFornecedores = origem.IsFiltrarFornecedores;
            // ToList builds a separate list for the destination, so its ids can change without
            // affecting origem; a null source list stays null.
            destino.IdsItensDeEstoque = origem.IdsItensDeEstoque?.ToList();
            destino.IdsFornecedores = origem.IdsFornecedores?.ToList();
            // The null-conditional call lets a null PeriodoDeEntrada pass through as null instead
            // of being cloned.
            destino.PeriodoDeEntrada = origem.PeriodoDeEntrada?.Clone();
        }

        public FiltroDeClassificacoesDeProdutosAdquiridosDTO Clona()
        {
            var clone = new FiltroDeClassificacoesDeProdutosAdquiridosDTO();
            FiltroDeClassificacoesDeProdutosAdquiridosDTO.Copia(this, clone);
            return clone;
        }
    }
}
