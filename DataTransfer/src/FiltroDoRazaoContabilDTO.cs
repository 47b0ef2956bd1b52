/*
 * Ledger filter for one accounting account over a date range, narrowed by four id lists that start
 * empty rather than null. IsIncluirPrevisoes starts false, like any unset bool.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoRazaoContabilDTO
    {
        public int IdContaContabil { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; } = new List<int>();
        public List<int> IdsCentrosDeCustos { get; set; } = new List<int>();
        public List<int> IdsUnidadesDeNegocios { get; set; } = new List<int>();
        public List<int> IdsAnosAgricolas { get; set; } = new List<int>();
        public bool IsIncluirPrevisoes { get; set; }
    }
}
