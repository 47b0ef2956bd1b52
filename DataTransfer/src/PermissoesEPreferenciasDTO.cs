/*
 * Bundles permission, user-preference and interface-element lists in one object; each list stays
 * null until assigned.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	public class PermissoesEPreferenciasDTO
	{
		public List<PermissaoPorFuncionalidadeDTO> Permissoes
		{
			get;
			set;
		}

		public List<PreferenciaDeUsuarioDTO> Preferencias
		{
			get;
			set;
		}

		public List<ElementoDeInterfaceDTO> ElementosDeInterface
		{
			get;
			set;
		}
	}
}
