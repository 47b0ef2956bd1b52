/*
 * Holds one node of a tree of interface elements for data contract serialization: an id, a
 * timestamp byte array, an optional parent id, a name, an availability flag and a list of child
 * nodes of the same type. The contract and member names are the short codes "DC002" and "A" to
 * "F", so serialized data carries those codes instead of the property names. Every setter returns
 * early when the new value equals the stored one. Otherwise it stores the value and calls
 * RaisePropertyChanged with a cached event-args instance, so listeners hear only real changes.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    [DataContract(Name = "DC002")]
    [AddINotifyPropertyChangedInterface()]
    public class ElementoDeInterfaceDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Id;

        [DataMember(Name = "A")]
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if (this._Id == value)
                {
                    return;
                }

                this._Id = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [DataMember(Name = "B")]
        public byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                // object.Equals on arrays compares references, so assigning a different array with
                // the same bytes still counts as a change and raises the event.
                if (object.Equals(this._TimeStamp, value))
                {
                    return;
                }

                this._TimeStamp = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdElementoPai;

        [DataMember(Name = "C")]
        public int? IdElementoPai
        {
            get
            {
                return this._IdElementoPai;
            }
            set
            {
                // Lifted nullable comparison: null equals null, but null and 0 differ, so clearing
                // a parent id of 0 to null raises the event.
                if (this._IdElementoPai == value)
                {
                    return;
                }

                this._IdElementoPai = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.IdElementoPai);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Nome;

        [DataMember(Name = "D")]
        public string Nome
        {
            get
            {
                return this._Nome;
            }
            set
            {
                // Ordinal comparison is case-sensitive, so changing only letter case counts as a
                // change; two nulls compare equal and raise nothing.
                if (string.Equals(this._Nome, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._Nome = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _Disponivel;

        [DataMember(Name = "E")]
        public bool Disponivel
        {
            get
            {
                return this._Disponivel;
            }
            set
            {
                if (this._Disponivel == value)
                {
                    return;
                }

                this._Disponivel = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Disponivel);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ElementoDeInterfaceDTO> _Itens;

        /// <summary>
        /// Child nodes of the same type form the tree; the setter compares list references only, so
        /// adding or removing items in the existing list raises no notification.
        /// </summary>
        [DataMember(Name = "F")]
        public List<ElementoDeInterfaceDTO> Itens
        {
            get
            {
                return this._Itens;
            }
            set
            {
                if (object.Equals(this._Itens, value))
                {
                    return;
                }

                this._Itens = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Itens);
            }
        }
        #region PropertyChanged

        /// <summary>
        /// Keeps the handler delegate out of binary serialization, so subscribers are not
        /// serialized along with the data.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [SuppressPropertyChangedWarnings]
        [DebuggerNonUserCode]
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        #endregion
    }
}
