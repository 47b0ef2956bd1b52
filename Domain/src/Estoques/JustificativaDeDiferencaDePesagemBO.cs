/*
 * Holds the justification for one weighing's weight difference as a change-tracked business object
 * and fills it from a transfer object. Atualiza copies every field of the DTO through the public
 * setters, so only fields whose values differ from the current state raise a change notification.
 */
using System;
using DataTransfer.DTO;

namespace Domain.Estoques
{
  /// <summary>
  /// Records why a weighing's entry and exit weights differ. Every setter raises OnPropertyChanged only when the
  /// value actually changes, so reassigning the same value never marks the object as altered.
  /// </summary>
  public  class JustificativaDeDiferencaDePesagemBO:BasicBO
    {
        /// <summary>
        /// The fields are written only through the setters below; writing a field directly would
        /// skip the change notification.
        /// </summary>
        int idPesagem;
        int idUsuario;
        DateTime data;
        decimal pesoJustificadoEntrada;
        decimal pesoJustificadoSaida;
        string texto;

        public int IdPesagem
        {
            get => idPesagem;
            set
            {
                if (idPesagem != value)
                {
                    idPesagem = value;
                    OnPropertyChanged(PropertyNames.IdPesagem);
                }
            }
        }
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario != value)
                {
                    idUsuario = value;
                    OnPropertyChanged(PropertyNames.IdUsuario);
                }
            }
        }

        public DateTime Data
        {
            get => data;
            set
            {
                if (data != value)
                {
                    data = value;
                    OnPropertyChanged(PropertyNames.Data);
                }
            }
        }

        public decimal PesoJustificadoEntrada
        {
            get => pesoJustificadoEntrada;
            set
            {
                if (pesoJustificadoEntrada != value)
                {
                    pesoJustificadoEntrada = value;
                    OnPropertyChanged(PropertyNames.PesoJustificadoEntrada);
                }
            }
        }

        public decimal PesoJustificadoSaida
        {
            get => pesoJustificadoSaida;
            set
            {
                if(pesoJustificadoSaida != value)
                {
                    pesoJustificadoSaida = value;
                    OnPropertyChanged(PropertyNames.PesoJustificadoSaida);
                }
            }
        }

        public string Texto
        {
            get => texto;
            set
            {
                // Strings compare by value here, but null and an empty string are still different,
                // so switching between them counts as a change and raises the notification.
                if(texto != value)
                {
                    texto = value;
                    OnPropertyChanged(PropertyNames.Texto);
                }
            }
        }

        /// <summary>
        /// Goes through the setters rather than the fields, so reloading the same DTO raises no
        /// notifications. The user id is read from the DTO's Usuario, so a DTO whose Usuario is
        /// null throws a NullReferenceException at that step, after Data and IdPesagem have already
        /// been assigned.
        /// </summary>
        public void Atualiza(JustificativaDeDiferencaDePesagemDTO justificativaDTO)
        {
            Data = justificativaDTO.Data;
            IdPesagem = justificativaDTO.IdPesagem;
            IdUsuario = justificativaDTO.Usuario.Id;
            PesoJustificadoEntrada = justificativaDTO.PesoJustificadoEntrada;
            PesoJustificadoSaida = justificativaDTO.PesoJustificadoSaida;
            Texto = justificativaDTO.Texto;
        }
    }
}
