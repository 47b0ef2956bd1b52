/*
 * Holds the data of one cobertura record: animal id, cobertura date, touro name and an optional
 * pesagem/vacinação id. Each setter returns early when the new value equals the stored one.
 * Otherwise it stores the value and reports the property name through Atualizou, inherited from
 * BasicBO. The DebuggerBrowsable attributes hide the backing fields, so a debugger shows only the
 * properties.
 */
using System;
using Domain;
using System.Diagnostics;

namespace Domain.Pecuaria
{
    public class CoberturaBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdAnimal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DataDaCobertura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeDoTouro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdPesagemVacinacao;

        public int IdAnimal
        {
            get => _IdAnimal;
            set
            {
                if (_IdAnimal == value)
                    return;

                _IdAnimal = value;
                Atualizou(PropertyNames.IdAnimal);
            }
        }

        public DateTime DataDaCobertura
        {
            get => _DataDaCobertura;
            set
            {
                // DateTime.Equals compares the tick values only, so two dates at the same instant
                // with different Kind count as unchanged.
                if (_DataDaCobertura.Equals(value))
                    return;

                _DataDaCobertura = value;
                Atualizou(PropertyNames.DataDaCobertura);
            }
        }

        public string NomeDoTouro
        {
            get => _NomeDoTouro;
            set
            {
                // The comparison is ordinal and case-sensitive, so "Touro" to "touro" counts as a
                // change, while null to null does not.
                if (string.Equals(_NomeDoTouro, value, StringComparison.Ordinal))
                    return;

                _NomeDoTouro = value;
                Atualizou(PropertyNames.NomeDoTouro);
            }
        }

        public int? IdPesagemVacinacao
        {
            get => _IdPesagemVacinacao;
            set
            {
                // Lifted nullable equality treats null == null as equal and null versus any number
                // as different, so clearing or setting the id both notify.
                if (_IdPesagemVacinacao == value)
                    return;

                _IdPesagemVacinacao = value;
                Atualizou(PropertyNames.IdPesagemVacinacao);
            }
        }
    }
}
