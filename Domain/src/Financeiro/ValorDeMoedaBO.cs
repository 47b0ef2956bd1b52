/*
 * Stores ValorCompra and ValorVenda for one currency (IdMoeda) on one Data. Each setter raises
 * OnPropertyChanged with its JsonLabels key when the value changes. Atualiza routes a DTO through
 * those setters.
 */
using System;
using System.Diagnostics;
using Constants.Enums;
using DataTransfer.DTO;
using System.Data.SqlClient;
using System.Data.Linq;
using Constants;
using DataTransfer;
using Infra;

namespace Domain.Financeiro

{
    public class ValorDeMoedaBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idMoeda;

        /// <summary>
        /// Each setter reports a change through OnPropertyChanged only when the value actually differs. Assigning
        /// the same value leaves the object unmarked.
        /// </summary>
        public int IdMoeda
        {
            get => this.idMoeda;
            set
            {
                int nb = this.idMoeda;
                if (nb == value)
                    return;
                this.idMoeda = value;
                this.OnPropertyChanged(JsonLabels.IdMoeda);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorCompra;

        public decimal ValorCompra
        {
            get => this.valorCompra;
            set
            {
                // Decimal.Equals compares numeric value and ignores scale. Setting 1.00 over a
                // stored 1.0 therefore returns early, keeping the old scale and raising no
                // notification.
                int semAlteracao = (Decimal.Equals(this.valorCompra, value) ? 1 : 0);
                if (semAlteracao != 0)
                    return;
                this.valorCompra = value;
                this.OnPropertyChanged(JsonLabels.ValorCompra);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorVenda;

      
        public decimal ValorVenda
        {
            get => this.valorVenda;
            set
            {
                // This applies the same value-only comparison as ValorCompra. An equal value with
                // a different scale neither replaces the stored one nor notifies.
                int semAlteracao = (Decimal.Equals(this.valorVenda, value) ? 1 : 0);
                if (semAlteracao != 0)
                    return;
                this.valorVenda = value;
                this.OnPropertyChanged(JsonLabels.ValorVenda);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime data;

        public DateTime Data
        {
            get => this.data;
            set
            {
                // DateTime.Equals compares ticks only. A value that differs only in DateTimeKind
                // counts as unchanged, so the stored Kind is kept.
                int semAlteracao = (DateTime.Equals(this.data, value) ? 1 : 0);
                if (semAlteracao != 0)
                    return;
                this.data = value;
                this.OnPropertyChanged(JsonLabels.Data);
            }
        }

        /// <summary>
        /// Copies every field from the DTO, including TimeStamp. Only the fields whose values
        /// differ trigger OnPropertyChanged.
        /// </summary>
        public void Atualiza(ValorDeMoedaDTO valorDeMoedaDTO)
        {
            this.Data = valorDeMoedaDTO.Data;
            this.IdMoeda = valorDeMoedaDTO.IdMoeda;
            // TimeStamp is set directly through the inherited property, not through a setter shown
            // here.
            this.TimeStamp = valorDeMoedaDTO.TimeStamp;
            this.ValorCompra = valorDeMoedaDTO.ValorCompra;
            this.ValorVenda = valorDeMoedaDTO.ValorVenda;
        }
    }
}
