/*
 * Identifies a produced batch, its storage location and the user, with a timestamp passed through
 * ToUtc when set, so reads return the converted value.
 */
using System;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class RegistroDeProducaoDeBateladaDeRacaoDTO
    {
        public int IdBatelada { get; set; }
        public int IdLocalDeArmazenagem { get; set; }
        public int IdUsuario { get; set; }
        
        private DateTime dataEHora;
        public DateTime DataEHora 
        {
            get { return dataEHora; }
            set { dataEHora = value.ToUtc(); } 
        }
    }
}
