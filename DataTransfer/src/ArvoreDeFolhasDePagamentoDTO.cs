/*
 * Groups payroll sheets by year, then month, then category name. Every class here carries the
 * change-notification attribute, so a bound view sees edits at each level.
 */
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeFolhasDePagamentoDTO
    {
        public List<AnoDTO> Anos { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class AnoDTO
        {
            public int Ano { get; set; }
            public List<MesDTO> Meses { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class MesDTO
        {
            public int Mes { get; set; }
            public List<string> Categorias { get; set; }
        }
    }
}
