/*
 * Carries an Id, an IdContaCorrente, a Data date and a decimal Saldo as an object that raises
 * PropertyChanged when a setter stores a different value. Each property writes its backing field
 * and then reports through RaisePropertyChanged with a PropertyChangedEventArgsCache member, so
 * unchanged assignments raise nothing. No data contract attributes are applied to this type or its
 * members.
 */
#pragma warning disable 1591

namespace DataTransfer.Proxy
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	public class ConciliacaoDeSaldoProxy : INotifyPropertyChanged
	{
    
		public ConciliacaoDeSaldoProxy()
		{
		}

		#region PropertyChanged;
		[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[field: System.NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[global::System.Diagnostics.DebuggerNonUserCode]
		protected void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
		{
			// The local copy means a handler unsubscribing between the check and the call cannot
			// leave a null delegate to invoke.
			var propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, eventArgs);
			}
		}
		#endregion

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Id;
    	
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _IdContaCorrente;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.DateTime _Data;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal _Saldo;

		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this._Id = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}
		}

		public int IdContaCorrente
		{
			get
			{
				return this._IdContaCorrente;
			}
			set
			{
				if ((this._IdContaCorrente != value))
				{
					this._IdContaCorrente = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdContaCorrente);
				}
			}
		}

		public System.DateTime Data
		{
			get
			{
				return this._Data;
			}
			set
			{
				// DateTime.Equals compares ticks only, so changing just the Kind of an otherwise
				// equal date raises no event and keeps the old Kind.
				if ((System.DateTime.Equals(this._Data, value) != true))
				{
					this._Data = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Data);
				}
			}
		}

		public decimal Saldo
		{
			get
			{
				return this._Saldo;
			}
			set
			{
				// decimal.Equals compares numeric value, so assigning 10.00m over 10.0m counts as
				// no change. The stored value keeps its old scale, and no event is raised.
				if ((decimal.Equals(this._Saldo, value) != true))
				{
					this._Saldo = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Saldo);
				}
			}
		}
	}
}
#pragma warning restore 1591
