/*
 * Spreads each supplier invoice's net value over the given payables in proportion to their
 * principal. It creates one integration per invoice and payable, dated today and stamped with the
 * same Guid. Each integration goes both into its invoice's Integracoes and into the returned list.
 */
using Domain.Financeiro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Compras {
	public class IntegracaoDeNotaFiscalDeFornecedorFactory {
		public List<IntegracaoDeNotaFiscalDeFornecedorBO> CriaIntegracoes(IEnumerable<NotaFiscalDeCompraBO> notas, IEnumerable<ContaAPagarBO> contasAPagar, Guid uidFatura) {
			var valorTotalDasContas = contasAPagar.Sum(conta => conta.ValorPrincipal);
			var integracoesCriadas = new List<IntegracaoDeNotaFiscalDeFornecedorBO>();
			foreach (var nota in notas) {
				foreach (var conta in contasAPagar) {
					// Example: an invoice of 100.00 with payables of 1 and 2 gives shares of 1/3
					// and 2/3, rounded to 33.33 and 66.67. A zero total principal with payables
					// present throws DivideByZeroException.
					var percentualDoTotal = conta.ValorPrincipal / valorTotalDasContas;
					var integracao = new IntegracaoDeNotaFiscalDeFornecedorBO {
						Data = DateTime.Today,
						IdNotaFiscal = nota.Id,
						IdObjeto = conta.Id,
						TipoDeIntegracao = "CONTA A PAGAR",
						Valor = decimal.Round(nota.ValorLiquido * percentualDoTotal, 2),
						UidFatura = uidFatura
					};
					nota.Integracoes.Add(integracao);
					integracoesCriadas.Add(integracao);
				}
			}

			foreach (var nota in notas) {
				// A nonzero SaldoAIntegrar is added to the invoice's last integration, which is
				// the one for the final payable when any were created.
				if(nota.SaldoAIntegrar == 0) continue;
				var integracaoQueVaiReceberOValorQueZerou = nota.Integracoes.LastOrDefault();
				if (integracaoQueVaiReceberOValorQueZerou is null) {
					continue;
				}
				integracaoQueVaiReceberOValorQueZerou.Valor += nota.SaldoAIntegrar;
			}
			// Runs after that adjustment, so an integration it brings to zero also makes the call
			// throw.
			if (integracoesCriadas.Any(i => i.Valor == 0)) throw new Exception("Valor de integração zerado!");
			return integracoesCriadas;
		}
	}
}
