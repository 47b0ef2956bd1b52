/*
 * Reads, saves and deletes a feed-medication dosage together with its rows of dosed medicines.
 * ConsultaDosagem builds the BO from the dosage row and then from its medicines, ordered by Id.
 * SalvaDosagem updates the dosage row and reconciles the stored medicine rows against the BO's
 * list. PropertyChanged subscriptions tie each entity to its BO, and each medicine BO to its row,
 * for changes made after these calls.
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
    /// Medicine dosages of feed batches with the medicines dosed. Saving and deleting queue the
    /// writes for the caller's SubmitChanges: a new dosage's Id reaches its medicines through
    /// DosagemChanged, and from them the rows still waiting to be inserted.
    /// </summary>
    public class DosagemDeMedicamentosParaRacaoRepository : RepositoryBase, IDosagemDeMedicamentosParaRacaoRepository
    {
        /// <summary>
        /// The dosage with its medicines; null when there is none.
        /// </summary>
        public DosagemDeMedicamentosParaRacaoBO ConsultaDosagem(int idDosagem)
        {
            var entity = Db.GetTable<DosagemDeMedicamentosParaRacaoEntity>().FirstOrDefault(d => d.Id == idDosagem);
            if (entity == null) return null;

            var dosagem = new DosagemDeMedicamentosParaRacaoBO
            {
                Id = entity.Id,
                TimeStamp = entity.TimeStamp,
                IdBatelada = entity.IdBatelada,
                IdRacao = entity.IdRacao,
                IdGranja = entity.IdGranja,
                IdPrescricao = entity.IdPrescricao,
                QuantidadeDeRacaoDaBatelada = entity.QuantidadeDeRacaoDaBatelada,
                IdUsuario = entity.IdUsuario,
                DataEHora = entity.DataEHora
            };
            // Medicines are read in a second query and handed to the BO as one list; a dosage
            // without medicines gets an empty list.
            dosagem.AdicionaMedicamentosDosados((from m in Db.GetTable<MedicamentoDosadoParaRacaoEntity>()
                                                 where m.IdDosagem == idDosagem
                                                 orderby m.Id
                                                 select new DosagemDeMedicamentosParaRacaoBO.MedicamentoDosadoBO
                                                 {
                                                     Id = m.Id,
                                                     TimeStamp = m.TimeStamp,
                                                     IdDosagem = m.IdDosagem,
                                                     IdMedicamento = m.IdMedicamento,
                                                     DoseMgPorKgPV = m.DoseMgPorKgPV,
                                                     InclusaoKgPorTon = m.InclusaoKgPorTon,
                                                     InclusaoKgTotal = m.InclusaoKgTotal,
                                                     InclusaoEfetivaKgTotal = m.InclusaoEfetivaKgTotal
                                                 }).ToList());
            return dosagem;
        }

        /// <summary>
        /// Queues the deletion of the dosage and its medicines.
        /// </summary>
        public void ExcluiDosagem(int idDosagem)
        {
            // The medicine rows are queued before the dosage row they refer to by IdDosagem. An Id
            // with no rows queues nothing and does not throw.
            var medicamentos = Db.GetTable<MedicamentoDosadoParaRacaoEntity>();
            medicamentos.DeleteAllOnSubmit(medicamentos.Where(m => m.IdDosagem == idDosagem).ToList());
            var dosagens = Db.GetTable<DosagemDeMedicamentosParaRacaoEntity>();
            dosagens.DeleteAllOnSubmit(dosagens.Where(d => d.Id == idDosagem).ToList());
        }

        /// <summary>
        /// Writes the dosage and makes its stored medicines exactly the BO's: new ones are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void SalvaDosagem(DosagemDeMedicamentosParaRacaoBO dosagemBO)
        {
            var table = Db.GetTable<DosagemDeMedicamentosParaRacaoEntity>();
            DosagemDeMedicamentosParaRacaoEntity entity;
            if (dosagemBO.Id == 0)
            {
                entity = new DosagemDeMedicamentosParaRacaoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(d => d.Id == dosagemBO.Id);
                // An unknown Id throws before any field or medicine row is touched.
                if (entity == null) throw new Exception("Dosagem não encontrada!");
            }
            entity.IdBatelada = dosagemBO.IdBatelada;
            entity.IdRacao = dosagemBO.IdRacao;
            entity.IdGranja = dosagemBO.IdGranja;
            entity.IdPrescricao = dosagemBO.IdPrescricao;
            entity.QuantidadeDeRacaoDaBatelada = dosagemBO.QuantidadeDeRacaoDaBatelada;
            entity.IdUsuario = dosagemBO.IdUsuario;
            entity.DataEHora = dosagemBO.DataEHora;
            Copia(dosagemBO.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += dosagemBO.EntityChanged;

            var medicamentos = Db.GetTable<MedicamentoDosadoParaRacaoEntity>();
            // Stored rows are indexed by their own Id. A new dosage has none yet, so the lookup is
            // skipped and every medicine becomes an insert.
            var gravados = dosagemBO.Id == 0 ? new Dictionary<int, MedicamentoDosadoParaRacaoEntity>() : medicamentos.Where(m => m.IdDosagem == dosagemBO.Id).ToDictionary(m => m.Id);
            foreach (var medicamento in dosagemBO.MedicamentosDosados)
            {
                MedicamentoDosadoParaRacaoEntity linha;
                // A medicine is inserted when its Id is 0 or is not among this dosage's stored
                // rows. A matched row is removed from gravados, so what remains at the end are
                // rows the BO no longer has. Example: stored rows 5, 6 and 7 with BO medicines 5,
                // 7 and one with Id 0 update 5 and 7, insert one row and delete 6.
                if (medicamento.Id == 0 || !gravados.TryGetValue(medicamento.Id, out linha))
                {
                    linha = new MedicamentoDosadoParaRacaoEntity();
                    medicamentos.InsertOnSubmit(linha);
                }
                else
                    gravados.Remove(medicamento.Id);
                // The row takes the BO's IdDosagem as it is now, which for a new dosage may not be
                // its final Id; the handler below keeps the two in step.
                linha.IdDosagem = medicamento.IdDosagem;
                linha.IdMedicamento = medicamento.IdMedicamento;
                linha.DoseMgPorKgPV = medicamento.DoseMgPorKgPV;
                linha.InclusaoKgPorTon = medicamento.InclusaoKgPorTon;
                linha.InclusaoKgTotal = medicamento.InclusaoKgTotal;
                linha.InclusaoEfetivaKgTotal = medicamento.InclusaoEfetivaKgTotal;
                Copia(medicamento.TimeStamp, linha.TimeStamp);

                // Each iteration's row and medicine are held in their own locals, so every handler
                // captured by the lambda updates the row of its own medicine.
                var registro = linha;
                var dosado = medicamento;
                // Only a change of the medicine's IdDosagem is copied to its row; the BO's other
                // property changes are ignored here.
                medicamento.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(dosado.IdDosagem)) registro.IdDosagem = dosado.IdDosagem; };
                linha.PropertyChanged += medicamento.EntityChanged;
            }
            if (gravados.Any()) medicamentos.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
