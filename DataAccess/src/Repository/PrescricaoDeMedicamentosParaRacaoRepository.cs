/*
 * Reads, deletes and saves medicine prescriptions for feed together with their list of prescribed
 * medicines. Reading loads the header, then the medicines by sequence. Saving writes the header,
 * reconciles the stored medicines with the BO by Id, and hooks the BO's Id changes onto each
 * medicine row. Nothing here submits: deletion and saving queue their work for the caller's
 * SubmitChanges.
 */
using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Veterinary prescriptions of medicines for feed and the medicines prescribed. Saving queues
    /// the writes for the caller's SubmitChanges: a new prescription's Id reaches its medicines,
    /// and the rows still waiting to be inserted, through the change events when it is inserted.
    /// </summary>
    public class PrescricaoDeMedicamentosParaRacaoRepository : RepositoryBase, IPrescricaoDeMedicamentosParaRacaoRepository
    {
        /// <summary>
        /// The prescription with its medicines; null when there is none.
        /// </summary>
        public PrescricaoDeMedicamentosParaRacaoBO ConsultaPrescricao(int idPrescricao)
        {
            // Header first; the medicines are queried only when it exists.
            var prescricao = (from p in Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>()
                              where p.Id == idPrescricao
                              select new PrescricaoDeMedicamentosParaRacaoBO
                              {
                                  Id = p.Id,
                                  TimeStamp = p.TimeStamp,
                                  DataDeEmissao = p.DataDeEmissao,
                                  IdVeterinario = p.IdVeterinario,
                                  IdRacao = p.IdRacao,
                                  IdGranja = p.IdGranja,
                                  QuantidadeDeRacao = p.QuantidadeDeRacao,
                                  DiasDeValidade = p.DiasDeValidade
                              }).FirstOrDefault();
            if (prescricao == null) return null;

            // Sorted by Sequencia, with Id breaking ties between equal sequences.
            prescricao.AdicionaMedicamentosPrescritos((from m in Db.GetTable<MedicamentoPrescritoParaRacaoEntity>()
                                                       where m.IdPrescricao == idPrescricao
                                                       orderby m.Sequencia, m.Id
                                                       select new PrescricaoDeMedicamentosParaRacaoBO.MedicamentoPrescritoBO
                                                       {
                                                           Id = m.Id,
                                                           TimeStamp = m.TimeStamp,
                                                           IdPrescricao = m.IdPrescricao,
                                                           Sequencia = m.Sequencia,
                                                           IdMedicamento = m.IdMedicamento,
                                                           DoseMgPorKgPV = m.DoseMgPorKgPV,
                                                           InclusaoKgPorTon = m.InclusaoKgPorTon
                                                       }).ToList());
            return prescricao;
        }

        public void ExcluiPrescricao(int idPrescricao)
        {
            var table = Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>();
            var entity = table.FirstOrDefault(p => p.Id == idPrescricao);
            // An unknown Id throws before anything is queued; the medicines are queued for
            // deletion ahead of the prescription.
            if (entity == null) throw new Exception("Prescrição não encontrada!");
            var medicamentos = Db.GetTable<MedicamentoPrescritoParaRacaoEntity>();
            medicamentos.DeleteAllOnSubmit(medicamentos.Where(m => m.IdPrescricao == idPrescricao).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Writes the prescription and makes its stored medicines exactly the BO's: new ones are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaPrescricao(PrescricaoDeMedicamentosParaRacaoBO prescricaoBO)
        {
            var table = Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>();
            PrescricaoDeMedicamentosParaRacaoEntity entity;

            // Id 0 adds a prescription. For any other Id it must already exist.
            if (prescricaoBO.Id == 0)
            {
                entity = new PrescricaoDeMedicamentosParaRacaoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(p => p.Id == prescricaoBO.Id);
                if (entity == null) throw new Exception("Prescrição não encontrada!");
            }
            entity.DataDeEmissao = prescricaoBO.DataDeEmissao;
            entity.IdVeterinario = prescricaoBO.IdVeterinario;
            entity.IdRacao = prescricaoBO.IdRacao;
            entity.IdGranja = prescricaoBO.IdGranja;
            entity.QuantidadeDeRacao = prescricaoBO.QuantidadeDeRacao;
            entity.DiasDeValidade = prescricaoBO.DiasDeValidade;
            Copia(prescricaoBO.TimeStamp, entity.TimeStamp);
            // The BO listens to its row's property changes.
            entity.PropertyChanged += prescricaoBO.EntityChanged;

            var medicamentos = Db.GetTable<MedicamentoPrescritoParaRacaoEntity>();
            // A new prescription has no stored medicines, so the query is skipped. The loop
            // removes each matched entry, so what remains is the set to delete.
            var gravados = prescricaoBO.Id == 0 ? new Dictionary<int, MedicamentoPrescritoParaRacaoEntity>() : medicamentos.Where(m => m.IdPrescricao == prescricaoBO.Id).ToDictionary(m => m.Id);

            foreach (var medicamento in prescricaoBO.MedicamentosPrescritos)
            {
                // For a new prescription this is 0; the handler below later overwrites the row's
                // value when the BO's Id changes.
                medicamento.IdPrescricao = prescricaoBO.Id;
                MedicamentoPrescritoParaRacaoEntity linha;
                if (medicamento.Id == 0)
                {
                    linha = new MedicamentoPrescritoParaRacaoEntity();
                    medicamentos.InsertOnSubmit(linha);
                }
                else
                {
                    // An unknown nonzero Id aborts the save instead of inserting a row.
                    if (!gravados.TryGetValue(medicamento.Id, out linha)) throw new Exception(string.Format("Medicamento prescrito {0} não encontrado!", medicamento.Id));
                    gravados.Remove(medicamento.Id);
                }
                linha.IdPrescricao = medicamento.IdPrescricao;
                linha.Sequencia = medicamento.Sequencia;
                linha.IdMedicamento = medicamento.IdMedicamento;
                linha.DoseMgPorKgPV = medicamento.DoseMgPorKgPV;
                linha.InclusaoKgPorTon = medicamento.InclusaoKgPorTon;
                Copia(medicamento.TimeStamp, linha.TimeStamp);

                // Each handler captures its own row.
                var registro = linha;
                // Runs whenever the BO announces a change of Id and points this row at the new Id.
                // Rows of an existing prescription already hold that Id.
                prescricaoBO.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") registro.IdPrescricao = prescricaoBO.Id; };
                linha.PropertyChanged += medicamento.EntityChanged;
            }

            // Leftovers are stored rows missing from the BO. Example: stored 10 and 11, BO
            // medicines 11 and 0: 11 is updated, one is inserted and 10 is deleted.
            if (gravados.Any()) medicamentos.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
