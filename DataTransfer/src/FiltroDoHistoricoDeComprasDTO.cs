using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Which purchases the history shows: by stock item, by supplier and by date drawn up, each
    /// only when its flag is set.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoHistoricoDeComprasDTO
    {
        public bool IsFiltrarItensDeEstoque { get; set; }

        public bool IsFiltrarFornecedores { get; set; }

        public bool IsFiltrarDataDeElaboracao { get; set; }

        public List<int> IdsItensDeEstoque { get; set; }

        public List<int> IdsFornecedores { get; set; }

        public BasicPeriodoDTO PeriodoDeElaboracao { get; set; }
    }
}
