/*
 * Holds a service order's billing notice: the order and user ids, the notice's date and time, and
 * an optional processing time, plus Id and TimeStamp overridden from BasicBO. Each setter compares
 * the new value with its backing field and, when different, stores it and raises OnPropertyChanged
 * with the matching PropertyNames entry.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Domain;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.Vendas;
using Domain.interfaces;
using DataTransfer.DTO;
using System.Linq.Expressions;

namespace Domain.Frotas
{
    /// <summary>
    /// Billing notice record for a service order. Setters notify only on a real change.
    /// </summary>
    public class AvisoDeFaturamentoDeOrdemDeServicoFrotasBO : BasicBO
    {
		/// <summary>
		/// Hides the backing field from debugger variable windows, so only the property shows
		/// there.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Id;
        public override int Id { 
            get{ return this._Id; } 
            set
            {
				if(this._Id == value) return;
                _Id = value;
                // The field is written before the event is raised, so a handler reading Id already
                // sees the new value.
                this.OnPropertyChanged(PropertyNames.Id);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] _TimeStamp;
        public override Byte[] TimeStamp { 
            get{ return this._TimeStamp; } 
            set
            {
				// Arrays are compared by reference, so a new array with equal content is still
				// reported as changed.
				if(Object.Equals(this._TimeStamp, value)) return;
                _TimeStamp = value;
                this.OnPropertyChanged(PropertyNames.TimeStamp);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdOrdemDeServico;
        public int IdOrdemDeServico { 
            get{ return this._IdOrdemDeServico; } 
            set
            {
				if(this._IdOrdemDeServico == value) return;
                _IdOrdemDeServico = value;
                this.OnPropertyChanged(PropertyNames.IdOrdemDeServico);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DataEHora;
        public DateTime DataEHora { 
            get{ return this._DataEHora; } 
            set
            {
				// DateTime.Equals compares ticks only, so changing just the Kind with the same
				// ticks raises no notification.
				if(DateTime.Equals(this._DataEHora, value)) return;
                _DataEHora = value;
                this.OnPropertyChanged(PropertyNames.DataEHora);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdUsuario;
        public int IdUsuario { 
            get{ return this._IdUsuario; } 
            set
            {
				if(this._IdUsuario == value) return;
                _IdUsuario = value;
                this.OnPropertyChanged(PropertyNames.IdUsuario);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime? _DataEHoraDoProcessamento;
        public DateTime? DataEHoraDoProcessamento { 
            get{ return this._DataEHoraDoProcessamento; } 
            set
            {
				// Nullable.Equals treats two nulls as equal, so clearing an unset processing time
				// raises nothing, while null versus a value counts as a change.
				if(Nullable.Equals(this._DataEHoraDoProcessamento, value)) return;
                _DataEHoraDoProcessamento = value;
                this.OnPropertyChanged(PropertyNames.DataEHoraDoProcessamento);
            }
		}
	}
}
