/*
 * Holds one asset's maintenance rule: the kind of cycle it counts in (days, hours or km), the
 * length of that cycle, and the starting points from which the schedule is computed. Each setter
 * stores the new value and raises a property-change notification only when the value differs.
 * Strings are compared ordinally and nullable fields with Nullable.Equals. One Atualiza overload
 * loads the rule from a DTO, and the other moves its starting point forward after a maintenance
 * has been done.
 */
using System;
using DataTransfer.DTO;

namespace Domain.Frota
{
    public class RegraDeManutencaoBO : BasicBO
    {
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
        /// The scheduling service reads this as "Dias", "Horas" or "Km", and any other value makes
        /// it produce no entry for this rule.
        /// </summary>
        private string tipoDeCiclo;
        public string TipoDeCiclo
        {
            get { return tipoDeCiclo; }
            set
            {
                if (String.Equals(tipoDeCiclo, value, StringComparison.Ordinal))
                    return;
                tipoDeCiclo = value;
                OnPropertyChanged(PropertyNames.TipoDeCiclo);
            }
        }

        /// <summary>
        /// Step size in the unit that TipoDeCiclo names: days added to a date, or units added to a
        /// meter value.
        /// </summary>
        private int ciclo;
        public int Ciclo
        {
            get { return ciclo; }
            set
            {
                if (ciclo == value)
                    return;
                ciclo = value;
                OnPropertyChanged(PropertyNames.Ciclo);
            }
        }

        /// <summary>
        /// When null, scheduling counts hours from 0. Only the starting field that matches
        /// TipoDeCiclo is read.
        /// </summary>
        private int? horasPrimeiraOcorrencia;
        public int? HorasPrimeiraOcorrencia
        {
            get { return horasPrimeiraOcorrencia; }
            set
            {
                if (Nullable.Equals(horasPrimeiraOcorrencia, value))
                    return;
                horasPrimeiraOcorrencia = value;
                OnPropertyChanged(PropertyNames.HorasPrimeiraOcorrencia);
            }
        }

        private int? kmPrimeiraOcorrencia;
        public int? KmPrimeiraOcorrencia
        {
            get { return kmPrimeiraOcorrencia; }
            set
            {
                if (Nullable.Equals(kmPrimeiraOcorrencia, value))
                    return;
                kmPrimeiraOcorrencia = value;
                OnPropertyChanged(PropertyNames.KmPrimeiraOcorrencia);
            }
        }

        /// <summary>
        /// When null, scheduling starts from today.
        /// </summary>
        private DateTime? dataPrimeiraOcorrencia;
        public DateTime? DataPrimeiraOcorrencia
        {
            get { return dataPrimeiraOcorrencia; }
            set
            {
                if (Nullable.Equals(dataPrimeiraOcorrencia, value))
                    return;
                dataPrimeiraOcorrencia = value;
                OnPropertyChanged(PropertyNames.DataPrimeiraOcorrencia);
            }
        }

        private bool isAtiva;
        public bool IsAtiva
        {
            get { return isAtiva; }
            set
            {
                if (isAtiva == value)
                    return;
                isAtiva = value;
                OnPropertyChanged(PropertyNames.IsAtiva);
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
        /// Copies every field from the DTO, TimeStamp included. Because each setter compares before
        /// storing, notifications fire only for fields whose value actually changes.
        /// </summary>
        public void Atualiza(RegraDeManutencaoDTO dto)
        {
            Ciclo = dto.Ciclo;
            DataPrimeiraOcorrencia = dto.DataPrimeiraOcorrencia;
            HorasPrimeiraOcorrencia = dto.HorasPrimeiraOcorrencia;
            IdItemDeImobilizado = dto.IdItemDeImobilizado;
            IdTipoDeManutencao = dto.IdTipoDeManutencao;
            IsAtiva = dto.IsAtiva;
            KmPrimeiraOcorrencia = dto.KmPrimeiraOcorrencia;
            Observacoes = dto.Observacoes;
            TipoDeCiclo = dto.TipoDeCiclo;
            TimeStamp = dto.TimeStamp;
        }

        /// <summary>
        /// Moves this rule's starting point to the realized value plus one Ciclo, so the next
        /// schedule is computed from the work actually done. Example: for Km, a KmRealizado of
        /// 12000 with Ciclo 5000 sets KmPrimeiraOcorrencia to 17000.
        /// </summary>
        public void Atualiza(ManutencaoAgendadaBO manutencaoAgendada)
        {
            // The branch is chosen by the maintenance's own TipoDeCiclo, which the service copies
            // from the rule. A value that matches no case leaves the rule unchanged.
            switch (manutencaoAgendada.TipoDeCiclo)
            {
                case "Dias":
                    {
                        // Without a realized date the rule is left as it was; the Horas and Km
                        // branches do the same for their realized values.
                        if (!manutencaoAgendada.DataRealizada.HasValue) return;

                        var dataRealizada = manutencaoAgendada.DataRealizada.Value;

                        // Example: work done on day 0 with Ciclo 30 gives a new anchor of day 30.
                        // If that day has already passed, GeraProximaManutencao steps on from it.
                        this.DataPrimeiraOcorrencia = dataRealizada.AddDays(this.Ciclo);
                        break;
                    }
                case "Horas":
                    {
                        if (!manutencaoAgendada.HorimetroRealizado.HasValue) return;
                        this.HorasPrimeiraOcorrencia  = manutencaoAgendada.HorimetroRealizado.Value + this.Ciclo;
                        break;
                    }
                case "Km":
                    {
                        if (!manutencaoAgendada.KmRealizado.HasValue) return;
                        this.KmPrimeiraOcorrencia = manutencaoAgendada.KmRealizado.Value + this.Ciclo;
                        break;
                    }
            }
        }
    }
}
