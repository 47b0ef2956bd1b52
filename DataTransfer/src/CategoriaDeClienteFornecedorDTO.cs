/*
 * Holds a client/supplier category with an id, a byte-array timestamp, a name and an active flag,
 * serialized under a data contract. Setters store a value and raise a change notification only
 * when it differs from the current one. Valida checks the required name. Copia transfers every
 * property from one instance to another through those setters, and Clona builds a fresh instance
 * filled by Copia.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Serialized data uses these short contract and member names, so renaming a C# property keeps
    /// existing payloads readable but changing a Name value does not.
    /// </summary>
    [DataContract(Name = "DC072", Namespace = "")]
    public class CategoriaDeClienteFornecedorDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _Ativa;

        #region Propriedades publicas

        [DataMember(Name = "A")]
        public int Id
        {
            get { return _Id; }
            set
            {
                if (_Id == value)
                    return;

                _Id = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }

        [DataMember(Name = "B")]
        public byte[] TimeStamp
        {
            get { return _TimeStamp; }
            set
            {
                if (Object.Equals(_TimeStamp, value))
                    return;

                _TimeStamp = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(TimeStamp)));
            }
        }

        [DataMember(Name = "C")]
        public string Nome
        {
            get { return _Nome; }
            set
            {
                if (String.Equals(_Nome, value, StringComparison.Ordinal))
                    return;

                _Nome = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Nome)));
            }
        }

        [DataMember(Name = "D")]
        public bool Ativa
        {
            get { return _Ativa; }
            set
            {
                if (_Ativa == value)
                    return;

                _Ativa = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Ativa)));
            }
        }

        #endregion

        #region Metodos publicos

        /// <summary>
        /// Messages are gathered first and thrown together as one Exception. A Nome that is null or
        /// empty fails, while whitespace-only text passes.
        /// </summary>
        public void Valida ()
        {
            var builder = new StringBuilder();

            if (String.IsNullOrEmpty(Nome))
                builder.AppendLine("Nome não informado!");

            if (builder.Length > 0)
                throw new Exception(builder.ToString());
        }

        #endregion

        #region Metodos estaticos publicos

        /// <summary>
        /// Assignments go through the setters, so destino raises an event for each property that
        /// actually changes, in the order written here; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public static void Copia(CategoriaDeClienteFornecedorDTO origem, CategoriaDeClienteFornecedorDTO destino)
        {
            destino.Ativa = origem.Ativa;
            destino.Id = origem.Id;
            destino.Nome = origem.Nome;
            destino.TimeStamp = origem.TimeStamp;
        }

        #endregion

        #region Clona metodos publicos

        /// <summary>
        /// The clone shares the same TimeStamp array instance as this object, since Copia assigns
        /// the reference rather than copying the bytes.
        /// </summary>
        public CategoriaDeClienteFornecedorDTO Clona()
        {
            var categoria = new CategoriaDeClienteFornecedorDTO();
            CategoriaDeClienteFornecedorDTO.Copia(this, categoria);
            return categoria;
        }

        #endregion
    }
}
