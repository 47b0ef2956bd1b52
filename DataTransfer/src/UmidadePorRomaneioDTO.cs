/*
 * Flat row with no behaviour: ids, a year, month and Quinzena period, an integer net weight and a
 * decimal percentage.
 */
namespace DataTransfer.DTO
{
    public class UmidadePorRomaneioDTO
    {
        public int IdRomaneio { get; set; }

        public int IdLocalDestino { get; set; }

        public int IdItemDeEstoque { get; set; }

        public int Ano { get; set; }

        public int Mes { get; set; }

        public int Quinzena { get; set; }

        public int PesoLiquidoDestino { get; set; }

        public decimal PercentagemObservada { get; set; }
    }
}
