/*
 * Holds a packing confirmation for a production order: its header (issue date, origin packing
 * house, destination warehouse, driver, plate) and its pallets with their box counts and volumes.
 * With the PropertyChanged weaver, each auto-property raises change notification when set.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ConfirmacaoPackingDTO
    {
        public int Id { get; set; }
        /// <summary>
        /// The timestamp bytes are only carried here; nothing in this class reads or compares them.
        /// </summary>
        public byte[] TimeStamp { get; set; }
        public int IdOrdemDeProducao { get; set; }
        public DateTime DataDeEmissao { get; set; }
        public int IdPackingHouseDeOrigem { get; set; }
        public int IdArmazemDeDestino { get; set; }
        public int IdMotorista { get; set; }
        public string PlacaDoVeiculo { get; set; }
        /// <summary>
        /// Starts empty, so pallets can be added right away; replacing the list notifies, but
        /// adding to it does not.
        /// </summary>
        public List<PalletDTO> Pallets { get; set; } = new List<PalletDTO>();

        [AddINotifyPropertyChangedInterface]
        public class PalletDTO
        {
            public int Id { get; set; }
            /// <summary>
            /// This is a separate field from the parent's Id, and nothing here keeps the two equal.
            /// </summary>
            public int IdConfirmacao { get; set; }
            public int NumeroDoPallet { get; set; }
            public string DescricaoDoProduto { get; set; }
            public int NumeroDeCaixas { get; set; }
            public decimal Volume { get; set; }
        }
    }
}
