/*
 * Carries four independent boolean options with no logic of its own. Each is false until set.
 */
using DataTransfer.DTO;

namespace DataTransfer.DTO
{
    public class FiltroSelecaoDeCentrosDeCustosDTO
    {
        public bool IsIncluirAtivos { get; set; }
        public bool IsIncluirInativos { get; set; }
        public bool IsIncluirProdutivos { get; set; }
        public bool IsIncluirNaoProdutivos { get; set; }
    }
}
