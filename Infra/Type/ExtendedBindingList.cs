using System.ComponentModel;

namespace Infra.Type
{
    /// <summary>
    /// A BindingList that also takes items through AddItem.
    /// </summary>
    public class ExtendedBindingList<T> : BindingList<T>
    {
        public void AddItem(T item) => Add(item);
    }
}
