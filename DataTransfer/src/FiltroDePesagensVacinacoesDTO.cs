/*
 * Holds three on/off flags, two lists of integer ids and a period. Copia copies every member from
 * origem into destino, and Clona builds a fresh instance and fills it through Copia. Both lists
 * are rebuilt rather than shared, and a null member stays null.
 */
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDePesagensVacinacoesDTO
    {
        public bool IsFiltrarLocaisDePecuaria { get; set; }
        public bool IsFiltrarLocaisDeArmazenagem { get; set; }
        public bool IsFiltrarDataRealizacao { get; set; }
        public List<int> IdsLocaisDePecuaria { get; set; }
        public List<int> IdsLocaisDeArmazenagem { get; set; }
        public BasicPeriodoDTO PeriodoRealizacao { get; set; }

        public static void Copia(FiltroDePesagensVacinacoesDTO origem, FiltroDePesagensVacinacoesDTO destino)
        {
            destino.IsFiltrarLocaisDePecuaria = origem.IsFiltrarLocaisDePecuaria;
            destino.IsFiltrarLocaisDeArmazenagem = origem.IsFiltrarLocaisDeArmazenagem;
            destino.IsFiltrarDataRealizacao = origem.IsFiltrarDataRealizacao;
            // ToList gives destino its own list, so later adds or removes on one instance's ids
            // leave the other's unchanged. The element values are plain ints.
            destino.IdsLocaisDePecuaria = origem.IdsLocaisDePecuaria == null ? null : origem.IdsLocaisDePecuaria.ToList();
            destino.IdsLocaisDeArmazenagem = origem.IdsLocaisDeArmazenagem == null ? null : origem.IdsLocaisDeArmazenagem.ToList();

            // The period goes through BasicPeriodoDTO.Clone instead of being assigned by
            // reference.
            destino.PeriodoRealizacao = origem.PeriodoRealizacao == null ? null : origem.PeriodoRealizacao.Clone();
        }

        public FiltroDePesagensVacinacoesDTO Clona()
        {
            FiltroDePesagensVacinacoesDTO clone = new FiltroDePesagensVacinacoesDTO();
            FiltroDePesagensVacinacoesDTO.Copia(this, clone);
            return clone;
        }
    }
}
