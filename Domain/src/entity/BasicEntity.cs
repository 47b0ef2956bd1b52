using System;
using System.ComponentModel;
using System.Dynamic;
using Infra.Type;

namespace Domain.entity
{
    /// <summary>
    /// Base of the LINQ to SQL entities: the identity key (Id) and the row version (TimeStamp),
    /// both mapped by each entity, and the change notice the entities raise after a value changes.
    /// It does not implement INotifyPropertyChanging: no entity raises a notice before a change,
    /// so LINQ to SQL compares each entity with the copy it took when it loaded it.
    /// </summary>
    public abstract class BasicEntity : INotifyPropertyChanged
    {
        public abstract int Id { get; set; }
        public abstract byte[] TimeStamp { get; set; }

        /// <summary> Edit state of the row on the client (new, changed, removed); not a column. </summary>
        public State State { get; set; }

        public virtual string Caption => ToString();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);
        protected void OnPropertyChanged(string propertyName) => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        // The other names under which the entities raise the same notice.
        protected void SendPropertyChanged(string propertyName) => OnPropertyChanged(propertyName);
        protected void RaisePropertyChanged(string propertyName) => OnPropertyChanged(propertyName);
        protected void NotifyPropertyChanged(string propertyName) => OnPropertyChanged(propertyName);
        protected void NotifyPropertyChanging(string propertyName) => OnPropertyChanged(propertyName);
        protected void BasicPCh(string propertyName) => OnPropertyChanged(propertyName);
        protected void Disparar(string propertyName) => OnPropertyChanged(propertyName);
        protected void SendMessages(string propertyName) => OnPropertyChanged(propertyName);
        protected void NotifyPropertyChanged(Func<dynamic, object> property) => OnPropertyChanged(NomeDoMembro.De(property));

        /// <summary> Records the member that a lambda such as e => e.Valor reads, so that it can be notified by name. </summary>
        private class NomeDoMembro : DynamicObject
        {
            private string nome;
            public override bool TryGetMember(GetMemberBinder binder, out object result) { nome = binder.Name; result = null; return true; }
            public static string De(Func<dynamic, object> property) { var n = new NomeDoMembro(); property(n); return n.nome; }
        }
    }
}
