/*
 * Holds a sacado id and its list of identifiers for transfer. Each setter stores the new value and
 * raises DTOBase's change notification only when the value differs from the stored one.
 */
#pragma warning disable 1591

namespace DataTransfer.DTO
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public class AlteracaoDeSacadoDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<IdentificadorDTO> _identificadores;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idSacado;

        public List<IdentificadorDTO> Identificadores
        {
            get { return _identificadores; }
            set
            {
                // A list is compared by reference, so assigning an equal-content new list still
                // notifies, while editing the current list in place notifies nothing.
                if (object.Equals(_identificadores, value)) return;
                _identificadores = value;
                SendPropertyChanged(PropertyNames.Identificadores);
            }
        }
        
        
        public int IdSacado
        {
            get { return _idSacado; }
            set
            {
                if (_idSacado == value) return;
                _idSacado = value;
                SendPropertyChanged(PropertyNames.IdSacado);
            }
        }
    }
}
