using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Compares the values billed on a service order with its invoices. Scalar setters report a
    /// change only when the new value differs from the stored one.
    /// </summary>
    public class VerificacaoDeFaturavelDTO : DTOBase
    {
        /// <summary>
        /// Nested plain class with no change tracking. Editing an invoice inside NotasFiscais never
        /// reports a change on the outer object.
        /// </summary>
        public class NotaFiscal
        {
            private System.DateTime dataDeEntrada;

            #region Propriedades

            /// <summary>
            /// Obtém ou define o número do identificador único da nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public int IdNota
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define o número da nota.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public int NumeroDaNota
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define a data de entrada da nota fiscal.
            /// </summary>
            public System.DateTime DataDeEntrada
            {
                get
                {
                    return this.dataDeEntrada;
                }
                set
                {
                    // SpecifyKind only relabels the value as UTC without converting it. A local
                    // 08:00 stays 08:00, now marked as UTC, so callers must pass a value that is
                    // already UTC.
                    this.dataDeEntrada = System.DateTime.SpecifyKind(value, System.DateTimeKind.Utc);
                }
            }

            /// <summary>
            /// Obtém ou define o nome do fornecedor da nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public string NomeDoFornecedor
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define o CNPJ do fornecedor da nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public string CnpjDoFornecedor
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define o valor total líquido das peças na nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public decimal ValorPecas
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define o valor total dos serviços na nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public decimal ValorServicos
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define o identificador do arquivo PDF anexado na nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public int? IdArquivoPdf
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define o identificador do arquivo XML anexado na nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public int? IdArquivoXml
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define o identificador da requisição de serviço externo associada à nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public int? IdArquivoRSE
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define um valor indicando se a nota fiscal exige um arquivo PDF.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public bool ExigeNotaFiscalEmPdf
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define um valor indicando se a nota fiscal exige um arquivo XML.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public bool ExigeNotaFiscalEmXml
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define um valor indicando se a nota fiscal exige uma requisição de <br/>
            /// serviço externo.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public bool ExigeRequisicaoDeServicoExterno
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define um valor que indica se foi registrada a justificativa para a <br/>
            /// falta do PDF da nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public int JustificativasPdf
            {
                // Declared as int even though the summary reads like a flag, so it can hold any
                // count, including zero and negatives.
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define um valor que indica se foi registrada a justificativa para a <br/>
            /// falta do XML da nota fiscal.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public int JustificativasXml
            {
                get;
                set;
            }

            /// <summary>
            /// Obtém ou define um valor que indica se foi registrada a justificativa para a <br/>
            /// falta do PDF da requisição de serviço externo.
            /// </summary>
            /// <remarks>
            /// Esta propriedade é implementada através de um campo auto-implementado.
            /// </remarks>
            public int JustificativasRse
            {
                get;
                set;
            }

            #endregion
        }

        /// <summary>
        /// Obtém ou define o valor a ser faturado em peças.
        /// </summary>
        public decimal? ValorPecas
        {
            get
            {
                return this._valorPecas;
            }
            set
            {
                // Lifted comparison on nullable decimals: null against 0 counts as different, so
                // clearing a zero to null is reported.
                if (this._valorPecas != value)
                {
                    this._valorPecas = value;
                    this.Changed(PropertyNames.ValorPecas);
                }

            }
        }

        /// <summary>
        /// Obtém ou define o valor a ser faturado em serviços.
        /// </summary>
        public decimal? ValorServicos
        {
            get
            {
                return this._valorServicos;
            }
            set
            {
                if (this._valorServicos != value)
                {
                    this._valorServicos = value;
                    this.Changed(PropertyNames.ValorServicos);
                }

            }
        }

        /// <summary>
        /// Obtém ou define um valor que indica se é obrigatório anexar uma nota fiscal em <br/>
        /// formato PDF para esta ordem de serviço.
        /// </summary>
        public bool ExigeNotaFiscalEmPdf
        {
            get
            {
                return this._exigeNotaFiscalEmPdf;
            }
            set
            {
                if (this._exigeNotaFiscalEmPdf != value)
                {
                    this._exigeNotaFiscalEmPdf = value;
                    this.Changed(PropertyNames.ExigeNotaFiscalEmPdf);
                }

            }
        }

        /// <summary>
        /// Obtém ou define um valor que indica se é obrigatório anexar uma nota fiscal em <br/>
        /// formato XML para esta ordem de serviço.
        /// </summary>
        public bool ExigeNotaFiscalEmXml
        {
            get
            {
                return this._exigeNotaFiscalEmXml;
            }
            set
            {
                if (this._exigeNotaFiscalEmXml != value)
                {
                    this._exigeNotaFiscalEmXml = value;
                    this.Changed(PropertyNames.ExigeNotaFiscalEmXml);
                }

            }
        }

        /// <summary>
        /// Obtém ou define um valor que indica se é obrigatório anexar uma requisição de <br/>
        /// serviço externo para esta ordem de serviço.
        /// </summary>
        public bool ExigeRequisicaoDeServicoExterno
        {
            get
            {
                return this._exigeRequisicaoDeServicoExterno;
            }
            set
            {
                if (this._exigeRequisicaoDeServicoExterno != value)
                {
                    this._exigeRequisicaoDeServicoExterno = value;
                    this.Changed(PropertyNames.ExigeRequisicaoDeServicoExterno);
                }

            }
        }

        /// <summary>
        /// Obtém ou define um valor que indica se é obrigatório anexar uma autorização para esta ordem de serviço.
        /// </summary>
        public bool ExigeAutorizacaoDeServico
        {
            get
            {
                return this._exigeAutorizacaoDeServico;
            }
            set
            {
                if (this._exigeAutorizacaoDeServico != value)
                {
                    this._exigeAutorizacaoDeServico = value;
                    this.Changed(PropertyNames.ExigeAutorizacaoDeServico);
                }

            }
        }

        /// <summary>
        /// Obtém ou define um texto com as justificativas registradas na comparação entre os valores <br/>
        /// da ordem de serviço faturável e as informações das notas fiscais.
        /// </summary>
        public string TextoJustificativas
        {
            get
            {
                return this._textoJustificativas;
            }
            set
            {
                // String != compares contents ordinally, so null and the empty string are
                // different values and switching between them is reported.
                if (this._textoJustificativas != value)
                {
                    this._textoJustificativas = value;
                    this.Changed(PropertyNames.TextoJustificativas);
                }

            }
        }

        /// <summary>
        /// Obtém ou define a lista de notas fiscais relacionadas à ordem de serviço.
        /// </summary>
        public List<NotaFiscal> NotasFiscais
        {
            get
            {
                return this._notasFiscais;
            }
            set
            {
                // Compares list references only. Adding or removing invoices in the same list
                // instance raises no change; only assigning another list does.
                if (!object.Equals(this._notasFiscais, value))
                {
                    this._notasFiscais = value;
                    this.Changed(PropertyNames.NotasFiscais);
                }

            }
        }

        #region Campos

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal? _valorPecas;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal? _valorServicos;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _exigeNotaFiscalEmPdf;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _exigeNotaFiscalEmXml;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _exigeRequisicaoDeServicoExterno;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _exigeAutorizacaoDeServico;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _textoJustificativas;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<NotaFiscal> _notasFiscais;

        #endregion
    }
}
