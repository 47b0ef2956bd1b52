/*
 * Holds weighing tolerances per ingredient class and the change log of the system parameter they
 * are stored under, converting to and from transfer objects. Fody's PropertyChanged weaving makes
 * its auto-property setters raise change notifications. Atualiza rebuilds Classes from a DTO;
 * GeraDTO maps Classes back and adds the latest log entry, which Logs loads lazily through
 * Repositorio.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Administracao;
using Domain.Racoes;
using PropertyChanged;
using System.Runtime.Serialization;
using Domain.interfaces;
using DataTransfer.DTO;

namespace Domain.Racoes
{
	[AddINotifyPropertyChangedInterface]
	public class ToleranciasPesagemIngredientesParaRacoesBO
	{
		[IgnoreDataMember] public IRepositorio Repositorio { get; set; }
		public List<ClasseBO> Classes { get; set; }
		/// <summary>
		/// Exact name match; null when no class has that name, and throws if Classes was never
		/// assigned.
		/// </summary>
		public ClasseBO Medicamentos { get { return Classes.FirstOrDefault(c => c.Nome == "Medicamentos"); } }
		public ClasseBO MicroIngredientes { get { return Classes.FirstOrDefault(c => c.Nome == "Micro Ingredientes"); } }
		[IgnoreDataMember] public List<TransacaoRealizadaBO> Logs
		{
			get
			{
				// Loaded once and cached; when the parameter is missing, null is returned without
				// caching, so the next read queries again. Repositorio must be set first.
				if (logs == null)
				{
					var parametro = Repositorio.ParametrosDeSistema.ConsultaParametro("TOLERANCIAS_PESAGEM_INGREDIENTES_PARA_RACOES");
					if (parametro == null)
						return null;
					logs = Repositorio.TransacoesRealizadas.ListaTransacoes("PARÂMETROS DE SISTEMA", parametro.Id);
					Repositorio.Associa(logs);
				}

				return logs;
			}
		}

		private List<TransacaoRealizadaBO> logs;

		/// <summary>
		/// Replaces the whole Classes list; the cached logs are left untouched.
		/// </summary>
		public void Atualiza(ToleranciasPesagemIngredientesParaRacoesDTO toleranciasDTO)
		{
			Classes = new List<ClasseBO>();
			foreach (var classe in toleranciasDTO.Classes)
			{
				var classeBO = new ClasseBO() { Nome = classe.Nome, Tolerancia = classe.Tolerancia };
				Classes.Add(classeBO);
			}
		}

		public ToleranciasPesagemIngredientesParaRacoesDTO GeraDTO()
		{
			// Null when the parameter is missing or no log exists, which gives the DTO a null Log;
			// Classes must be non-null here.
			var  log = Logs?.LastOrDefault();
			var toleranciasDTO = new ToleranciasPesagemIngredientesParaRacoesDTO()
			                     {
									 Classes = Classes.Select(c => c.GeraDTO()).ToList(),
									 Log = log != null ? new ToleranciasPesagemIngredientesParaRacoesDTO.LogDTO()
									 {
										 DataEHora = log.DataEHora,
										 NomeDoUsuario = log.NomeDoUsuario
									 } : null,
			                     };
			return toleranciasDTO;
		}

		public class ClasseBO
		{
			public string Nome { get; set; }
			public decimal Tolerancia { get; set; }

			public ToleranciasPesagemIngredientesParaRacoesDTO.ClasseDTO GeraDTO()
			{
				var classeDTO = new ToleranciasPesagemIngredientesParaRacoesDTO.ClasseDTO() { Nome = Nome, Tolerancia = Tolerancia };
				return classeDTO;
			}
		}
	}
}
