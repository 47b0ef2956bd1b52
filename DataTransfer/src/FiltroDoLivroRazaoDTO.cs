using Infra.TypeExtension;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoLivroRazaoDTO : INotifyPropertyChanged
    {
		#region Campos
		DateTime dataInicial;
		DateTime dataFinal;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> idsEmpresas;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> idsContas;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool incluirTermosDeAberturaEEncerramento;
		#endregion //Campos
		#region Propriedades

		public DateTime DataInicial
		{
			get { return this.dataInicial; }
			set
			{
				if (DateTime.Equals(this.dataInicial, value))
					return ;
				this.dataInicial = value.ToUtc();
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DataInicial);
			}
		}

		public DateTime DataFinal
		{
			get { return this.dataFinal; }
			set
			{
				if (DateTime.Equals(this.dataFinal, value))
					return ;
				this.dataFinal = value.ToUtc();
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DataFinal);
			}
		}
		public List<int> IdsEmpresas
		{
			get { return this.idsEmpresas; }
			set
			{
				if (object.Equals(this.idsEmpresas, value))
					return ;
				this.idsEmpresas = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdsEmpresas);
			}
		}
		public List<int> IdsContas
		{
			get { return this.idsContas; }
			set
			{
				if (object.Equals(this.idsContas, value))
					return ;
				this.idsContas = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdsContas);
			}
		}
		public bool IncluirTermosDeAberturaEEncerramento
		{
			get { return this.incluirTermosDeAberturaEEncerramento; }
			set
			{
				if (this.incluirTermosDeAberturaEEncerramento == value)
					return ;
				this.incluirTermosDeAberturaEEncerramento = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IncluirTermosDeAberturaEEncerramento);
			}
		}
		#endregion //Properties

		public FiltroDoLivroRazaoDTO ()
        {
        }

		public static void Copia(FiltroDoLivroRazaoDTO origem, FiltroDoLivroRazaoDTO destino)
        {
			destino.DataInicial = origem.DataInicial;
			destino.DataFinal = origem.DataFinal;
			destino.IdsEmpresas = origem.IdsEmpresas.ToList();
			destino.IdsContas = origem.IdsContas.ToList();
        }
		public FiltroDoLivroRazaoDTO Clona()
		{
			FiltroDoLivroRazaoDTO copia = new FiltroDoLivroRazaoDTO();
			Copia(this, copia);
			return copia;
		}
		#region INotifyPropertyChanged

		[GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		public event PropertyChangedEventHandler PropertyChanged;

		[GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[DebuggerNonUserCode]
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged == null)
				return;
			propertyChanged(this, eventArgs);
		}
		#endregion //INotifyPropertyChanged
    }
}
