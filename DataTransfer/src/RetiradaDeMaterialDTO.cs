/*
 * Records a material withdrawal against one requisition on one date, as movements that each name
 * an item, quantity, debit account, lot, the item and unit names, and an optional weighing id.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RetiradaDeMaterialDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Movimento
        {
            public int IdItem { get; set; }
            public int Quantidade { get; set; }
            public int IdContaDebito { get; set; }
            /// <summary>
            /// Nullable, so a movement may come with no weighing.
            /// </summary>
            public int? IdPesagem { get; set; }
            public GenericoVO Lote { get; set; }
            public string NomeDaUnidade { get; set; }
            public string NomeDoItem { get; set; }
        }

        public DateTime Data { get; set; }
        public int IdRequisicaoDeMaterial { get; set; }
        public List<Movimento> Movimentos { get; set; } = new List<Movimento>();
    }
}
