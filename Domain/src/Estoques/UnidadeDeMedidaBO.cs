/*
 * Holds a unit of measure's active flag, abbreviations, base unit id, conversion factor and
 * multiple as a change-notifying business object. Every setter compares the new value with the
 * stored one and calls SendPropertyChanged only on a real change. Atualiza copies all fields from
 * a DTO through those setters and then takes the DTO's TimeStamp.
 */
using System;
using System.Diagnostics;
using DataTransfer.DTO;

namespace Domain.Estoques
{
    public class UnidadeDeMedidaBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsAtiva;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Abreviatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _AbreviaturaNF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _IdUnidadeBasica;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _FatorDeConversaoParaKg;
        /// <summary>
        /// Starts at one rather than zero, so a unit that is built but never updated from a DTO
        /// already has a multiple of 1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _Multiplo = decimal.One;

        #region Propriedades Similares ao DTO

        public bool IsAtiva
        {
            get { return this._IsAtiva; }
            set
            {
                if ((this._IsAtiva != value))
                {
                    this._IsAtiva = value;
                    this.SendPropertyChanged("IsAtiva");
                }
            }
        }

        public string Abreviatura
        {
            get { return this._Abreviatura; }
            set
            {
                // Ordinal, case-sensitive comparison: "kg" to "KG" raises a notice, and null over
                // null raises nothing.
                if ((string.Equals(this._Abreviatura, value) == false))
                {
                    this._Abreviatura = value;
                    this.SendPropertyChanged("Abreviatura");
                }
            }
        }

        public string AbreviaturaNF
        {
            get { return this._AbreviaturaNF; }
            set
            {
                if ((string.Equals(this._AbreviaturaNF, value) == false))
                {
                    this._AbreviaturaNF = value;
                    this.SendPropertyChanged("AbreviaturaNF");
                }
            }
        }

        public System.Nullable<int> IdUnidadeBasica
        {
            get { return this._IdUnidadeBasica; }
            set
            {
                // Lifted int? comparison: clearing the base unit (5 to null) raises a notice,
                // while null to null does not.
                if ((this._IdUnidadeBasica != value))
                {
                    this._IdUnidadeBasica = value;
                    this.SendPropertyChanged("IdUnidadeBasica");
                }
            }
        }

        public decimal Multiplo
        {
            get { return this._Multiplo; }
            set
            {
                // decimal.Equals compares value, not scale. Setting 1.00 over 1.0 counts as equal,
                // so nothing is raised and the stored 1.0 keeps its scale.
                if ((decimal.Equals(this._Multiplo, value) == false))
                {
                    this._Multiplo = value;
                    this.SendPropertyChanged("Multiplo");
                }
            }
        }

        public System.Nullable<decimal> FatorDeConversaoParaKg
        {
            get { return this._FatorDeConversaoParaKg; }
            set
            {
                // Nullable.Equals treats two nulls as equal and otherwise compares the decimals by
                // value. So null to 0 raises a notice, while 2.50 over 2.5 does not.
                if ((System.Nullable.Equals(this._FatorDeConversaoParaKg, value) == false))
                {
                    this._FatorDeConversaoParaKg = value;
                    this.SendPropertyChanged("FatorDeConversaoParaKg");
                }
            }
        }
        #endregion

        #region Funcoes B.O.
        /// <summary>
        /// Atualiza as informacoes desta unidade de medida a partir de um DTO.
        /// </summary>
        /// <param name="unidadeDTO">DTO de origem da atualizacao</param>
        public void Atualiza(UnidadeDeMedidaDTO unidadeDTO)
        {
            // Each assignment goes through its setter, so a DTO that matches the current state
            // raises no notices for these fields.
            this.Abreviatura = unidadeDTO.Abreviatura;
            this.AbreviaturaNF = unidadeDTO.AbreviaturaNF;
            this.FatorDeConversaoParaKg = unidadeDTO.FatorDeConversaoParaKg;
            this.IdUnidadeBasica = unidadeDTO.IdUnidadeBasica;   // Unidade basica eh aquela cujo multiplo eh 1
            this.IsAtiva = unidadeDTO.IsAtiva;
            this.Multiplo = unidadeDTO.Multiplo;
            // TimeStamp is copied last, straight from the DTO.
            this.TimeStamp = unidadeDTO.TimeStamp;
        }
        #endregion
    }
}
