/*
 * Builds the withholding parameter for one tax from a ledger account, applying the same mapping to
 * the account's business object and to its DTO. A null account gives a parameter that carries only
 * the tax name.
 */
using DataTransfer.DTO;

namespace Domain.ContabilidadeGerencial
{
	public class ParametrosDasRetencoesDeImpostosFactory
	{
		public ParametrosDasRetencoesDeImpostosDTO.Parametro CriaParametro(string nomeDoTributo, ContaContabilBO conta)
		{
			var r = new ParametrosDasRetencoesDeImpostosDTO.Parametro();
			r.NomeDoTributo = nomeDoTributo;
			//
			if (conta == null)
				return r;
			//
			r.IdConta = conta.Id;
			r.CodigoReduzidoDaConta = conta.CodigoReduzido;
			// The shown text is CodigoReduzido, a dash and Nome: code 2101 with name Impostos
			// gives "2101 - Impostos".
			r.DescricaoDaConta = string.Format("{0} - {1}", conta.CodigoReduzido, conta.Nome);
			r.ExigeUnidadeDeNegocios = conta.ExigeUnidadeDeNegocios;
			r.ExigeCentroDeCustos = conta.ExigeCentroDeCustos;
			//
			return r;
		}

		public ParametrosDasRetencoesDeImpostosDTO.Parametro CriaParametro(string nomeDoTributo, ContaContabilDTO conta)
		{
			var r = new ParametrosDasRetencoesDeImpostosDTO.Parametro();
			r.NomeDoTributo = nomeDoTributo;
			//
			if (conta == null)
				return r;
			//
			r.IdConta = conta.Id;
			r.CodigoReduzidoDaConta = conta.CodigoReduzido;
			r.DescricaoDaConta = string.Format("{0} - {1}", conta.CodigoReduzido, conta.Nome);
			r.ExigeUnidadeDeNegocios = conta.ExigeUnidadeDeNegocios;
			r.ExigeCentroDeCustos = conta.ExigeCentroDeCustos;
			//
			return r;
		}
	}
}
