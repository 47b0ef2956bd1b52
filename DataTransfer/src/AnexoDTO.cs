/*
 * Metadata of an attached file (name, extension, size, origin, who archived it and when), without
 * its contents.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AnexoDTO
    {
        public DateTime ArquivadoEm { get; set; }
        public string Extensao { get; set; }
        public int Id { get; set; }
        public int? IdOrigem { get; set; }
        public string Nome { get; set; }
        public string NomeDoUsuario { get; set; }
        public int Tamanho { get; set; }
    }
}
