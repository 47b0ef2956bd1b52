/*
 * Holds a balance reconciliation entry for a current account: the account id, the user id, an
 * optional date and the balance amount. Each setter stores its value and raises OnPropertyChanged
 * only when the value differs from the current one. Atualiza pulls the editable values from a
 * ConciliacaoDeSaldoDTO through those setters, so each real change is announced.
 */
using Constants.Enums;

namespace Domain.Financeiro
{
    using System;
    using DataTransfer.DTO;

    public class ConciliacaoDeSaldoBO : BasicBO
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int idContaCorrente;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int idUsuario;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime? data;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal saldo;
        public int IdContaCorrente
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaCorrente;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((this.idContaCorrente == value))
                {
                    return;
                }

                this.idContaCorrente = value;
                this.OnPropertyChanged(JsonLabels.IdContaCorrente);
            }
        }

        public int IdUsuario
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idUsuario;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((this.idUsuario == value))
                {
                    return;
                }

                this.idUsuario = value;
                this.OnPropertyChanged(JsonLabels.IdUsuario);
            }
        }

        public DateTime? Data
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.data;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Two nulls count as equal, so clearing a date that is already empty raises
                // nothing.
                if (Nullable.Equals(this.data, value))
                {
                    return;
                }

                this.data = value;
                this.OnPropertyChanged(JsonLabels.Data);
            }
        }

        public decimal Saldo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.saldo;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // decimal.Equals compares numeric value, not scale, so replacing 10.0m with 10.00m
                // is treated as unchanged and raises no notification.
                if (decimal.Equals(this.saldo, value))
                {
                    return;
                }

                this.saldo = value;
                this.OnPropertyChanged(JsonLabels.Saldo);
            }
        }


        /// <summary>
        /// Copies Data, IdContaCorrente and Saldo from the DTO in that order, each through its
        /// property, so only the fields whose values differ send a notification. IdUsuario is not
        /// touched and keeps whatever it held. A null DTO fails on the first read with a
        /// NullReferenceException.
        /// </summary>
        public void Atualiza(ConciliacaoDeSaldoDTO conciliacaoDTO)
        {
            this.Data = conciliacaoDTO.Data;
            this.IdContaCorrente = conciliacaoDTO.IdContaCorrente;
            this.Saldo = conciliacaoDTO.Saldo;
        }
    }
}
