using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;

namespace DataTransfer.DTO
{
	public class PerfilDTO : INotifyPropertyChanged
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int id;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] timeStamp;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nome;

		[field: NonSerialized]
		[GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		public event PropertyChangedEventHandler PropertyChanged;

		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				if (id != value)
				{
					id = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}
		}

		public byte[] TimeStamp
		{
			get
			{
				return timeStamp;
			}
			set
			{
				if (!object.Equals(timeStamp, value))
				{
					timeStamp = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
				}
			}
		}

		public string Nome
		{
			get
			{
				return nome;
			}
			set
			{
				if (!string.Equals(nome, value, StringComparison.Ordinal))
				{
					nome = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
				}
			}
		}

		public static void Copia(PerfilDTO origem, PerfilDTO destino)
		{
			destino.Id = origem.Id;
			destino.Nome = origem.Nome;
			destino.TimeStamp = origem.TimeStamp;
		}

		public PerfilDTO Clona()
		{
			PerfilDTO perfilDTO = new PerfilDTO();
			Copia(this, perfilDTO);
			return perfilDTO;
		}

		[GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[DebuggerNonUserCode]
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			this.PropertyChanged?.Invoke(this, eventArgs);
		}
	}
}
