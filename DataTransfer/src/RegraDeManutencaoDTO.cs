/*
 * Defines a maintenance rule for one fixed asset and maintenance type: a cycle and its kind as
 * text, a first due point by date, hours or km, an active flag and notes.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RegraDeManutencaoDTO
    {
        public int Ciclo { get; set; }
        public DateTime? DataPrimeiraOcorrencia { get; set; }
        public int? HorasPrimeiraOcorrencia { get; set; }
        public int Id { get; set; }
        public int IdItemDeImobilizado { get; set; }
        public int IdTipoDeManutencao { get; set; }
        public bool IsAtiva { get; set; }
        public int? KmPrimeiraOcorrencia { get; set; }
        public string Observacoes { get; set; }
        public byte[] TimeStamp { get; set; }
        public string TipoDeCiclo { get; set; }
    }
}
