/*
 * Carries the criteria for selecting billable records: company and client id lists, creation and
 * due-date periods, origin strings and seven status flags. The flags are independent booleans, and
 * ConsiderarQualquerSituacao reads them together to tell whether no status has been picked.
 */
using System.ComponentModel;
using System.Collections.Generic;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class FiltroDeFaturaveisDTO: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsClientes { get; set; }
        public BasicPeriodoDTO PeriodoDeCriacao { get; set; }
        public BasicPeriodoDTO PeriodoDeVencimento { get; set; }
        public List<string> Origens { get; set; }

        public bool ConsiderarAguardandoEncaminhamento { 
            get; set;
        }

        public bool ConsiderarAguardandoAutorizacao
        {
            get; set;
        }

        public bool ConsiderarFaturamentoAutorizado
        {
            get; set;
        }

        public bool ConsiderarFaturado
        {
            get; set;
        }

        public bool ConsiderarRecebidoPorAdiantamento
        {
            get; set;
        }

        public bool ConsiderarCompensado
        {
            get; set;
        }

        public bool ConsiderarCancelado
        {
            get; set;
        }

        /// <summary>
        /// True only when all seven status flags are false, so an empty selection means no status
        /// restriction. Example: all flags false gives true, while setting just ConsiderarFaturado
        /// gives false.
        /// </summary>
        public bool ConsiderarQualquerSituacao {
            get {
                return !ConsiderarAguardandoEncaminhamento 
                    && !ConsiderarAguardandoAutorizacao
                    && !ConsiderarFaturamentoAutorizado
                    && !ConsiderarFaturado
                    && !ConsiderarRecebidoPorAdiantamento
                    && !ConsiderarCompensado
                    && !ConsiderarCancelado;
            }
        }
    }
}
