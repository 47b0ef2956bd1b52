using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Domain.selectable
{
    /// <summary> A binding list of SelectableItem, read back as the selected ids or captions. </summary>
    public class SelectableList : BindingList<SelectableItem>
    {
        public List<int> SelectedIds()
        {
            return this.Where(item => item.Selected).Select(item => item.Id).ToList();
        }

        public string SelectedCaptions(string separator)
        {
            return string.Join(separator, this.Where(item => item.Selected).Select(item => item.Caption));
        }
    }
}
