using System.ComponentModel;

namespace Domain.selectable
{
    /// <summary>
    /// One entry of a selection list: id and caption shown to the user, whether it is selected,
    /// and the record it stands for (Objeto) plus a free Tag.
    /// </summary>
    public class SelectableItem : INotifyPropertyChanged
    {
        private bool selected;

        public int Id { get; set; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public object Objeto { get; set; }

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value) return;
                selected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
