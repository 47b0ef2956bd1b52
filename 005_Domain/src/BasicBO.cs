using System;
using System.ComponentModel;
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
        public IdentificadorDTO Identificador => new IdentificadorDTO(Uid, Id, TimeStamp);
        private UsuarioBO usuarioDaSessao;
        public UsuarioBO UsuarioDaSessao
        {
            get
            {
                if (usuarioDaSessao != null) return usuarioDaSessao;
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

        protected virtual void notify(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
