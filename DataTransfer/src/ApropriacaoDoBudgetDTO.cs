/*
 * Holds an appropriation record (origin, origin id, description, amount) together with a list of
 * nested Item lines, each carrying an account, a percentage and an amount. Every property setter
 * follows one pattern: compare the incoming value with the backing field, return early when they
 * match, otherwise store it and pass that property's PropertyChangedEventArgsCache entry to
 * InformaQueAlterouOConteudoDaPropriedade from DTOBase. Item derives from DTOBase as well, so each
 * line reports its own changes independently of the parent object.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System;

namespace DataTransfer.DTO
{
    public class ApropriacaoDoBudgetDTO : DTOBase
    {
        #region Origem, IdOrigem, Descricao, Valor e Itens

        /// <summary>
        /// The backing fields are hidden from debugger windows so that only the properties appear
        /// there, without each value being listed twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> _itens;

        public string Origem
        {
            get { return _origem; }
            set
            {
                // The comparison is ordinal and case-sensitive. Null over null counts as equal,
                // but going from null to an empty string is a change and triggers the
                // notification.
                if (string.Equals(_origem, value, StringComparison.Ordinal))
                    return;

                _origem = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Origem);
            }
        }

        public Int32 IdOrigem
        {
            get { return _idOrigem; }
            set
            {
                if (_idOrigem == value)
                    return;

                _idOrigem = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.IdOrigem);
            }
        }

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (string.Equals(_descricao, value, StringComparison.Ordinal))
                    return;

                _descricao = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Descricao);
            }
        }

        public decimal Valor
        {
            get { return _valor; }
            set
            {
                // decimal.Equals compares numeric value and ignores scale. Assigning 1.00m over
                // 1.0m returns early, so the stored value keeps the old scale 1.0 and no
                // notification is sent.
                if (decimal.Equals(_valor, value))
                    return;

                _valor = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Valor);
            }
        }

        public List<Item> Itens
        {
            get { return _itens; }
            set
            {
                // List does not override Equals, so this compares references. Assigning a new list
                // with identical items still notifies. Calling Add or Remove on the current list
                // never passes through this setter, so those edits send no notification.
                if (Object.Equals(_itens, value))
                    return;

                _itens = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Itens);
            }
        }
        #endregion



        public class Item : DTOBase
        {
            #region IdApropriacao, IdConta, NomeDaConta, Percentagem e Valor

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _idApropriacao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _idConta;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _nomeDaConta;
            /// <summary>
            /// Nothing in this class ties Percentagem to Valor or to the parent's Valor. Setting
            /// one leaves the others unchanged, so keeping them consistent is up to the caller.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percentagem;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _valor;

            public Int32 IdApropriacao
            {
                get { return _idApropriacao; }
                set
                {
                    if (_idApropriacao == value)
                        return;

                    _idApropriacao = value;

                    InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.IdApropriacao);
                }
            }

            public Int32 IdConta
            {
                get { return _idConta; }
                set
                {
                    if (_idConta == value)
                        return;

                    _idConta = value;

                    InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.IdConta);
                }
            }

            public string NomeDaConta
            {
                get { return _nomeDaConta; }
                set
                {
                    if (string.Equals(_nomeDaConta, value, StringComparison.Ordinal))
                        return;

                    _nomeDaConta = value;

                    InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.NomeDaConta);
                }
            }

            public decimal Percentagem
            {
                get { return _percentagem; }
                set
                {
                    if (decimal.Equals(_percentagem, value))
                        return;

                    _percentagem = value;

                    InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Percentagem);
                }
            }

            public decimal Valor
            {
                get { return _valor; }
                set
                {
                    if (decimal.Equals(_valor, value))
                        return;

                    _valor = value;

                    // This uses the same PropertyChangedEventArgsCache.Valor entry as the outer
                    // class's Valor, so the entry alone does not show whether a line or the parent
                    // changed.
                    InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Valor);
                }
            }
            #endregion
        }
    }
}
