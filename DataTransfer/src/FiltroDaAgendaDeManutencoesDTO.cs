/*
 * Adds situation checks derived from the Situacoes list, plus field-by-field copying and cloning,
 * to the filter class.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    partial class FiltroDaAgendaDeManutencoesDTO
    {
        /// <summary>
        /// Matches exactly and case-sensitively against the list. It throws NullReferenceException
        /// while situacoes is still null.
        /// </summary>
        public bool IsIncluirRealizadas
        {
            get
            {
                return this.situacoes.Contains("Realizada");
            }
        }

        public bool IsIncluirARealizar
        {
            get
            {
                return this.situacoes.Contains("A Realizar");
            }
        }

        /// <summary>
        /// Overwrites every property of destino through its setters, so destino raises an event for
        /// each value that changes. ToList gives destino fresh lists, so later list edits on one
        /// filter do not reach the other. A null list in origem makes ToList throw
        /// ArgumentNullException, and a null PeriodoRealizacao throws NullReferenceException,
        /// leaving destino partly updated.
        /// </summary>
        public static void Copia(FiltroDaAgendaDeManutencoesDTO origem, FiltroDaAgendaDeManutencoesDTO destino)
        {
            destino.IsFiltrarCategorias = origem.IsFiltrarCategorias;
            destino.IsFiltrarPeriodoRealizacao = origem.IsFiltrarPeriodoRealizacao;
            destino.IsFiltrarSituacoes = origem.IsFiltrarSituacoes;
            destino.IsFiltrarTiposDeManutencao = origem.IsFiltrarTiposDeManutencao;
            destino.IsFiltrarUnidadesDeNegocio = origem.IsFiltrarUnidadesDeNegocio;
            destino.IdsCategorias = origem.IdsCategorias.ToList();
            destino.IdsTiposDeManutencao = origem.IdsTiposDeManutencao.ToList();
            destino.IdsUnidadesDeNegocio = origem.IdsUnidadesDeNegocio.ToList();
            destino.PeriodoRealizacao = origem.PeriodoRealizacao.Clone();
            destino.Situacoes = origem.Situacoes.ToList();
        }

        /// <summary>
        /// The clone starts with no PropertyChanged subscribers.
        /// </summary>
        public FiltroDaAgendaDeManutencoesDTO Clona()
        {
            var clonado = new FiltroDaAgendaDeManutencoesDTO();
            FiltroDaAgendaDeManutencoesDTO.Copia(this, clonado);
            return clonado;
        }

    }
}
