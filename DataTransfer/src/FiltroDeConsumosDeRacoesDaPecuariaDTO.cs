/*
 * Holds filter flags, a list of local ids and a reference period for a query. Copia and Clona
 * produce a copy that does not share the ids list.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
	public class FiltroDeConsumosDeRacoesDaPecuariaDTO
	{
		public bool IsFiltrarLocaisDePecuaria
		{
			get;
			set;
		}

		public bool IsFiltrarLocaisDeArmazenagem
		{
			get;
			set;
		}

		public bool IsFiltrarDataDeReferencia
		{
			get;
			set;
		}

		public List<int> IdsLocaisDePecuaria
		{
			get;
			set;
		}

		public BasicPeriodoDTO PeriodoDeReferencia
		{
			get;
			set;
		}

		public static void Copia(FiltroDeConsumosDeRacoesDaPecuariaDTO origem, FiltroDeConsumosDeRacoesDaPecuariaDTO destino)
		{
			destino.IsFiltrarLocaisDePecuaria = origem.IsFiltrarLocaisDePecuaria;
			destino.IsFiltrarLocaisDeArmazenagem = origem.IsFiltrarLocaisDeArmazenagem;
			destino.IsFiltrarDataDeReferencia = origem.IsFiltrarDataDeReferencia;
			// A null list stays null in the copy; otherwise ToList makes a new list, so adding ids
			// to the copy leaves origem unchanged.
			destino.IdsLocaisDePecuaria = ((origem.IdsLocaisDePecuaria == null) ? null : origem.IdsLocaisDePecuaria.ToList());
			// No null check here, so PeriodoDeReferencia must be set before Copia or Clona;
			// otherwise Clone is called on null and throws.
			destino.PeriodoDeReferencia = origem.PeriodoDeReferencia.Clone();
		}

		public FiltroDeConsumosDeRacoesDaPecuariaDTO Clona()
		{
			FiltroDeConsumosDeRacoesDaPecuariaDTO filtroDeConsumosDeRacoesDaPecuariaDTO = new FiltroDeConsumosDeRacoesDaPecuariaDTO();
			Copia(this, filtroDeConsumosDeRacoesDaPecuariaDTO);
			return filtroDeConsumosDeRacoesDaPecuariaDTO;
		}
	}
}
