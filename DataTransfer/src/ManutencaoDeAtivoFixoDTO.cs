/*
 * Describes one maintenance done on a fixed asset. The supplier and the asset are held as
 * GenericoVO references, and the parts or services are nested Item rows that point back to the
 * maintenance by IdManutencao.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ManutencaoDeAtivoFixoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public string Descricao { get; set; }
            public int Id { get; set; }
            public int IdManutencao { get; set; }
            public decimal Quantidade { get; set; }
            public string Unidade { get; set; }
            public decimal Valor { get; set; }
        }

        public DateTime DataReferencia { get; set; }
        public GenericoVO Fornecedor { get; set; }
        public int? HorimetroOdometro { get; set; }
        public int Id { get; set; }
        public int IdAnoAgricola { get; set; }
        public GenericoVO ItemDeImobilizado { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new instance can take items without a null check.
        /// </summary>
        public List<Item> Itens { get; set; } = new List<Item>();
        public string Notas { get; set; }
        public byte[] TimeStamp { get; set; }
        public string Tipo { get; set; }
    }
}
