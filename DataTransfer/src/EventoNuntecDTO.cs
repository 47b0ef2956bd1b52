/*
 * Holds one logged event: id, byte-array timestamp, moment, Origem, Dados and Excecoes text plus a
 * flag. The DataEHora setter stores the ToUtc result of each assigned value.
 */
using System;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EventoNuntecDTO
    {
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }

        public DateTime DataEHora
        {
            get => dataEHora;
            set => dataEHora = value.ToUtc();
        }

        public string Origem { get; set; }
        public string Dados { get; set; }
        public string Excecoes { get; set; }
        public bool IsPossuiExcecoes { get; set; }

        private DateTime dataEHora;
    }
}
