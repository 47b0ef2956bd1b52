using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Objeto de transferência que representa as informações de observação referente ao faturável.
    /// </summary>
    public class ObservacoesDeFaturavelDTO : DTOBase
    {
        #region Campos
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String texto;
        #endregion

        #region Propriedades
        public Int32 Id
        {
            get { return id; }
            set
            {
                if (id == value)
                    return;
                id = value;
                Alterou(PropertyChangedEventArgsCache.Id);
            }
        }

        public Byte[] TimeStamp
        {
            get { return timeStamp; }
            set
            {
                // For arrays, Object.Equals compares references. A new array with the same bytes
                // still counts as a change and calls Alterou.
                if (Object.Equals(timeStamp, value))
                    return;
                timeStamp = value;
                Alterou(PropertyChangedEventArgsCache.TimeStamp);
            }
        }

        public String Texto
        {
            get { return texto; }
            set
            {
                if (String.Equals(texto, value, StringComparison.Ordinal))
                    return;
                texto = value;
                Alterou(PropertyChangedEventArgsCache.Texto);
            }
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor vazio do objeto de transferência.
        /// </summary>
        public ObservacoesDeFaturavelDTO()
        {
        }

        /// <summary>
        /// Construtor do objeto de transferência com parâmetros.
        /// </summary>
        /// <param name="id">Chave primária da observação.</param>
        /// <param name="timeStamp">Informação de concorrência.</param>
        /// <param name="texto">Texto da observação.</param>
        public ObservacoesDeFaturavelDTO(Int32 id, Byte[] timeStamp, String texto)
        {
            // Assignments go through the setters, so only arguments that differ from the field
            // defaults report a change. For example, (0, null, null) reports nothing, and (5,
            // null, "x") reports Id and Texto.
            Id = id;
            TimeStamp = timeStamp;
            Texto = texto;
        }
        #endregion
    }
}
