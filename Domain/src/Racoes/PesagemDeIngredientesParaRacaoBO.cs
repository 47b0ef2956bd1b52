/*
 * Holds an ingredient weighing record for a batch and the ingredient lines weighed in it, rebuilt
 * from a transfer object by Atualiza. Lines join through AdicionaIngredientePesado, which hands
 * them the parent's repository and subscribes them to the parent's PropertyChanged, so
 * PesagemChanged copies later Id or Repositorio changes into them. RemoveIngredientePesado drops
 * that subscription together with the list entry.
 */
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.Racoes
{
	public class PesagemDeIngredientesParaRacaoBO : BasicBO
	{
		public List<IngredientePesadoBO> IngredientesPesados { get; } = new List<IngredientePesadoBO>();
		public string TipoDePesagem { get; set; }
		public int IdBatelada { get; set; }
		public int IdUsuario { get; set; }
		public DateTime DataEHora { get; set; }

		/// <summary>
		/// True only for the exact, case-sensitive text "Micro"; null or any other value gives
		/// false.
		/// </summary>
		public bool IsMicroPesagem
		{
			get { return TipoDePesagem == "Micro"; }
		}

		/// <summary>
		/// IdPesagem is not set here; a line keeps the IdPesagem it already has until the parent
		/// raises an Id change.
		/// </summary>
		public void AdicionaIngredientePesado(IngredientePesadoBO ingredientePesado)
		{
			IngredientesPesados.Add(ingredientePesado);
			ingredientePesado.Repositorio = repositorio;
			PropertyChanged += ingredientePesado.PesagemChanged;
		}

		public void AdicionaIngredientesPesados(IEnumerable<IngredientePesadoBO> ingredientesPesados)
		{
			foreach (var ingredientePesado in ingredientesPesados)
			{
				AdicionaIngredientePesado(ingredientePesado);
			}
		}

		public void RemoveIngredientePesado(IngredientePesadoBO ingredientePesado)
		{
			PropertyChanged -= ingredientePesado.PesagemChanged;
			IngredientesPesados.Remove(ingredientePesado);
		}

		/// <summary>
		/// Iterates over a copy because RemoveIngredientePesado removes from IngredientesPesados,
		/// and changing a List during enumeration throws InvalidOperationException.
		/// </summary>
		public void RemoveIngredientesPesados()
		{
			var ingredientesPesados = IngredientesPesados.ToList();
			foreach (var ingredientePesado in ingredientesPesados)
			{
				RemoveIngredientePesado(ingredientePesado);
			}
		}

		/// <summary>
		/// Ingredientes must be non-null; existing lines are detached before the DTO's lines are
		/// added, so lines from earlier calls do not accumulate.
		/// </summary>
		public void Atualiza(PesagemDeIngredientesParaRacaoDTO pesagemDTO)
		{
			DataEHora = pesagemDTO.DataEHora;
			IdBatelada = pesagemDTO.IdBatelada;
			IdUsuario = pesagemDTO.IdUsuario;
			TipoDePesagem = pesagemDTO.TipoDePesagem;
			TimeStamp = pesagemDTO.TimeStamp;
			RemoveIngredientesPesados();
			foreach (var ingredientePesado in pesagemDTO.Ingredientes)
			{
				var ingredientePesadoBO = new IngredientePesadoBO()
				                          {
				                          	Id = ingredientePesado.Id,
				                          	IdPesagem = ingredientePesado.IdPesagem,
				                          	IdIngrediente = ingredientePesado.IdIngrediente,
				                          	InclusaoEfetivaKgTotal = ingredientePesado.InclusaoEfetivaKgTotal,
				                          };
				AdicionaIngredientePesado(ingredientePesadoBO);
			}
		}

		public class IngredientePesadoBO : BasicBO
		{
			public int IdPesagem { get; set; }
			public int IdIngrediente { get; set; }
			public decimal InclusaoEfetivaKgTotal { get; set; }

			/// <summary>
			/// Casts sender to the parent type, so it expects to be raised by a
			/// PesagemDeIngredientesParaRacaoBO; other property names are ignored.
			/// </summary>
			public void PesagemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				switch (e.PropertyName)
				{
					case ("Id"):
						IdPesagem = (sender as PesagemDeIngredientesParaRacaoBO).Id;
						break;
					case ("Repositorio"):
						repositorio = (sender as PesagemDeIngredientesParaRacaoBO).Repositorio;
						break;
				}
			}
		}
	}
}
