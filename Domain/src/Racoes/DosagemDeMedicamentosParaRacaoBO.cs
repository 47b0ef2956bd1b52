/*
 * Holds a medicated-feed dosing record and the medicine lines dosed into it, rebuilt from a
 * transfer object by Atualiza. Each line joins through AdicionaMedicamentoDosado, which gives it
 * the parent's Id and repository and subscribes it to the parent's PropertyChanged, so later
 * changes of the parent's Id or Repositorio reach every attached line through DosagemChanged.
 * Removal goes through RemoveMedicamentoDosado so the subscription leaves with the list entry.
 */
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.Racoes
{
	public class DosagemDeMedicamentosParaRacaoBO : BasicBO
	{
		public List<MedicamentoDosadoBO> MedicamentosDosados { get; } = new List<MedicamentoDosadoBO>();
		public int IdPrescricao { get; set; }
		public int IdBatelada;
		public int IdRacao;
		public decimal QuantidadeDeRacaoDaBatelada { get; set; }
		public int IdGranja;
		public int? IdUsuario { get; set; }
		public DateTime? DataEHora { get; set; }

		/// <summary>
		/// The subscription keeps IdDosagem and the repository in step when the parent's Id or
		/// Repositorio changes after the line is attached.
		/// </summary>
		public void AdicionaMedicamentoDosado(MedicamentoDosadoBO medicamentoDosado)
		{
			MedicamentosDosados.Add(medicamentoDosado);
			medicamentoDosado.IdDosagem = Id;
			medicamentoDosado.Repositorio = repositorio;
			PropertyChanged += medicamentoDosado.DosagemChanged;
		}

		public void AdicionaMedicamentosDosados(IEnumerable<MedicamentoDosadoBO> medicamentosDosados)
		{
			foreach (var pesagem in medicamentosDosados)
			{
				AdicionaMedicamentoDosado(pesagem);
			}
		}

		public void RemoveMedicamentoDosado(MedicamentoDosadoBO medicamentoDosado)
		{
			PropertyChanged -= medicamentoDosado.DosagemChanged;
			MedicamentosDosados.Remove(medicamentoDosado);
		}

		/// <summary>
		/// Iterates over a copy because RemoveMedicamentoDosado removes from MedicamentosDosados,
		/// and changing a List while enumerating it throws InvalidOperationException.
		/// </summary>
		public void RemoveMedicamentosDosados()
		{
			var medicamentosDosados = MedicamentosDosados.ToList();
			foreach (var medicamentoDosado in medicamentosDosados)
			{
				RemoveMedicamentoDosado(medicamentoDosado);
			}
		}

		/// <summary>
		/// Batelada, Granja, Prescricao, Racao and MedicamentosDosados are dereferenced without
		/// checks, so each must be non-null; a null Log leaves DataEHora and IdUsuario null. Old
		/// lines are detached first so the result matches the DTO.
		/// </summary>
		public void Atualiza(DosagemDeMedicamentosParaRacaoDTO dosagemDTO)
		{
			DataEHora = dosagemDTO.Log?.DataEHora;
			IdBatelada = dosagemDTO.Batelada.Id;
			IdGranja = dosagemDTO.Granja.Id;
			IdPrescricao = dosagemDTO.Prescricao.Id;
			IdRacao = dosagemDTO.Racao.Id;
			IdUsuario = dosagemDTO.Log?.IdUsuario;
			QuantidadeDeRacaoDaBatelada = dosagemDTO.Batelada.QuantidadeDeRacao;
			TimeStamp = dosagemDTO.TimeStamp;
			RemoveMedicamentosDosados();
			foreach (var medicamentoDosado in dosagemDTO.MedicamentosDosados)
			{
				var medicamentoDosadoBO = new MedicamentoDosadoBO()
				                          {
				                          	DoseMgPorKgPV = medicamentoDosado.DoseMgPorKgPV,
				                          	Id = medicamentoDosado.Id,
				                          	IdDosagem = medicamentoDosado.IdDosagem,
				                          	IdMedicamento = medicamentoDosado.Medicamento.Id,
				                          	InclusaoKgPorTon = medicamentoDosado.InclusaoKgPorTon,
				                          	InclusaoKgTotal = medicamentoDosado.InclusaoKgTotal,
				                          	InclusaoEfetivaKgTotal = medicamentoDosado.InclusaoEfetivaKgTotal,
				                          };
				// The IdDosagem copied from the DTO above is overwritten here with this dosage's
				// own Id.
				AdicionaMedicamentoDosado(medicamentoDosadoBO);
			}
		}

		public class MedicamentoDosadoBO : BasicBO
		{
			public int IdDosagem { get; set; }
			public int IdMedicamento { get; set; }
			public decimal DoseMgPorKgPV { get; set; }
			public decimal InclusaoKgPorTon { get; set; }
			public decimal InclusaoKgTotal { get; set; }
			public decimal InclusaoEfetivaKgTotal { get; set; }

			/// <summary>
			/// Casts sender to the parent type, so it expects to be raised by a
			/// DosagemDeMedicamentosParaRacaoBO; other property names are ignored.
			/// </summary>
			public void DosagemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				switch (e.PropertyName)
				{
					case ("Id"):
						IdDosagem = (sender as DosagemDeMedicamentosParaRacaoBO).Id;
						break;
					case ("Repositorio"):
						repositorio = (sender as DosagemDeMedicamentosParaRacaoBO).Repositorio;
						break;
				}
			}
		}
	}
}
