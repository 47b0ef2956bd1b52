using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    [DataContract]
    public class DTOBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void notify(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Works only with a lambda whose body is a member access, such as () =&gt; Prop. Any other
        /// body makes the cast throw InvalidCastException.
        /// </summary>
        protected string getPropertyName<T>(Expression<Func<T>> expression)
        {
            var body = (MemberExpression)expression.Body;
            return body.Member.Name;
        }

        /// <summary>
        /// Copies Id or TimeStamp from the sender onto this object by reflection when the sender
        /// reports a change. Both sides must expose a readable and writable property with that
        /// exact name. Any failure, such as a missing property or a type mismatch, is swallowed and
        /// leaves this object unchanged.
        /// </summary>
        public void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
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

        public void Notify(string propertyName)
        {
            notify(propertyName);
        }

        /// <summary>
        /// Raises PropertyChanged once for every public property, including computed ones, so
        /// listeners refresh everything after a bulk load.
        /// </summary>
        public void NotifyAll()
        {
            var propriedades = GetType().GetProperties();
            foreach (var propriedade in propriedades)
            {
                notify(propriedade.Name);
            }
        }

        protected bool observing = false;
    }
}
