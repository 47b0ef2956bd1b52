/*
 * Records one weighing check for a feed batch: the batch, the user, when it happened, and the
 * checked medication and micro-ingredient weights in kilograms. A nested type holds an
 * ingredient's total effective inclusion for a batch. Atualiza overwrites every field, TimeStamp
 * included, from the matching DTO.
 */
using System;
using DataTransfer.DTO;


namespace Domain.Racoes
{
    public class ConferenciaDePesagemDeIngredientesParaRacaoBO : BasicBO
    {
        public int IdBatelada { get; set; }
        public int IdUsuario { get; set; }
        public DateTime DataEHora { get; set; }
        public decimal ConferenciaMedicamentosKg { get; set; }
        public decimal ConferenciaMicroKg { get; set; }
        /// <summary>
        /// All six values are copied without checks, so a null DTO throws NullReferenceException.
        /// </summary>
        public void Atualiza(ConferenciaDePesagemDeIngredientesParaRacaoDTO conferenciaDTO)
        {
            DataEHora = conferenciaDTO.DataEHora;
            IdBatelada = conferenciaDTO.IdBatelada;
            IdUsuario = conferenciaDTO.IdUsuario;
            TimeStamp = conferenciaDTO.TimeStamp;
            ConferenciaMedicamentosKg = conferenciaDTO.ConferenciaMedicamentosKg;
            ConferenciaMicroKg = conferenciaDTO.ConferenciaMicroKg;
        }


        public class IngredientePesadoBO : BasicBO
        {
            public int IdBatelada { get; set; }
            public int IdIngrediente { get; set; }
            public decimal InclusaoEfetivaKgTotal { get; set; }
        }
    }
}
