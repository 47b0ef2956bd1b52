/*
 * Holds a field plot's code and name, its farm's name and its usable area. The auto-properties do
 * not raise the declared change event.
 */
using System.ComponentModel;

namespace DataTransfer.Proxy
{
	public class TalhaoProxy : INotifyPropertyChanged
	{
		public TalhaoProxy()
		{
		}

		public int Id { get; set; }

		public string Codigo { get; set; }

		public string Nome { get; set; }

		public string NomeDaFazenda { get; set; }

		public decimal AreaUtil { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
