/*
 * Records an authorisation for one user to post entries outside the normal deadline. It holds a
 * reference period, a validity period, and who created or cancelled it and when. Each setter
 * raises a change notification only when the value differs. Autoriza fills the authorisation from
 * a DTO, stamping the creation time and a new Uid. Cancela marks it cancelled once, and the
 * cancellation time and canceller stay null until then.
 */
using DataTransfer.DTO;
using System;

namespace Domain.ContabilidadeGerencial
{
    public class AutorizacaoDeLancamentoForaDoPrazoBO : BasicBO
    {
        /// <summary>
        /// The user receiving the authorisation, kept apart from idUsuarioCriador, the user who
        /// grants it in Autoriza.
        /// </summary>
        private int idUsuario;
        /// <summary>
        /// The reference and validity pairs come from the DTO's PeriodoDeReferencia and
        /// PeriodoDeVigencia. Nothing here checks that a start date comes before its end date.
        /// </summary>
        private DateTime dataDeReferenciaInicial;
        private DateTime dataDeReferenciaFinal;
        private DateTime dataDeVigenciaInicial;
        private DateTime dataDeVigenciaFinal;
        private DateTime dataEHoraDaCriacao;
        /// <summary>
        /// Null means not cancelled, and Cancela relies on this to refuse a second cancellation.
        /// </summary>
        private DateTime? dataEHoraDoCancelamento;
        private int idUsuarioCriador;
        private int? idUsuarioCancelador;
        private string motivo;

        public int IdUsuario
        {
            get
            {
                return idUsuario;
            }
            set
            {
                if(idUsuario != value)
                {
                    idUsuario = value;
                    NotifyOfPropertyChange(x => x.IdUsuario);
                }
            }
        }
        public DateTime DataDeReferenciaInicial
        {
            get
            {
                return dataDeReferenciaInicial;
            }
            set
            {
                if(dataDeReferenciaInicial!= value)
                {
                    dataDeReferenciaInicial = value;
                    NotifyOfPropertyChange(x => x.DataDeReferenciaInicial);
                }
            }
        }
        public DateTime DataDeReferenciaFinal
        {
            get
            {
                return dataDeReferenciaFinal;
            }
            set
            {
                if(dataDeReferenciaFinal != value)
                {
                    dataDeReferenciaFinal = value;
                    NotifyOfPropertyChange(x => x.DataDeReferenciaFinal);
                }
            }
        }
        public DateTime DataDeVigenciaInicial
        {
            get
            {
                return dataDeVigenciaInicial;
            }
            set
            {
                if(dataDeVigenciaInicial != value)
                {
                    dataDeVigenciaInicial = value;
                    NotifyOfPropertyChange(x => x.DataDeVigenciaInicial);
                }
            }
        }
        public DateTime DataDeVigenciaFinal
        {
            get
            {
                return dataDeVigenciaFinal;
            }
            set
            {
                if(dataDeVigenciaFinal != value)
                {
                    dataDeVigenciaFinal = value;
                    NotifyOfPropertyChange(x => x.DataDeVigenciaFinal);
                }
            }
        }
        public DateTime DataEHoraDaCriacao
        {
            get
            {
                return dataEHoraDaCriacao;
            }
            set
            {
                if(dataEHoraDaCriacao != value)
                {
                    dataEHoraDaCriacao = value;
                    NotifyOfPropertyChange(x => x.DataEHoraDaCriacao);
                }
            }
        }
        public DateTime? DataEHoraDoCancelamento
        {
            get
            {
                return dataEHoraDoCancelamento;
            }
            set
            {
                // The lifted != treats two nulls as equal, so setting null on an uncancelled
                // authorisation raises no notification.
                if(dataEHoraDoCancelamento != value)
                {
                    dataEHoraDoCancelamento = value;
                    NotifyOfPropertyChange(x => x.DataEHoraDoCancelamento);
                }
            }
        }
        public int IdUsuarioCriador
        {
            get
            {
                return idUsuarioCriador;
            }
            set
            {
                if(idUsuarioCriador != value)
                {
                    idUsuarioCriador = value;
                    NotifyOfPropertyChange(x => x.IdUsuarioCriador);
                }
            }
        }
        public int? IdUsuarioCancelador
        {
            get
            {
                return idUsuarioCancelador;
            }
            set
            {
                if( idUsuarioCancelador != value)
                {
                    idUsuarioCancelador = value;
                    NotifyOfPropertyChange(x => x.IdUsuarioCancelador);
                }
            }
        }

        public string Motivo
        {
            get
            {
                return motivo;
            }
            set
            {
                if( motivo != value)
                {
                    motivo = value;
                    NotifyOfPropertyChange(x => x.Motivo);
                }
            }
        }

        /// <summary>
        /// Overwrites every field except the cancellation pair from the DTO and the given creator.
        /// Id is not touched. Calling it again replaces the creation time and generates another
        /// Uid.
        /// </summary>
        public void Autoriza(AutorizacaoDeLancamentoForaDoPrazoDTO autorizacaoDTO, int idUsuarioCriador)
        {
            DataDeReferenciaInicial = autorizacaoDTO.PeriodoDeReferencia.DataInicial;
            DataDeReferenciaFinal = autorizacaoDTO.PeriodoDeReferencia.DataFinal;
            DataDeVigenciaInicial = autorizacaoDTO.PeriodoDeVigencia.DataInicial;
            DataDeVigenciaFinal = autorizacaoDTO.PeriodoDeVigencia.DataFinal;
            // The creation time comes from the local clock of the running process, not from the
            // DTO.
            DataEHoraDaCriacao = DateTime.Now;
            IdUsuario = autorizacaoDTO.IdUsuario;
            IdUsuarioCriador = idUsuarioCriador;
            Motivo = autorizacaoDTO.Motivo;
            // A new Guid on every call, so each grant gets its own Uid.
            Uid = Guid.NewGuid();
        }

        /// <summary>
        /// One-way operation: a second call throws with the Id in the message and leaves the first
        /// cancellation's time and user intact.
        /// </summary>
        public void Cancela(int idUsuarioCancelador)
        {
            if(DataEHoraDoCancelamento.HasValue)
                throw new Exception($"A autorização {Id} já está cancelada!");
            // Uses local DateTime.Now, the same clock as DataEHoraDaCriacao, so the two times are
            // comparable.
            DataEHoraDoCancelamento = DateTime.Now;
            IdUsuarioCancelador = idUsuarioCancelador;
        }
    }
}
