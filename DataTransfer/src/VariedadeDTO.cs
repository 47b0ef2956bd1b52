/*
 * Describes a crop variety belonging to a crop id, with its cycle, color, name, active flag and a
 * TimeStamp byte array.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class VariedadeDTO
    {
        public bool Ativo { get; set; }
        public int Ciclo { get; set; }
        public string Cor { get; set; }
        public int Id { get; set; }
        public int IdCultura { get; set; }
        public string Nome { get; set; }
        public byte[] TimeStamp { get; set; }
    }
}
