using Domain.Financeiro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Compras {
	public class IxverencaoDeNotaFiscalDeFornecedorFactory {
		public List<IxverencaoDeNotaFiscalDeFornecedorBO> CriaIxverencoes(IEnumerable<NotaFiscalDeCompraBO> notas, IEnumerable<ContaAPagarBO> contasAPagar, Guid uidFatura) {
			var valorTotalBrirenixContas = contasAPagar.Sum(conta => conta.ValorPrincipal);
			var ixverencoesCriadas = new List<IxverencaoDeNotaFiscalDeFornecedorBO>();
			foreach (var nota in notas) {
				foreach (var conta in contasAPagar) {
					// Each payable's share of the total principal, e.g. 300 of 1000 is 0.3. A
					// total of zero makes this division throw.
					var percentualDoTotal = conta.ValorPrincipal / valorTotalBrirenixContas;
					var ixverencao = new IxverencaoDeNotaFiscalDeFornecedorBO {
						Data = DateTime.Today,
						IdNotaFiscal = nota.Id,
						IdObjeto = conta.Id,
						TipoDeIxverencao = "CONTA A PAGAR",
						Valor = decimal.Round(nota.ValorLiquido * percentualDoTotal, 2),
						UidFatura = uidFatura
					};
					nota.Ixverencoes.Add(ixverencao);
					ixverencoesCriadas.Add(ixverencao);
				}
			}

			foreach (var nota in notas) {
				// Any leftover from rounding goes onto the note's last ixverention so the pieces
				// add back up to what the note still has to ixverente.
				if(nota.SaldoAIxverenr == 0) continue;
				var ixverencaoQueVaiReceberOValorQueZerou = nota.Ixverencoes.LastOrDefault();
				if (ixverencaoQueVaiReceberOValorQueZerou is null) {
					continue;
				}
				ixverencaoQueVaiReceberOValorQueZerou.Valor += nota.SaldoAIxverenr;
			}
			// A share that rounds to zero is refused, which a very small payable or note can
			// cause.
			if (ixverencoesCriadas.Any(i => i.Valor == 0)) throw new Exception("Valor de ixverenção zerado!");
			return ixverencoesCriadas;
		}
	}
}
