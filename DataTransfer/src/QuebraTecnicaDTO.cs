/*
 * Holds a QuebraTecnica record that ties a date, stock item, storage location and lot to a
 * Percentagem and a Quantidade. Each setter calls DTOBase.Set only when the value changes, passing
 * the cached change args for that one property. No data contract attributes are applied here,
 * unlike the shared-document DTO.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class QuebraTecnicaDTO : DTOBase
    {
        #region Declarações de campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDoLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal percentagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal quantidade;

        #endregion

        #region Declarações de propriedades

        public Int32 Id
        {
            get { return id; }
            set { if (id != value) { this.Set(ref id, value, PropertyChangedEventArgsCache.Id); } }
        }


        public Byte[] TimeStamp
        {
            get { return timeStamp; }
            // This is a reference comparison, so a different array with identical contents still
            // triggers Set.
            set { if (object.Equals(timeStamp, value) == false) { this.Set(ref timeStamp, value, PropertyChangedEventArgsCache.TimeStamp); } }
        }


        public DateTime Data
        {
            get { return data; }
            // Data is stored as given, with no Kind conversion, unlike DataDeReferencia in
            // ProjecaoDeSaldoEmContaCorrenteDTO.
            set { if (data != value) { this.Set(ref data, value, PropertyChangedEventArgsCache.Data); } }
        }


        public Int32 IdItemDeEstoque
        {
            get { return idItemDeEstoque; }
            set { if (idItemDeEstoque != value) { this.Set(ref idItemDeEstoque, value, PropertyChangedEventArgsCache.IdItemDeEstoque); } }
        }


        public Int32 IdLocalDeArmazenagem
        {
            get { return idLocalDeArmazenagem; }
            set { if (idLocalDeArmazenagem != value) { this.Set(ref idLocalDeArmazenagem, value, PropertyChangedEventArgsCache.IdLocalDeArmazenagem); } }
        }


        public String NumeroDoLote
        {
            get { return numeroDoLote; }
            // String != compares contents, so an equal string from another source does not call
            // Set, while going from null to empty counts as a change.
            set { if (numeroDoLote != value) { this.Set(ref numeroDoLote, value, PropertyChangedEventArgsCache.NumeroDoLote); } }
        }


        public Decimal Percentagem
        {
            get { return percentagem; }
            // Percentagem and Quantidade are stored independently; nothing here keeps one
            // consistent with the other.
            set { if (percentagem != value) { this.Set(ref percentagem, value, PropertyChangedEventArgsCache.Percentagem); } }
        }


        public Decimal Quantidade
        {
            get { return quantidade; }
            set { if (quantidade != value) { this.Set(ref quantidade, value, PropertyChangedEventArgsCache.Quantidade); } }
        }


        #endregion
    }
}
