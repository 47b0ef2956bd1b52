/*
 * Holds one planned maintenance for an item: a target date, hour-meter or km reading, plus what
 * was actually done, with each setter raising a change notification through the base class only on
 * a real change. AgendaDeManutencoesService builds or reuses these entries, setting the target
 * that matches the rule's cycle type along with the rule's ids and notes.
 * RegraDeManutencaoBO.Atualiza later reads the entry's TipoDeCiclo and the matching completion
 * field to move the rule's first occurrence one cycle past the work done. Atualiza here loads
 * every field from a DTO.
 */
using System;
using DataTransfer.DTO;

namespace Domain.Frota
{
    /// <summary>
    /// A single planned maintenance for an item. The Prevista/Previsto fields hold the target, and
    /// the Realizada/Realizado fields hold what was actually done. Which pair is used depends on
    /// TipoDeCiclo.
    /// </summary>
    public class ManutencaoAgendadaBO : BasicBO
    {
        /// <summary>
        /// The scheduling service groups future entries by this value and reuses only those whose
        /// IdRegra equals the rule's Id, then writes that Id here.
        /// </summary>
        private int? idRegra;
        public int? IdRegra
        {
            get { return idRegra; }
            set
            {
                // Every setter skips OnPropertyChanged when the value does not change. This means
                // Atualiza and the service raise notifications only for fields that really
                // changed.
                if (Nullable.Equals(idRegra, value))
                    return;
                idRegra = value;
                OnPropertyChanged(PropertyNames.IdRegra);
            }
        }

        private int idItemDeImobilizado;
        public int IdItemDeImobilizado
        {
            get { return idItemDeImobilizado; }
            set
            {
                if (idItemDeImobilizado == value)
                    return;
                idItemDeImobilizado = value;
                OnPropertyChanged(PropertyNames.IdItemDeImobilizado);
            }
        }

        private int idTipoDeManutencao;
        public int IdTipoDeManutencao
        {
            get { return idTipoDeManutencao; }
            set
            {
                if (idTipoDeManutencao == value)
                    return;
                idTipoDeManutencao = value;
                OnPropertyChanged(PropertyNames.IdTipoDeManutencao);
            }
        }

        /// <summary>
        /// RegraDeManutencaoBO.Atualiza switches on this value, not on the rule's own, and only an
        /// exact "Dias", "Horas" or "Km" moves the rule forward.
        /// </summary>
        private string tipoDeCiclo;
        public string TipoDeCiclo
        {
            get { return tipoDeCiclo; }
            set
            {
                // Uses an ordinal comparison, so values that differ only in letter case still
                // count as a change.
                if (String.Equals(tipoDeCiclo, value, StringComparison.Ordinal))
                    return;
                tipoDeCiclo = value;
                OnPropertyChanged(PropertyNames.TipoDeCiclo);
            }
        }

        /// <summary>
        /// Only the Horas case of the scheduler writes this. An entry holding null here is never
        /// reused for an hour target, because null never equals the computed int.
        /// </summary>
        private int? horimetroPrevisto;
        public int? HorimetroPrevisto
        {
            get { return horimetroPrevisto; }
            set
            {
                if (Nullable.Equals(horimetroPrevisto, value))
                    return;
                horimetroPrevisto = value;
                OnPropertyChanged(PropertyNames.HorimetroPrevisto);
            }
        }

        private int? kmPrevisto;
        public int? KmPrevisto
        {
            get { return kmPrevisto; }
            set
            {
                if (Nullable.Equals(kmPrevisto, value))
                    return;
                kmPrevisto = value;
                OnPropertyChanged(PropertyNames.KmPrevisto);
            }
        }

        /// <summary>
        /// Only the Dias case writes this, so a reused entry matched on hours or km keeps whatever
        /// date it already had.
        /// </summary>
        private DateTime? dataPrevista;
        public DateTime? DataPrevista
        {
            get { return dataPrevista; }
            set
            {
                if (Nullable.Equals(dataPrevista, value))
                    return;
                dataPrevista = value;
                OnPropertyChanged(PropertyNames.DataPrevista);
            }
        }

        /// <summary>
        /// The rule reads this when TipoDeCiclo is "Horas": work done at 980 h with Ciclo 500 sets
        /// the rule's first occurrence to 1,480, and null leaves the rule unchanged.
        /// </summary>
        private int? horimetroRealizado;
        public int? HorimetroRealizado
        {
            get { return horimetroRealizado; }
            set
            {
                if (Nullable.Equals(horimetroRealizado, value))
                    return;
                horimetroRealizado = value;
                OnPropertyChanged(PropertyNames.HorimetroRealizado);
            }
        }

        /// <summary>
        /// Same role for "Km": work done at 12,000 km with Ciclo 10,000 gives a first occurrence of
        /// 22,000.
        /// </summary>
        private int? kmRealizado;
        public int? KmRealizado
        {
            get { return kmRealizado; }
            set
            {
                if (Nullable.Equals(kmRealizado, value))
                    return;
                kmRealizado = value;
                OnPropertyChanged(PropertyNames.KmRealizado);
            }
        }

        /// <summary>
        /// For "Dias" the rule adds Ciclo days to this value and keeps its time of day: work done
        /// on 10 Mar with Ciclo 30 gives 9 Apr.
        /// </summary>
        private DateTime? dataRealizada;
        public DateTime? DataRealizada
        {
            get { return dataRealizada; }
            set
            {
                if (Nullable.Equals(dataRealizada, value))
                    return;
                dataRealizada = value;
                OnPropertyChanged(PropertyNames.DataRealizada);
            }
        }

        private string observacoes;
        public string Observacoes
        {
            get { return observacoes; }
            set
            {
                if (String.Equals(observacoes, value, StringComparison.Ordinal))
                    return;
                observacoes = value;
                OnPropertyChanged(PropertyNames.Observacoes);
            }
        }

        /// <summary>
        /// Copies every field from the DTO, including nulls and TimeStamp. A partly filled DTO
        /// therefore clears the fields it leaves empty.
        /// </summary>
        public void Atualiza(ManutencaoAgendadaDTO manutencaoAgendadaDTO)
        {
            // Each assignment goes through its setter, so listeners get one notification per
            // changed field, in this order, and may see the entry partly updated in between.
            DataPrevista = manutencaoAgendadaDTO.DataPrevista;
            DataRealizada = manutencaoAgendadaDTO.DataRealizada;
            HorimetroPrevisto = manutencaoAgendadaDTO.HorimetroPrevisto;
            HorimetroRealizado = manutencaoAgendadaDTO.HorimetroRealizado;
            IdItemDeImobilizado = manutencaoAgendadaDTO.IdItemDeImobilizado;
            IdRegra = manutencaoAgendadaDTO.IdRegra;
            IdTipoDeManutencao = manutencaoAgendadaDTO.IdTipoDeManutencao;
            KmPrevisto = manutencaoAgendadaDTO.KmPrevisto;
            KmRealizado = manutencaoAgendadaDTO.KmRealizado;
            Observacoes = manutencaoAgendadaDTO.Observacoes;
            TimeStamp = manutencaoAgendadaDTO.TimeStamp;
            TipoDeCiclo = manutencaoAgendadaDTO.TipoDeCiclo;
        }
    }
}
