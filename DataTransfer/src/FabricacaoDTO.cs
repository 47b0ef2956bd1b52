/*
 * One production run: the Produto made and the MateriasPrimas consumed. Each line names its item,
 * storage place and lot as GenericoVO values and carries a quantity.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FabricacaoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class MateriaPrima
        {
            public int Id { get; set; }
            public int IdFabricacao { get; set; }
            public GenericoVO ItemDeEstoque { get; set; }
            public GenericoVO LocalDeArmazenagem { get; set; }
            public GenericoVO Lote { get; set; }
            public decimal Quantidade { get; set; }
        }

        public DateTime Data { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Starts as an empty list so lines can be added at once, whereas Produto starts null.
        /// </summary>
        public List<MateriaPrima> MateriasPrimas { get; set; } = new List<MateriaPrima>();
        public string NumeroProducao { get; set; }
        public MateriaPrima Produto { get; set; }
        public byte[] TimeStamp { get; set; }
    }
}
