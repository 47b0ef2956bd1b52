/*
 * Maps account-level (grau) records between the GrauDeContaContabil entity and its DTO, and tells
 * whether a level can be deleted. Reads and writes go through GenericService on the WorkingUnit
 * data context; the delete check scans the chart of accounts.
 */
using System.Linq;
using DataAccess.Context;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;

namespace BusinessObjects.manager
{
    public class GrauDeContaContabilManager
    {
        public static GrauDeContaContabilDTO GetGrauDeContaContabilById(int id)
        {
            var grauEntidade = GenericService<AppDataContext, GrauDeContaContabil>.GetEntityById(WorkingUnit.GetDb(), id);

            var dto = new GrauDeContaContabilDTO();

            dto.Id = grauEntidade.Id;
            dto.Grau = grauEntidade.Grau;
            dto.Digitos = grauEntidade.Digitos;
            dto.Timestamp = grauEntidade.TimeStamp;

            return dto;
        }

        public static GrauDeContaContabilDTO Salva(GrauDeContaContabilDTO dto)
        {
            // Edits the existing entity found by dto.Id and copies the DTO's fields onto it.
            var grauEntidade = GenericService<AppDataContext, GrauDeContaContabil>.GetEntityById(WorkingUnit.GetDb(), dto.Id);

            grauEntidade.Id = dto.Id;
            grauEntidade.Grau = dto.Grau;
            // Digitos is nullable on the DTO; .Value throws InvalidOperationException when it is
            // empty.
            grauEntidade.Digitos = dto.Digitos.Value;

            GenericService<AppDataContext, GrauDeContaContabil>.Save(WorkingUnit.GetDb(), grauEntidade);

            dto.Id = grauEntidade.Id;
            // The timestamp set by the save is copied back so the caller's next save carries the
            // current value.
            dto.Timestamp = grauEntidade.TimeStamp;

            return dto;
        }

        /// <summary>
        /// The argument is a level number compared with each account's Grau, not a record id. Loads
        /// all accounts; returns true only when none uses this level.
        /// </summary>
        public static bool CanDeleteGrauDeContaContabil(int grau)
        {
            var contasContabeis = new ContaContabilRepository().ListaContas();
            var contasWithGrau = contasContabeis.Where(contaContabil => contaContabil.Grau == grau);
            return !contasWithGrau.Any();
        }
    }
}
