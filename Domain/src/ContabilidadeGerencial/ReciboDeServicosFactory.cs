/*
 * Builds one service receipt, issued today, from a group of billable items, with one receipt item
 * per billable.
 */
using Domain.Servicos;
using Domain.Vendas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
	public class ReciboDeServicosFactory
	{
		public ReciboDeServicosBO CriaRecibo(IEnumerable<FaturavelBO> faturaveis)
		{
			// Due date, client and company are taken from the first billable alone; an empty
			// sequence makes First throw.
			var faturavel = faturaveis.First();

			var recibo = new ReciboDeServicosBO()
			{
				DataDeEmissao = DateTime.Today,
				DataDeVencimento = faturavel.DataDeVencimento,
				IdCliente = faturavel.IdCliente,
				IdEmpresa = faturavel.IdEmpresa,
			};

			foreach (var item in faturaveis)
			{
				var itemDeRecibo = new ReciboDeServicosBO.Item
				{
					Descricao = item.Descricao,
					IdContaCredito = item.IdContaDeReceita,
					IdUnidadeDeNegocio = item.IdUnidadeDeNegocio,
					Valor = item.ValorTotal,
				};

				recibo.AdicionaItem(itemDeRecibo);
			}

			return recibo;
		}
	}
}
