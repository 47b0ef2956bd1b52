/*
 * Holds a selectable id and name pair, with change notification woven in by PropertyChanged.
 */
using PropertyChanged;

namespace DataTransfer.Proxy
{
    [AddINotifyPropertyChangedInterface]
    public class FazendaProxy
    {
        public int Id { get; set; }

        public string Nome { get; set; }

        public bool IsChecked { get; set; }
    }
}
