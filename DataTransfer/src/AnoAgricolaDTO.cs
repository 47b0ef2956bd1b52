/*
 * Describes one agricultural year: its id, start and end years, dates, active flag and a UI
 * checked flag. Both dates are relabelled as UTC on every assignment. Situacao turns the active
 * flag into a text label. Clona and Copia duplicate the stored fields.
 */
using System;

namespace DataTransfer.DTO
{
    public class AnoAgricolaDTO : DTOBase
    {
        private DateTime dataInicial;
        private DateTime dataFinal;
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int AnoInicial { get; set; }

        public int AnoFinal { get; set; }

        public bool Ativo { get; set; }

        public string AnoFormatado { get; set; }

        public bool IsChecked { get; set; }


        public DateTime DataInicial
        {
            get { return dataInicial; }
            // SpecifyKind only changes the Kind label and never shifts the clock value. For
            // example, 10:00 Local is stored as 10:00 Utc.
            set { dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }

        public DateTime DataFinal
        {
            get { return dataFinal; }
            set { dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }

        /// <summary>
        /// Read-only and computed from Ativo on each call, so it has no field of its own and needs
        /// no copying.
        /// </summary>
        public string Situacao
        {
            get { return Ativo ? "Ativo" : "Inativo"; }
        }

        public AnoAgricolaDTO Clona()
        {
            var anoDestino = new AnoAgricolaDTO();

            Copia(this, anoDestino);

            return anoDestino;
        }

        /// <summary>
        /// AnoFormatado is copied as it is, not rebuilt from AnoInicial and AnoFinal. The date
        /// assignments go through the setters again, which leaves already-UTC values unchanged.
        /// </summary>
        public static void Copia(AnoAgricolaDTO anoOrigem, AnoAgricolaDTO anoDestino)
        {
            anoDestino.Id = anoOrigem.Id;
            anoDestino.TimeStamp = anoOrigem.TimeStamp;
            anoDestino.AnoInicial = anoOrigem.AnoInicial;
            anoDestino.AnoFinal = anoOrigem.AnoFinal;
            anoDestino.AnoFormatado = anoOrigem.AnoFormatado;
            anoDestino.Ativo = anoOrigem.Ativo;
            anoDestino.DataInicial = anoOrigem.DataInicial;
            anoDestino.DataFinal = anoOrigem.DataFinal;
            anoDestino.IsChecked = anoOrigem.IsChecked;
        }
    }
}
