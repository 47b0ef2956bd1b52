/*
 * Holds an id and name pair that notifies listeners on change, using the same compare-then-notify
 * setters as the other proxies. It has no DataContract attributes, so it is not part of the
 * short-named data contracts defined alongside it.
 */
using System;
using System.ComponentModel;

#pragma warning disable 1591

namespace DataTransfer.Proxy
{
	/// <summary>
	/// Tag
	/// </summary>
	public class TagProxy : System.ComponentModel.INotifyPropertyChanged
	{
		private int id;
		private string nome;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public int Id {
			get {
				return this.id;
			}
			set {
				if ((this.id != value))
				{
					this.id = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
				}
			}
		}

		public string Nome {
			get {
				return this.nome;
			}
			set {
				if ((string.Equals(this.nome, value) == false))
				{
					this.nome = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Nome)));
				}
			}
		}

		/// <summary>
		/// Both setters call this only after storing the new value, so handlers read the updated
		/// property.
		/// </summary>
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, eventArgs);
		}
		}
}
