/*
 * Splits each requested tax amount across cost centres for one company and competence month, using
 * one of two modes picked by a string option. CalculaRateio checks the request and stores it in
 * Request for the private helpers. The helpers then fill the Response created in the constructor,
 * and the same Response is returned on every call. In proportional mode, each cost centre's weight
 * is its net payroll total across all companies sharing the company's unformatted CNPJ/CPF. In
 * repeat mode, the weights come from the previous month's split for the same revenue code. In both
 * modes, shares are rounded to two decimals, and the leftover goes to the last share so the shares
 * add up to the item value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.service;

namespace Domain.Financeiro
{
	public class RateioDeTributoSobreFolhaService : BasicService
	{

		#region Constants

		private const int menorMes = 1;
		private const int maiorMes = 12;

		#endregion


		#region Atributos

		private readonly int menorAno;
		private readonly int maiorAno;

		#endregion


		private RateioDeTributoSobreFolhaRequest Request { get; set; }
		private RateioDeTributoSobreFolhaResponse Response { get; }

		public RateioDeTributoSobreFolhaService(IRepositorio repositorio)
		{
			// The accepted year range is set when the service is built: if today falls in year Y,
			// years Y-40 through Y+1 pass.
			menorAno = DateTime.Today.AddYears(-40).Year;
			maiorAno = DateTime.Today.AddYears(1).Year;
			Response = new RateioDeTributoSobreFolhaResponse();
			this.repositorio = repositorio;
		}

		public RateioDeTributoSobreFolhaResponse CalculaRateio(RateioDeTributoSobreFolhaRequest request)
		{
			Request = request;

			if (request.IdEmpresa == 0)
				throw new Exception("Empresa não informada!");

			if (request.MesDeCompetencia < menorMes || request.MesDeCompetencia > maiorMes)
				throw new Exception("Mês de competência inválido!");

			if (request.AnoDeCompetencia < menorAno || request.AnoDeCompetencia > maiorAno)
				throw new Exception("Ano de competência inválido!");

			// After this check, every item has a positive Valor, so each item gets a non-empty
			// split.
			if (request.Itens.Any(i => i.Valor <= 0))
				throw new Exception("Valor não informado para um ou mais códigos de receita!");

			// For any other option string, neither helper runs, and Response comes back with
			// whatever Itens it already held.
			switch (request.OpcaoDeRateio)
			{
				case "ProporcionalAosSalarios":
					calculaRateioProporcionalAosSalarios();
					break;
				case "RepeticaoDoMesAnterior":
					repeteRateioDoMesAnterior();
					break;
			}

			return Response;
		}

		private void calculaRateioProporcionalAosSalarios()
		{
			var empresa = repositorio.Empresas.ConsultaEmpresa(Request.IdEmpresa);
			if (empresa == null)
				throw new Exception("Empresa não encontrada!");

			// Payroll is gathered from every company returned for the same unformatted CNPJ/CPF,
			// not only from the requested company.
			var empresas = repositorio.Empresas.ListaEmpresasPeloCnpjCpf(empresa.CnpjCpfSemFormatacao);
			var idsEmpresas = empresas.Select(e => e.Id).ToList();

			var folhasDePagamento = from f in repositorio.FolhasDePagamento.ListaFolhas(idsEmpresas, Request.AnoDeCompetencia, Request.MesDeCompetencia)
					   group f by f.IdCentroDeCusto into centrosDeCustos
					   select new
					   {
						   IdCentroDeCustos = centrosDeCustos.Key,
						   Valor = centrosDeCustos.Sum(g => g.ValorTotalLiquido)
					   };
			var rateioBase = folhasDePagamento.ToList();
			var totalGeral = rateioBase.Sum(f => f.Valor);

			// This guard also keeps the per-centre percentage below from dividing by zero.
			if (totalGeral == 0)
				throw new Exception($"Não há folhas lançadas para a compentência {Request.MesDeCompetencia:00}/{Request.AnoDeCompetencia}");

			var idsCentrosDeCustos = rateioBase.Select(f => f.IdCentroDeCustos).ToList();
			// The pool is built from every centre id before the loop looks up each centre's name
			// with Consulta.
			repositorio.CentrosDeCustos.CriaPool(idsCentrosDeCustos);

			Response.Itens = new List<RateioDeTributoSobreFolhaResponse.Item>();
			foreach (var i in Request.Itens)
			{
				var item = new RateioDeTributoSobreFolhaResponse.Item
				{
					IdReceitaESocial = i.IdReceitaESocial,
					Valor = i.Valor,
					Rateios = new List<RateioDeTributoSobreFolhaResponse.Rateio>()
				};
				Response.Itens.Add(item);

				foreach (var r in rateioBase)
				{
					// For example, centre totals of 600 and 400 give a total of 1000, so an item
					// of 100.00 splits into 60.00 and 40.00.
					var percentual = r.Valor / totalGeral;

					var rateio = new RateioDeTributoSobreFolhaResponse.Rateio
					{
						IdCentroDeCustos = r.IdCentroDeCustos,
						NomeDoCentroDeCustos = repositorio.CentrosDeCustos.Consulta(r.IdCentroDeCustos)?.Nome,
						Valor = Math.Round(item.Valor * percentual, 2)
					};
					item.Rateios.Add(rateio);
				}

				// For example, three equal centres give 33.33 each for an item of 100.00, which
				// sums to 99.99. The 0.01 difference goes to the last share, which becomes 33.34.
				var totalRateio = item.Rateios.Sum(r => r.Valor);
				var diferenca = item.Valor - totalRateio;
				if (diferenca != 0)
				{
					var ultimoRateio = item.Rateios.Last();
					ultimoRateio.Valor += diferenca;
				}
			}
		}

		private void repeteRateioDoMesAnterior()
		{
			// January wraps to December of the previous year: month 1 of year Y becomes 12/Y-1,
			// while month 5 becomes 4/Y.
			var mesDeCompetenciaAnterior = Request.MesDeCompetencia - 1;
			if (mesDeCompetenciaAnterior < menorMes)
				mesDeCompetenciaAnterior = maiorMes;

			var anoDeCompetenciaAnterior = mesDeCompetenciaAnterior == maiorMes ? (Request.AnoDeCompetencia - 1) : Request.AnoDeCompetencia;

			var tributosSobreFolha = from t in repositorio.TributosSobreFolha.ListaTributos(Request.IdEmpresa, anoDeCompetenciaAnterior, mesDeCompetenciaAnterior)
									 select t;

			var tributos = tributosSobreFolha.ToList();
			if (!tributos.Any())
				throw new Exception($"Não há tributos lançados para o mês de competência {mesDeCompetenciaAnterior:00}/{anoDeCompetenciaAnterior}");

			Response.Itens = new List<RateioDeTributoSobreFolhaResponse.Item>();
			foreach (var i in Request.Itens)
			{
				var item = new RateioDeTributoSobreFolhaResponse.Item
				{
					IdReceitaESocial = i.IdReceitaESocial,
					Valor = i.Valor,
					Rateios = new List<RateioDeTributoSobreFolhaResponse.Rateio>()
				};
				Response.Itens.Add(item);

				var rateios = new List<TributoSobreFolhaBO.Rateio>();
				foreach (var t in tributos)
				{
					var itemAnterior = t.Itens.FirstOrDefault(x => x.IdReceitaESocial == item.IdReceitaESocial);
					if (itemAnterior == null)
						continue;    // Ignora, tributos podem ter composições diferentes

					// Splits from every previous-month tax that carries this revenue code are
					// merged, and they are regrouped by cost centre below.
					rateios.AddRange(itemAnterior.Rateios);
				}
				if (!rateios.Any())
					throw new Exception("Não ha rateios no mês anterior para um ou mais códigos de receita!");

				var rateioBase = from r in rateios
								 group r by r.IdCentroDeCustos into centrosDeCustos
								 select new
								 {
									 IdCentroDeCustos = centrosDeCustos.Key,
									 Valor = centrosDeCustos.Sum(g => g.Valor)
								 };
				// Each centre's weight is the sum of the amounts it received last month for this
				// revenue code.
				var rateioAgrupado = rateioBase.ToList(); 
				var valorTotalRateioAgrupado = rateioAgrupado.Sum(f => f.Valor);

				var idsCentrosDeCustos = rateioAgrupado.Select(f => f.IdCentroDeCustos).ToList();
				// Unlike the proportional mode, the pool here is built once per item, because each
				// revenue code can have its own set of centres.
				repositorio.CentrosDeCustos.CriaPool(idsCentrosDeCustos);

				foreach (var r in rateioAgrupado)
				{
					var percentual = r.Valor / valorTotalRateioAgrupado;

					var rateio = new RateioDeTributoSobreFolhaResponse.Rateio
					{
						IdCentroDeCustos = r.IdCentroDeCustos,
						NomeDoCentroDeCustos = repositorio.CentrosDeCustos.Consulta(r.IdCentroDeCustos)?.Nome,
						Valor = Math.Round(item.Valor * percentual, 2)
					};
					item.Rateios.Add(rateio);
				}

				var totalRateio = item.Rateios.Sum(r => r.Valor);
				var diferenca = item.Valor - totalRateio;
				// The rounding leftover goes to the last grouped centre, as in the proportional
				// mode.
				if (diferenca != 0)
				{
					var ultimoRateio = item.Rateios.Last();
					ultimoRateio.Valor += diferenca;
				}
			}
		}
	}
}
