/*
 * Holds one maintenance-type record (id, row timestamp bytes, description, active flag and notes)
 * for passing between layers. Each property setter compares the new value with the stored one.
 * Only when they differ does it store the value and call the inherited OnPropertyChanged with that
 * property's entry from PropertyChangedEventArgsCache. The static Copia pushes every value from
 * one instance to another through those setters, so the target raises notifications only for the
 * properties whose values actually change.
 */
using System;
using System.Diagnostics;
using DataTransfer.DTO;

namespace DataTransfer.DTO
{
    #region Class TipoDeManutencaoDTO

    public class TipoDeManutencaoDTO : DTOBase {

        #region Fields

        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean isAtivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacoes;

        #endregion

        #region Properties

        
        public int Id {
            get  { return this.id; }
            set {
                // Assigning the current value again returns early, so listeners are not notified
                // of no-op writes.
                if (this.id == value)
                    return;
                this.id = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }
        public byte[] TimeStamp {
            get  { return this.timeStamp; }
            set {
                // object.Equals on arrays compares references, so a new array with identical bytes
                // still counts as a change and notifies; only the same instance, or null to null,
                // is skipped.
                if (object.Equals(this.timeStamp, value))
                    return;
                this.timeStamp = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
            }
        }
        public string Descricao {
            get  { return this.descricao; }
            set {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" notifies, while
                // null to null does not.
                if (string.Equals(this.descricao, value, StringComparison.Ordinal))
                    return;
                this.descricao = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
            }
        }
        public Boolean IsAtivo {
            get  { return this.isAtivo; }
            set {
                if (this.isAtivo == value)
                    return;
                this.isAtivo = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IsAtivo);
            }
        }
        public string Observacoes {
            get  { return this.observacoes; }
            set {
                if (string.Equals(this.observacoes, value, StringComparison.Ordinal))
                    return;
                this.observacoes = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Observacoes);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both arguments must be non-null, or the first property access throws
        /// NullReferenceException.
        /// </summary>
        public static void Copia(TipoDeManutencaoDTO origem, TipoDeManutencaoDTO destino)
        {
            destino.Descricao = origem.Descricao;
            destino.Id = origem.Id;
            destino.IsAtivo = origem.IsAtivo;
            destino.Observacoes = origem.Observacoes;
            // Only the array reference is assigned, so both instances then share one array and
            // edits to its bytes show through either.
            destino.TimeStamp = origem.TimeStamp;
        }

        #endregion
    }

    #endregion
}
