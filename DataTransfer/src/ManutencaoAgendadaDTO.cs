/*
 * Holds one scheduled maintenance of an asset item, with planned and performed values side by side
 * for date, hour meter and km. Every one of these pairs is nullable, so a record can leave any of
 * them unset.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ManutencaoAgendadaDTO
    {
        public DateTime? DataPrevista { get; set; }
        public DateTime? DataRealizada { get; set; }
        public int? HorimetroPrevisto { get; set; }
        public int? HorimetroRealizado { get; set; }
        public int Id { get; set; }
        public int IdItemDeImobilizado { get; set; }
        /// <summary>
        /// Nullable, so a scheduled maintenance can exist with no IdRegra.
        /// </summary>
        public int? IdRegra { get; set; }
        public int IdTipoDeManutencao { get; set; }
        public int? KmPrevisto { get; set; }
        public int? KmRealizado { get; set; }
        public string Observacoes { get; set; }
        public byte[] TimeStamp { get; set; }
        public string TipoDeCiclo { get; set; }
    }
}
