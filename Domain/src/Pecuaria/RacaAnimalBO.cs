/*
 * Holds a breed's name behind a setter that skips unchanged values and otherwise calls
 * ModificarPror; AnimalBO loads it by id for its Raca property.
 */
using DataTransfer.DTO;
using System;

namespace Domain.Pecuaria
{
    public class RacaAnimalBO : BasicBO
    {
        #region Fields

        string nome;

        #endregion

        #region Properties

        public string Nome
        {
            get
            {
                return nome;
            }
            set
            {
                if (string.Equals(nome, value))
                    return;

                nome = value;
                ModificarPror(nameof(Nome));
            }
        }

        #endregion
    }
}
