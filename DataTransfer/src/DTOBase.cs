/*
 * Base for data-transfer objects that raise INotifyPropertyChanged. Every raising path funnels
 * into the single virtual notify: the public Notify and NotifyAll, the many protected aliases, and
 * the Set and SetField helpers. Overriding notify therefore changes how all of them raise.
 * Entity_PropertyChanged lets one object mirror the Id and TimeStamp of another once it is
 * subscribed to that object's PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    [DataContract]
    public class DTOBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the event into a local once, so the null check and the call use the same delegate
        /// even if a handler unsubscribes in between. With no subscribers nothing happens.
        /// </summary>
        protected virtual void notify(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the member name from a lambda such as () =&gt; Nome, giving "Nome". A body that
        /// is not a plain member access, such as a method call, makes the cast throw
        /// InvalidCastException.
        /// </summary>
        protected string getPropertyName<T>(Expression<Func<T>> expression)
        {
            var body = (MemberExpression)expression.Body;
            return body.Member.Name;
        }

        /// <summary>
        /// Meant to be attached to another object's PropertyChanged. When the sender reports Id or
        /// TimeStamp, the value is read from the sender by reflection and written into the
        /// same-named property here. Other property names are ignored.
        /// </summary>
        public void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any failure is swallowed and leaves this object unchanged. That covers either type
            // lacking the property (GetProperty then returns null), a value of an incompatible
            // type, or a null sender.
            try
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        var novoValorId = sender.GetType().GetProperty("Id").GetValue(sender, null);
                        GetType().GetProperty("Id").SetValue(this, novoValorId, null);
                        break;
                    case "TimeStamp":
                        var novoValorTimeStamp = sender.GetType().GetProperty("TimeStamp").GetValue(sender, null);
                        GetType().GetProperty("TimeStamp").SetValue(this, novoValorTimeStamp, null);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Public entry so code outside the hierarchy can raise the event for a given name, since
        /// notify itself is protected.
        /// </summary>
        public void Notify(string propertyName)
        {
            notify(propertyName);
        }

        /// <summary>
        /// Raises one event per public property of the runtime type, inherited ones included, so a
        /// binding can refresh everything at once. The order is whatever GetProperties returns,
        /// which is not guaranteed.
        /// </summary>
        public void NotifyAll()
        {
            var propriedades = GetType().GetProperties();
            foreach (var propriedade in propriedades)
            {
                notify(propriedade.Name);
            }
        }

        // The other names under which the DTOs raise PropertyChanged, all joined to notify.
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => notify(propertyName);
        protected void OnPropertyChanged(PropertyChangedEventArgs e) => notify(e.PropertyName);
        /// <summary>
        /// Uses the enum member's name, so an enum value named like a property raises for that
        /// property.
        /// </summary>
        protected void OnPropertyChanged(Enum propertyName) => notify(propertyName.ToString());
        protected void NotifyPropertyChanged(string propertyName) => notify(propertyName);
        protected void NotifyPropertyChanged(PropertyChangedEventArgs e) => notify(e.PropertyName);
        protected void RaisePropertyChanged(string propertyName) => notify(propertyName);
        protected void RaisePropertyChanged(PropertyChangedEventArgs e) => notify(e.PropertyName);
        protected void Alterou(PropertyChangedEventArgs e) => notify(e.PropertyName);
        protected void InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgs e) => notify(e.PropertyName);
        protected void Changed(string propertyName) => notify(propertyName);
        protected void NotifyChanged(string propertyName) => notify(propertyName);
        protected void NotificarModificacaoDaPropriedade(string propertyName) => notify(propertyName);
        protected void NotifyOfPropertyChange(string propertyName) => notify(propertyName);
        protected void OnRaisePropertyChanged(string propertyName) => notify(propertyName);
        protected void SendPropertyChanged(string propertyName) => notify(propertyName);
        protected void SendPropertyChanging(string propertyName) => notify(propertyName);
        protected void Alterar(string propertyName) => notify(propertyName);
        protected void NotificaChange(string propertyName) => notify(propertyName);
        protected void NotificaAlteracao(string propertyName) => notify(propertyName);
        protected void NotificaAlteracaoDePropriedade(string propertyName) => notify(propertyName);
        protected void NotificarMudancaDePropriedade(string propertyName) => notify(propertyName);
        protected void PropriedadeFoiAlterada(string propertyName) => notify(propertyName);
        /// <summary>
        /// Takes a lambda such as o =&gt; Nome and raises for the accessed member. As with
        /// getPropertyName, any other body shape throws on the cast.
        /// </summary>
        protected void onPropertyChanged<T>(Expression<Func<object, T>> property) => notify(((MemberExpression)property.Body).Member.Name);

        /// <summary>
        /// Stores the value and raises PropertyChanged for each of the given names; the callers
        /// compare the old and new value first.
        /// </summary>
        protected void Set<T>(ref T field, T value, params PropertyChangedEventArgs[] changes)
        {
            // Stores unconditionally. With no arguments nothing is raised; with several, one event
            // is raised per name in the order given.
            field = value;
            foreach (var change in changes) notify(change.PropertyName);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for the property the lambda names, only when
        /// the value differs.
        /// </summary>
        protected void SetField<T>(ref T field, T value, Expression<Func<object, T>> property)
        {
            // The default comparer uses IEquatable<T> when the type implements it, else Equals.
            // For reference types without an override that means the same instance, and two nulls
            // count as equal; in those cases nothing is stored or raised.
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            onPropertyChanged(property);
        }

        protected bool observing = false;
    }
}
