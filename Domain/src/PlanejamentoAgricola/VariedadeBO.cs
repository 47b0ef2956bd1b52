/*
 * Holds a crop variety's name, crop id, active flag, cycle and color. Each setter returns early
 * when the new value equals the stored one and otherwise stores it and records the property name
 * through AdicionaPropriedadeModificada. Atualiza fills the object from a VariedadeDTO through
 * those setters, so the list of modified names reflects only real changes.
 */
using System;
using System.Diagnostics;

namespace Domain.PlanejamentoAgricola
{
    /// <summary>
    /// Crop variety, linked to a crop by IdCultura.
    /// </summary>
    public class VariedadeBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        public string Nome
        {
            get { return nome; }
            set
            {
                // This uses the default ordinal comparison, the same rule as the other string
                // setters.
                if (string.Equals(nome, value))
                    return;
                nome = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Nome);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idCultura;
        public int IdCultura
        {
            get { return idCultura; }
            set
            {
                // A new object starts with 0 here, so assigning 0 to a fresh variety records no
                // change.
                if (idCultura == value)
                    return;
                idCultura = value;
                this.AdicionaPropriedadeModificada(PropertyNames.IdCultura);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ativo;
        public bool Ativo
        {
            get { return ativo; }
            set
            {
                // In the same way, assigning false to a fresh variety is not recorded as a change.
                if (ativo == value)
                    return;
                ativo = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Ativo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int ciclo;
        public int Ciclo
        {
            get { return ciclo; }
            set
            {
                if (ciclo == value)
                    return;
                ciclo = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Ciclo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cor;
        public string Cor
        {
            get { return cor; }
            set
            {
                // The ordinal comparison means a case-only change such as "Verde" to "verde" is
                // recorded. Null and an empty string are not equal, so switching between them is
                // recorded too.
                if (String.Equals(cor, value, StringComparison.Ordinal))
                    return;
                cor = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Cor);
            }
        }

        /// <summary>
        /// Copies the DTO fields, including the concurrency stamp, through the setters, so only the
        /// values that really differ are marked as changed.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.VariedadeDTO variedadeDTO)
        {
            // None of these setters flags another property, so the order of the assignments does
            // not change which names are recorded.
            Ativo = variedadeDTO.Ativo;
            Ciclo = variedadeDTO.Ciclo;
            Cor = variedadeDTO.Cor;
            IdCultura = variedadeDTO.IdCultura;
            Nome = variedadeDTO.Nome;
            TimeStamp = variedadeDTO.TimeStamp;
        }
    }
}
