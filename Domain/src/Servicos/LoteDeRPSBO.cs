/*
 * Holds the state of one batch of provisional service invoices as change-notifying properties and
 * refreshes it from a LoteDeRPSDTO. Atualiza is the only method that copies data in, and it goes
 * through the setters, so listeners hear only about fields whose values actually differ.
 */
using Constants.Enums;
using DataTransfer.DTO;
using Domain.interfaces;
using Newtonsoft.Json;
using System;
using System.Diagnostics;

namespace Domain.Servicos
{
    /// <summary>
    /// Batch of provisional service invoices sent to the tax authority. Every setter skips
    /// unchanged values, so OnPropertyChanged fires only on a real change.
    /// </summary>
    public class LoteDeRPSBO : BasicBO
    {
        public int IdEmpresa
        {
            get
            {
                return this.idEmpresa;
            }
            set
            {
                if (this.idEmpresa == value)
                    return;
                this.idEmpresa = value;
                this.OnPropertyChanged(JsonLabels.IdEmpresa);
            }
        }
        public int NumeroDoLote
        {
            get
            {
                return this.numeroDoLote;
            }
            set
            {
                if (this.numeroDoLote == value)
                    return;
                this.numeroDoLote = value;
                this.OnPropertyChanged(JsonLabels.NumeroDoLote);
            }
        }
        public DateTime? DataRecebimento
        {
            get
            {
                return this.dataRecebimento;
            }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against a date as
                // different, so clearing a date that is already empty raises nothing.
                if (Nullable.Equals<DateTime>(this.dataRecebimento, value))
                    return;
                this.dataRecebimento = value;
                this.OnPropertyChanged(JsonLabels.DataRecebimento);
            }
        }
        public string NumeroProtocolo
        {
            get
            {
                return this.numeroProtocolo;
            }
            set
            {
                // Ordinal comparison means a change of letter case alone still counts as a change
                // and raises the event.
                if (string.Equals(this.numeroProtocolo, value, StringComparison.Ordinal))
                    return;
                this.numeroProtocolo = value;
                this.OnPropertyChanged(JsonLabels.NumeroProtocolo);
            }
        }
        public int Situacao
        {
            get
            {
                return this.situacao;
            }
            set
            {
                if (this.situacao == value)
                    return;
                this.situacao = value;
                this.OnPropertyChanged(JsonLabels.Situacao);
            }
        }
        /// <summary>
        /// Backing fields are hidden from the debugger, so each value appears once, under its
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDoLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataRecebimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroProtocolo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int situacao;

        /// <summary>
        /// Copies every field of the DTO through the public setters rather than the fields, so each
        /// differing value raises its own notification and equal ones stay silent. The DTO must not
        /// be null, since its members are read without a check.
        /// </summary>
        public void Atualiza(LoteDeRPSDTO loteDTO)
        {
            this.DataRecebimento = loteDTO.DataRecebimento;
            this.IdEmpresa = loteDTO.IdEmpresa;
            this.NumeroDoLote = loteDTO.NumeroDoLote;
            this.NumeroProtocolo = loteDTO.NumeroProtocolo;
            this.Situacao = loteDTO.Situacao;
            // TimeStamp is copied as well, which keeps this object's version marker in step with
            // the DTO it was refreshed from.
            this.TimeStamp = loteDTO.TimeStamp;
        }
    }
}
