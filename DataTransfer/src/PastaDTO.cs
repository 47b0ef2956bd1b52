/*
 * Holds one folder record: its id, a timestamp byte array, an optional parent id, a name and a
 * list of per-user permission entries, each setter raising PropertyChanged only on a real change.
 * IdsPermissoes is rebuilt from the permission list on every read, so the Permissoes setter
 * announces both. Permissao carries one entry with its own notification. Its handler,
 * EntityChanged, copies another object's Id whenever that object reports an Id change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace DataTransfer.DTO
{
    public class PastaDTO : INotifyPropertyChanged
    {
        #region campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idPasta;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Permissao> permissoes;

        #endregion

        #region getters e setters

        public int Id
        {
            get { return id; }

            set
            {
                if (id == value) return;
                id = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }

        public byte[] TimeStamp
        {
            get { return timeStamp; }

            set
            {
                // Arrays compare by reference here, so a new array holding identical bytes still
                // counts as a change and raises the event.
                if (Equals(timeStamp, value)) return;
                timeStamp = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
            }
        }

        public int? IdPasta
        {
            get { return idPasta; }

            set
            {
                // Boxed nullable comparison: null equals null, but null and 0 differ, so moving
                // between them raises the event.
                if (Equals(idPasta, value)) return;
                idPasta = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IdPasta);
            }
        }

        public string Nome
        {
            get { return nome; }

            set
            {
                if (String.Equals(nome, value, StringComparison.Ordinal)) return;
                nome = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
            }
        }

        public List<Permissao> Permissoes
        {
            get { return permissoes; }

            set
            {
                if (Equals(permissoes, value)) return;
                permissoes = value;
                // IdsPermissoes is derived from this list, so its listeners are told first, then
                // those of Permissoes.
                OnPropertyChanged(PropertyChangedEventArgsCache.IdsPermissoes);
                OnPropertyChanged(PropertyChangedEventArgsCache.Permissoes);
            }
        }

        public List<int> IdsPermissoes
        {
            get
            {
                // A null list yields a new empty list, so readers never get null.
                if (Permissoes == null) return new List<int>();

                // Keeps authorised entries with a non-zero Id, in list order and with duplicates
                // kept. For example, (Id 0, authorised), (5, authorised) and (7, not authorised)
                // give [5]. Toggling Autorizado on an entry does not raise IdsPermissoes here.
                return Permissoes.Where(u => u.Id != 0 && u.Autorizado)
                                 .Select(u => u.Id)
                                 .ToList();
            }
        }
        #endregion

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }

        public class Permissao : INotifyPropertyChanged
        {
            #region campos

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool autorizado;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idUsuario;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nome;
            #endregion

            #region getters e setters

            public bool Autorizado
            {
                get { return autorizado; }

                set
                {
                    if (autorizado == value) return;
                    autorizado = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Autorizado);
                }
            }

            public int Id
            {
                get { return id; }

                set
                {
                    if (id == value) return;
                    id = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }

            public int IdUsuario
            {
                get { return idUsuario; }

                set
                {
                    if (idUsuario == value) return;
                    idUsuario = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdUsuario);
                }
            }

            public string Nome
            {
                get { return nome; }

                set
                {
                    if (String.Equals(nome, value, StringComparison.Ordinal)) return;
                    nome = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }
            #endregion
            
            /// <summary>
            /// Meant for another object's PropertyChanged. When that object reports "Id", its Id
            /// property is read by reflection and passed through the setter here, which raises this
            /// entry's own Id event only if the value differs. Other property names are ignored,
            /// and the match is exact and case-sensitive.
            /// </summary>
            public void EntityChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // The sender must expose a public Id property holding an int. Without the
                        // property, GetProperty returns null and the call throws
                        // NullReferenceException; a value of another type fails the cast.
                        Id = (int)sender.GetType().GetProperty("Id").GetValue(sender, null);
                        break;
                }
            }

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                var handler = PropertyChanged;
                if (handler != null) handler(this, eventArgs);
            }
        }
    }
}
