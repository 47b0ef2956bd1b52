using Infra.TypeExtension;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoRelatorioDeEstoqueDTO : INotifyPropertyChanged
    {
		#region Campos
		DateTime dataReferencia;
		bool isListarItensSemSaldo;
		bool isIncluirComprasAReceber;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> idsLocaisDeArmazenagem;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> idsGruposDeEstoque;
		#endregion //Campos
		#region Propriedades

		public DateTime DataReferencia
		{
			get { return this.dataReferencia; }
			set
			{
				if (DateTime.Equals(this.dataReferencia, value))
					return;

				this.dataReferencia = value.ToUtc();
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DataReferencia);
			}
		}

		public bool IsListarItensSemSaldo
		{
			get { return this.isListarItensSemSaldo; }
			set
			{
				if (this.isListarItensSemSaldo == value)
					return;

				this.isListarItensSemSaldo = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IsListarItensSemSaldo);
			}
		}
		public bool IsIncluirComprasAReceber
		{
			get { return this.isIncluirComprasAReceber; }
			set
			{
				if (this.isIncluirComprasAReceber == value)
					return;

				this.isIncluirComprasAReceber = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IsIncluirComprasAReceber);
			}
		}
		public List<int> IdsLocaisDeArmazenagem
		{
			get { return this.idsLocaisDeArmazenagem; }
			set
			{
				if (object.Equals(this.idsLocaisDeArmazenagem, value))
					return ;
				this.idsLocaisDeArmazenagem = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdsLocaisDeArmazenagem);
			}
		}
		public List<int> IdsGruposDeEstoque
		{
			get { return this.idsGruposDeEstoque; }
			set
			{
				if (object.Equals(this.idsGruposDeEstoque, value))
					return ;
				this.idsGruposDeEstoque = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdsGruposDeEstoque);
			}
		}
		#endregion //Properties
		public static void Copia(FiltroDoRelatorioDeEstoqueDTO origem, FiltroDoRelatorioDeEstoqueDTO destino)
        {
			destino.DataReferencia = origem.DataReferencia;
			destino.IdsGruposDeEstoque = origem.IdsGruposDeEstoque.ToList();
			destino.IdsLocaisDeArmazenagem = origem.IdsLocaisDeArmazenagem.ToList();
			destino.IsListarItensSemSaldo = origem.IsListarItensSemSaldo;
			destino.IsIncluirComprasAReceber = origem.IsIncluirComprasAReceber;
        }
		public FiltroDoRelatorioDeEstoqueDTO Clona()
		{
			FiltroDoRelatorioDeEstoqueDTO copia = new FiltroDoRelatorioDeEstoqueDTO();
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
