/*
 * Builds new supplier invoices with a fresh Uid, either from a batch of payables or from a single
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.entity;
using Domain.Financeiro;

namespace Domain.Compras
{
	public class FaturaDeFornecedorFactory
	{
		public FaturaDeFornecedorBO CriaFatura(IEnumerable<ContaAPagarBO> contasAPagar)
		{
			// Date and supplier come from the first payable only, while Valor sums them all; an
			// empty collection makes First throw, and a null DataEmissao makes Value throw.
			FaturaDeFornecedorBO faturaDeFornecedorBO = new FaturaDeFornecedorBO
			{
				DataDeEntrada = contasAPagar.First().DataEmissao.Value,
				IdFornecedor = contasAPagar.First().IdFornecedor,
				Uid = Guid.NewGuid(),
				Valor = contasAPagar.Sum((ContaAPagarBO c) => c.Valor)
			};
			return faturaDeFornecedorBO;
		}

		public FaturaDeFornecedorBO CriaFatura(ContaAPagar contaAPagar)
		{
			FaturaDeFornecedorBO faturaDeFornecedorBO = new FaturaDeFornecedorBO
			{
				DataDeEntrada = contaAPagar.DataEmissao.Value,
				IdFornecedor = contaAPagar.IdFornecedor,
				Uid = Guid.NewGuid(),
				Valor = contaAPagar.Valor
			};
			return faturaDeFornecedorBO;
		}
	}
}
