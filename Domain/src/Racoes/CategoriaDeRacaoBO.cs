/*
 * Holds one feed category's id, timestamp, name, and its active and medicated flags. Each setter
 * stores the new value and raises a change notification only when it differs from the current one,
 * so assigning the same value again is silent.
 */
using System;
using DataTransfer.DTO;

namespace Domain.Racoes
{
    public class CategoriaDeRacaoBO : BasicBO
    {
        #region Propriedades

        private int id;
        private byte[] timeStamp;
        private string nome;
        private bool isAtiva;
        private bool isMedicada;

        public override int Id
        {
            get => id;
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }

        /// <summary>
        /// Equals on two arrays compares references, so assigning a different array with the same
        /// bytes still counts as a change and raises the event.
        /// </summary>
        public override byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                if (!Equals(timeStamp, value))
                {
                    timeStamp = value;
                    OnPropertyChanged(nameof(TimeStamp));
                }
            }
        }

        public string Nome
        {
            get => nome;
            set
            {
                // Ordinal comparison is case-sensitive, so changing only the case of one letter
                // counts as a change and raises the event.
                if (!string.Equals(nome, value, StringComparison.Ordinal))
                {
                    nome = value;
                    OnPropertyChanged(nameof(Nome));
                }
            }
        }

        public bool IsAtiva
        {
            get => isAtiva;
            set
            {
                if (isAtiva != value)
                {
                    isAtiva = value;
                    OnPropertyChanged(nameof(IsAtiva));
                }
            }
        }

        public bool IsMedicada
        {
            get => isMedicada;
            set
            {
                if (isMedicada != value)
                {
                    isMedicada = value;
                    OnPropertyChanged(nameof(IsMedicada));
                }
            }
        }

        #endregion
    }
}
