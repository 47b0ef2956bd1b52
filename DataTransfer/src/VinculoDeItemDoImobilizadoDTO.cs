namespace DataTransfer.DTO
{
    /// <summary>
    /// Equipment usage link. Every setter reports its property to the base only when the stored
    /// value really changes.
    /// </summary>
    public class VinculoDeItemDoImobilizadoDTO : DTOBase
    {
        #region Propriedades

        /// <summary>
        /// Obtém ou define o valor que indica o destino do item para emissão
        /// de um relatório.
        /// </summary>
        public string Destino
        {
            get
            {
                return this._destino;
            }
            set
            {
                // String != is an ordinal content comparison, so null and the empty string are
                // different and the change is reported.
                if (this._destino != value)
                {
                    this._destino = value;
                    this.Changed(PropertyNames.Destino);
                }

            }
        }

        /// <summary>
        /// Obtém ou define o identificador único de um item de imobilizado.
        /// </summary>
        public int IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.Changed(PropertyNames.IdItemDeImobilizado);
                }

            }
        }

        /// <summary>
        /// Obtém ou define o valor da leitura do horímetro do item no momento do registro do uso.
        /// </summary>
        public decimal LeituraHorimetro
        {
            get
            {
                return this._leituraHorimetro;
            }
            set
            {
                // Decimal comparison ignores scale, so 100.0 and 100.00 are the same reading and
                // no change is raised.
                if (this._leituraHorimetro != value)
                {
                    this._leituraHorimetro = value;
                    this.Changed(PropertyNames.LeituraHorimetro);
                }

            }
        }

        /// <summary>
        /// Obtém ou define o nome da especialide do item de imobilizado.
        /// </summary>
        public string Especialidade
        {
            get
            {
                return this._especialidade;
            }
            set
            {
                // Null and the empty string are treated as different values here as well.
                if (this._especialidade != value)
                {
                    this._especialidade = value;
                    this.Changed(PropertyNames.Especialidade);
                }

            }
        }

        /// <summary>
        /// Obtém ou define o código de frota do item de imobilizado.
        /// </summary>
        public string CodigoDeFrota
        {
            get
            {
                return this._codigoDeFrota;
            }
            set
            {
                if (this._codigoDeFrota != value)
                {
                    this._codigoDeFrota = value;
                    this.Changed(PropertyNames.CodigoDeFrota);
                }

            }
        }

        /// <summary>
        /// Obtém ou define a descrição do item de imobilizado.
        /// </summary>
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.Changed(PropertyNames.Descricao);
                }

            }
        }

        /// <summary>
        /// Obtém ou define o nome da unidade de trabalho que deve ser utilizada no registro do uso do item.
        /// </summary>
        public string UnidadeDeTrabalho
        {
            get
            {
                return this._unidadeDeTrabalho;
            }
            set
            {
                if (this._unidadeDeTrabalho != value)
                {
                    this._unidadeDeTrabalho = value;
                    this.Changed(PropertyNames.UnidadeDeTrabalho);
                }

            }
        }
        #endregion

        #region Campos

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _destino;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _idItemDeImobilizado;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _leituraHorimetro;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _especialidade;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _codigoDeFrota;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _descricao;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _unidadeDeTrabalho;

        #endregion
    }
}
