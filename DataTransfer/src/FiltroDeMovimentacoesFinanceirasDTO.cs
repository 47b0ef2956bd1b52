/*
 * Filter for the financial movements of one account over a period, raising property change
 * notifications; the account and empresa names are kept out of serialization by IgnoreDataMember.
 */
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeMovimentacoesFinanceirasDTO
    {
        public int IdConta { get; set; }
        public BasicPeriodoDTO Periodo { get; set; }
        public bool AgruparPorConciliacao { get; set; }

        [IgnoreDataMember] public string NomeDaConta { get; set; }
        [IgnoreDataMember] public string NomeDaEmpresa { get; set; }
    }
}
