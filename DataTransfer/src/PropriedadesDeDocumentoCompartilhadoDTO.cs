/*
 * Describes a shared document's metadata and serializes it under the data contract DC126, with
 * one-letter member names A to H. Every setter calls DTOBase.Set only when the new value differs.
 * Valida gathers every rule failure before it throws, and Copia moves each property from one
 * instance to another through those setters.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    [DataContract(Name = "DC126")]
    public class PropriedadesDeDocumentoCompartilhadoDTO : DTOBase
    {
        #region Declarações de campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<Int32> idPasta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idTipoDeDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeTipoDeDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string extensao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string comentarios;

        #endregion

        #region Declarações de propriedades

        /// <summary>
        /// Id has no EmitDefaultValue setting, so a zero Id is still written, while members marked
        /// EmitDefaultValue = false are left out when null or default.
        /// </summary>
        [DataMember(Name = "A")]
        public Int32 Id
        {
            get { return id; }
            set { if (id != value) { this.Set(ref id, value, PropertyChangedEventArgsCache.Id); } }
        }

        [DataMember(Name = "B", IsRequired = false, EmitDefaultValue = false)]
        public Byte[] TimeStamp
        {
            get { return timeStamp; }
            // object.Equals compares arrays by reference, so assigning a new array with the same
            // bytes still counts as a change and reaches Set.
            set { if (object.Equals(timeStamp, value) == false) { this.Set(ref timeStamp, value, PropertyChangedEventArgsCache.TimeStamp); } }
        }

        [DataMember(Name = "C")]
        public String Nome
        {
            get { return nome; }
            set { if (nome != value) { this.Set(ref nome, value, PropertyChangedEventArgsCache.Nome); } }
        }

        [DataMember(Name = "D", IsRequired = false, EmitDefaultValue = false)]
        public Nullable<Int32> IdPasta
        {
            get { return idPasta; }
            // Lifted != on Nullable<Int32> treats two nulls as equal and treats null against any
            // number as different.
            set { if (idPasta != value) { this.Set(ref idPasta, value, PropertyChangedEventArgsCache.IdPasta); } }
        }

        [DataMember(Name = "E")]
        public Int32 IdTipoDeDocumento
        {
            get { return idTipoDeDocumento; }
            set { if (idTipoDeDocumento != value) { this.Set(ref idTipoDeDocumento, value, PropertyChangedEventArgsCache.IdTipoDeDocumento); } }
        }

        [DataMember(Name = "F", IsRequired = false, EmitDefaultValue = false)]
        public String NomeTipoDeDocumento
        {
            get { return nomeTipoDeDocumento; }
            set { if (nomeTipoDeDocumento != value) { this.Set(ref nomeTipoDeDocumento, value, PropertyChangedEventArgsCache.NomeTipoDeDocumento); } }
        }

        [DataMember(Name = "G", IsRequired = false, EmitDefaultValue = false)]
        public String Extensao
        {
            get { return extensao; }
            set { if (extensao != value) { this.Set(ref extensao, value, PropertyChangedEventArgsCache.Extensao); } }
        }

        [DataMember(Name = "H", IsRequired = false, EmitDefaultValue = false)]
        public String Comentarios
        {
            get { return comentarios; }
            set { if (comentarios != value) { this.Set(ref comentarios, value, PropertyChangedEventArgsCache.Comentarios); } }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Each failing rule adds one line, and a single Exception carries them all: an empty Nome
        /// with IdTipoDeDocumento 0 yields two lines. A Nome made only of spaces passes, because
        /// IsNullOrEmpty does not trim.
        /// </summary>
        public void Valida()
        {
            StringBuilder sb = new StringBuilder();

            if (String.IsNullOrEmpty(this.Nome)) sb.AppendLine("Nome não informado!");
            if (this.IdTipoDeDocumento <= 0) sb.AppendLine("Tipo de documento não informado!");

            if (sb.Length > 0) { throw new Exception(sb.ToString()); }
        }

        /// <summary>
        /// Both arguments must be non-null, or a NullReferenceException follows. TimeStamp is
        /// assigned by reference, so origem and destino end up sharing the same array.
        /// </summary>
        public static void Copia(PropriedadesDeDocumentoCompartilhadoDTO origem, PropriedadesDeDocumentoCompartilhadoDTO destino)
        {
            destino.Comentarios = origem.Comentarios;
            destino.Extensao = origem.Extensao;
            destino.Id = origem.Id;
            destino.IdPasta = origem.IdPasta;
            destino.IdTipoDeDocumento = origem.IdTipoDeDocumento;
            destino.Nome = origem.Nome;
            destino.NomeTipoDeDocumento = origem.NomeTipoDeDocumento;
            destino.TimeStamp = origem.TimeStamp;
        }
        #endregion
    }
}
