/*
 * Groups the maintenances of one fixed-asset item with a total value; the list is null until set.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class DetalhesDasManutencoesDoAtivoFixoDTO
    {
        public int IdItemDeImobilizado { get; set; }
        public List<ManutencaoDeAtivoFixoDTO> Manutencoes { get; set; }
        /// <summary>
        /// The total is stored, not summed from Manutencoes, so whoever fills it must keep the two
        /// in step.
        /// </summary>
        public decimal ValorTotal { get; set; }
    }
}
