/*
 * Plain record of one accounting entry, with Debito and Credito accounts, ValorDoLancamento and
 * code fields; unlike the other DTOs it has no base class and raises no change notifications.
 */
using System;

namespace DataTransfer.DTO
{
    public class LancamentoFolhaSageDTO
    {
        DateTime data;
        public int Filial { get; set; }

        public DateTime Data
        {
            get => data;
            set
            {
                // Relabels Kind as Utc without converting, so the clock time stays as given.
                data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }
        public int Debito { get; set; }
        public int Credito { get; set; }
        public decimal ValorDoLancamento { get; set; }
        public int CodigoDoHistorico { get; set; }
        public string Historico { get; set; }
        public int CodigoDoCentroDeCusto { get; set; } = 0;
        public int CodigoDoHistoricoDoCentroDeCusto { get; set; } = 0;
        public bool Totalizador { get; set; } = false;
        public decimal? ValorDebito { get; set; } = null;
        public decimal? ValorCredito { get; set; } = null;
    }
}
