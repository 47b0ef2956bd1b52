/*
 * Holds one record with a creation time, a user id, an origin name and id, a class name, a text
 * payload and an optional processing time. Every property setter returns early when the new value
 * equals the stored one; otherwise it stores the value and raises OnPropertyChanged with the
 * matching PropertyNames entry. Listeners therefore hear only of real changes, and the backing
 * fields are hidden from the debugger view.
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
    public class EventoDeIntegracaoFrotasBO : BasicBO
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Id;
        /// <summary>
        /// Id and TimeStamp override BasicBO members, so code that works with BasicBO reads these
        /// fields and gets the same notifications.
        /// </summary>
        public override int Id { 
            get{ return this._Id; } 
            set
            {
				if(this._Id == value) return;
                _Id = value;
                this.OnPropertyChanged(PropertyNames.Id);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] _TimeStamp;
        public override Byte[] TimeStamp { 
            get{ return this._TimeStamp; } 
            set
            {
				// Object.Equals on byte arrays compares references, so assigning a new array with
				// the same bytes still counts as a change and notifies.
				if(Object.Equals(this._TimeStamp, value)) return;
                _TimeStamp = value;
                this.OnPropertyChanged(PropertyNames.TimeStamp);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DataEHoraDaCriacao;
        public DateTime DataEHoraDaCriacao { 
            get{ return this._DataEHoraDaCriacao; } 
            set
            {
				// DateTime.Equals compares ticks only, so a value differing just in Kind is
				// treated as unchanged.
				if(DateTime.Equals(this._DataEHoraDaCriacao, value)) return;
                _DataEHoraDaCriacao = value;
                this.OnPropertyChanged(PropertyNames.DataEHoraDaCriacao);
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
		private String _Origem;
        public String Origem { 
            get{ return this._Origem; } 
            set
            {
				// The ordinal comparison makes a change in letter case alone count as a new value.
				if(String.Equals(this._Origem, value, StringComparison.Ordinal)) return;
                _Origem = value;
                this.OnPropertyChanged(PropertyNames.Origem);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdOrigem;
        public int IdOrigem { 
            get{ return this._IdOrigem; } 
            set
            {
				if(this._IdOrigem == value) return;
                _IdOrigem = value;
                this.OnPropertyChanged(PropertyNames.IdOrigem);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _Classe;
        public String Classe { 
            get{ return this._Classe; } 
            set
            {
				if(String.Equals(this._Classe, value, StringComparison.Ordinal)) return;
                _Classe = value;
                this.OnPropertyChanged(PropertyNames.Classe);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _Dados;
        public String Dados { 
            get{ return this._Dados; } 
            set
            {
				if(String.Equals(this._Dados, value, StringComparison.Ordinal)) return;
                _Dados = value;
                this.OnPropertyChanged(PropertyNames.Dados);
            }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime? _DataEHoraDoProcessamento;
        public DateTime? DataEHoraDoProcessamento { 
            get{ return this._DataEHoraDoProcessamento; } 
            set
            {
				// Nullable.Equals treats two nulls as equal, so clearing an already-null time
				// raises nothing.
				if(Nullable.Equals(this._DataEHoraDoProcessamento, value)) return;
                _DataEHoraDoProcessamento = value;
                this.OnPropertyChanged(PropertyNames.DataEHoraDoProcessamento);
            }
		}
	}
}
