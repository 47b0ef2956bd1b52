/*
 * Holds two flags and two lists of client ids for filtering. Copia copies the flags and builds new
 * lists with ToList, so the copy's lists can change without touching origem.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
	public class FiltroDeContasAReceberPorOrigemDTO
	{
		public bool IsFiltrarClientesDORNEVO
		{
			get;
			set;
		}

		public bool IsFiltrarClientes
		{
			get;
			set;
		}

		public List<int> IdsClientesDORNEVO
		{
			get;
			set;
		}

		public List<int> IdsClientes
		{
			get;
			set;
		}

		public static void Copia(FiltroDeContasAReceberPorOrigemDTO origem, FiltroDeContasAReceberPorOrigemDTO destino)
		{
			destino.IsFiltrarClientesDORNEVO = origem.IsFiltrarClientesDORNEVO;
			destino.IsFiltrarClientes = origem.IsFiltrarClientes;
			// Both lists must be non-null, because ToList on a null source throws
			// ArgumentNullException.
			destino.IdsClientesDORNEVO = origem.IdsClientesDORNEVO.ToList();
			destino.IdsClientes = origem.IdsClientes.ToList();
		}

		public FiltroDeContasAReceberPorOrigemDTO Clona()
		{
			FiltroDeContasAReceberPorOrigemDTO filtroDeContasAReceberPorOrigemDTO = new FiltroDeContasAReceberPorOrigemDTO();
			Copia(this, filtroDeContasAReceberPorOrigemDTO);
			return filtroDeContasAReceberPorOrigemDTO;
		}
	}
}
