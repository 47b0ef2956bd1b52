/*
 * Serves as an abstract base for business objects that raise change notices, carry an identity
 * (Uid, Id, TimeStamp) and reach a repository. Every notice ends in the single virtual notify
 * method, which fires PropertyChanged, whichever of the many helper names is called. A BasicBO can
 * mirror a BasicEntity: hooking EntityChanged to the entity's PropertyChanged copies a new Id or
 * TimeStamp across and notifies the BO's own listeners. The session user is fetched lazily through
 * the repository and cached, so Repositorio must be set before UsuarioDaSessao can return a user.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq.Expressions;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.entity;
using Domain.interfaces;
using MobileDataTransfer.DTO;
using Newtonsoft.Json;

namespace Domain
{
    /// <summary>
    /// Opt-in serialisation writes only members marked JsonProperty, so JSON carries just Id and
    /// TimeStamp; Uid, repository and session user stay out.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public abstract class BasicBO : INotifyPropertyChanged
    {
        /// <summary>
        /// Protected, so code in the class hierarchy can write it directly, as the session user
        /// getter does; a direct write raises no Repositorio notice, unlike the property setter.
        /// </summary>
        protected IRepositorio repositorio;
        private Guid uid;
        private int id;
        private byte[] timeStamp;

        public Guid Uid { get { return uid; } set { uid = value; notify(nameof(Uid)); } }
        [JsonProperty]
        public virtual int Id { get { return id; } set { id = value; notify(nameof(Id)); } }
        [JsonProperty]
        public virtual byte[] TimeStamp { get { return timeStamp; } set { timeStamp = value; notify(nameof(TimeStamp)); } }

        public IRepositorio Repositorio { get { return repositorio; } set { repositorio = value; notify(nameof(Repositorio)); } }
        /// <summary>
        /// A new IdentificadorDTO is built on each read from the current three values, so a copy
        /// taken earlier does not follow later changes.
        /// </summary>
        public IdentificadorDTO Identificador => new IdentificadorDTO(Uid, Id, TimeStamp);
        private UsuarioBO usuarioDaSessao;
        public UsuarioBO UsuarioDaSessao
        {
            get
            {
                // A cached user is returned even if Repositorio has been replaced since it was
                // fetched.
                if (usuarioDaSessao != null) return usuarioDaSessao;
                // Without a repository nothing is looked up and nothing is cached.
                if (repositorio == null) return null;
                // The first non-null result is cached; a null result is not, so the lookup runs
                // again on the next read.
                usuarioDaSessao = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                if (usuarioDaSessao == null) return null;
                // The session user gets this repository so its own lookups can work.
                usuarioDaSessao.repositorio = repositorio;
                return usuarioDaSessao;
            }
        }

        /// <summary>
        /// Sender must be a BasicEntity, or the cast yields null and reading Id throws.
        /// </summary>
        public void EntityChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Id and TimeStamp are copied from the entity; any other property name falls to
            // default and is ignored.
            switch (e.PropertyName)
            {
                case nameof(Id):
                    Id = (sender as BasicEntity).Id;
                    notify(nameof(Id));
                    break;
                case nameof(TimeStamp):
                    TimeStamp = (sender as BasicEntity).TimeStamp;
                    notify(nameof(TimeStamp));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The ?. call does nothing when no handler is attached. Because this method is virtual, an
        /// override here changes the behaviour of every helper below at once, since each one
        /// forwards here.
        /// </summary>
        protected virtual void notify(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        public event PropertyChangedEventHandler PropertyChanged;

        // The other names under which the parts raise a change notice; all of them go to notify.
        protected internal void OnPropertyChanged(string propertyName) => notify(propertyName);
        /// <summary>
        /// Raises the first name, then each of the rest in order; for example ("Total", "Valor",
        /// "Desconto") gives three notices, Total first.
        /// </summary>
        protected internal void OnPropertyChanged(string propertyName, params string[] propertyNames) { notify(propertyName); NotifyPropertyChanged(propertyNames); }
        protected internal void OnPropertyChanged(PropertyChangedEventArgs e) => notify(e.PropertyName);
        protected internal void Changed(string propertyName) => notify(propertyName);
        protected internal void notifica(string propertyName) => notify(propertyName);
        protected internal void OnPropertyValueChanged(string propertyName) => notify(propertyName);
        protected internal void OnPropertyUpdate(string propertyName) => notify(propertyName);
        protected internal void AdicionaPropriedadeModificada(string propertyName) => notify(propertyName);
        protected internal void FoiAlterado(string propertyName) => notify(propertyName);
        protected internal void TriggerPropertyChanged(string propertyName) => notify(propertyName);
        protected internal void emitePropertyChanged(string propertyName) => notify(propertyName);
        protected internal void NotificaPropriedadeAlterada(string propertyName) => notify(propertyName);
        protected internal void atualizaPropriedade(string propertyName) => notify(propertyName);
        protected internal void Notifique(string propertyName) => notify(propertyName);
        protected internal void onPropertyChanged(string propertyName) => notify(propertyName);
        protected internal void RegistraMudancaDePropriedade(string propertyName) => notify(propertyName);
        protected internal void NotifyChanged(string propertyName) => notify(propertyName);
        protected internal void AtualizaPropriedade(string propertyName) => notify(propertyName);
        protected internal void NotificaAlteracao(string propertyName) => notify(propertyName);
        protected internal void PropertyHasChanged(string propertyName) => notify(propertyName);
        protected internal void Notificar(string propertyName) => notify(propertyName);
        protected internal void Disparar(string propertyName) => notify(propertyName);
        protected internal void AoModificar(string propertyName) => notify(propertyName);
        protected internal void ModificarPror(string propertyName) => notify(propertyName);
        protected internal void OnAfterChange(string propertyName) => notify(propertyName);
        protected internal void Notify(string propertyName) => notify(propertyName);
        protected internal void Lembrar(string propertyName) => notify(propertyName);
        protected internal void SendPropertyChanged(string propertyName) => notify(propertyName);
        protected internal void EnviaAviso(string propertyName) => notify(propertyName);
        protected internal void Atualizou(string propertyName) => notify(propertyName);
        protected internal void AoAlterarValor(string propertyName) => notify(propertyName);
        protected internal void RaisePropertyChanged(string propertyName) => notify(propertyName);
        protected internal void NotifyOfPropertyChange(string propertyName) => notify(propertyName);
        /// <summary>
        /// Names are raised one at a time in array order. An empty call raises nothing, and passing
        /// a null array makes the foreach throw NullReferenceException.
        /// </summary>
        protected internal void NotifyPropertyChanged(params string[] propertyNames) { foreach (var n in propertyNames) notify(n); }
        protected internal void NotifyChange(params string[] propertyNames) { foreach (var n in propertyNames) notify(n); }
        protected internal void SetPropertyChanged(params string[] propertyNames) { foreach (var n in propertyNames) notify(n); }
        protected internal void RaisePropertiesChanged(params string[] propertyNames) { foreach (var n in propertyNames) notify(n); }
        /// <summary>
        /// The lambda body must be a bare member access: () =&gt; Valor gives "Valor". Any other
        /// body makes the cast throw InvalidCastException.
        /// </summary>
        protected internal void RaisePropertyChanged<T>(Expression<Func<T>> property) => notify(((MemberExpression)property.Body).Member.Name);
        /// <summary>
        /// The lambda runs against a recorder object, not against this instance, so x =&gt; x.Valor
        /// yields "Valor" without reading any real value.
        /// </summary>
        protected internal void NotifyOfPropertyChange(Func<dynamic, object> property) => notify(NomeDoMembro.De(property));
        protected internal void Actualize(Func<dynamic, object> property) => notify(NomeDoMembro.De(property));
        protected internal void Notifica(Func<dynamic, object> property) => notify(NomeDoMembro.De(property));

        /// <summary> Records the member that a lambda such as x => x.Valor reads, so that it can be notified by name. </summary>
        private class NomeDoMembro : DynamicObject
        {
            /// <summary>
            /// Holds the last member name read. It stays null if the lambda reads no member, and
            /// then null is the name that gets notified.
            /// </summary>
            private string nome;
            /// <summary>
            /// Returning true with a null result lets a single read succeed. A chained read such as
            /// x =&gt; x.A.B then reads B on null and throws at runtime.
            /// </summary>
            public override bool TryGetMember(GetMemberBinder binder, out object result) { nome = binder.Name; result = null; return true; }
            /// <summary>
            /// A new recorder is made for each call, so names read in separate calls never mix.
            /// </summary>
            public static string De(Func<dynamic, object> property) { var n = new NomeDoMembro(); property(n); return n.nome; }
        }
    }
}
