/*
 * Lists, reads and writes accrual adjustments as AjusteDeCompetenciaDTO objects, joining each row
 * with the names of its company, accounting account and business unit. The Query projection feeds
 * all reads. SalvaAjuste and IncluiAjustes copy DTO fields into entities through adapta, submit,
 * and then copy the database-assigned ids back into the DTOs.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Accrual adjustments: values of accounting entries moved to another reference date, with
    /// the names of company, account and business unit. Saving and deleting write at once.
    /// </summary>
    public class AjusteDeCompetenciaRepository : RepositoryBase
    {
        private IQueryable<AjusteDeCompetenciaDTO> Query
        {
            get
            {
                // Each join is a left outer join through DefaultIfEmpty. An adjustment whose
                // company, account or unit has no matching row is still listed, with that name
                // null.
                return from ajuste in Db.GetTable<AjusteDeCompetenciaEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on ajuste.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       join conta in Db.GetTable<ContaContabilEntity>() on ajuste.IdContaContabil equals conta.Id into contas
                       from conta in contas.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on ajuste.IdUnidadeDeNegocio equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       select new AjusteDeCompetenciaDTO
                       {
                           Id = ajuste.Id,
                           DataDeReferenciaOriginal = ajuste.DataDeReferenciaOriginal,
                           DataDeReferenciaAjustada = ajuste.DataDeReferenciaAjustada,
                           IdContaContabil = ajuste.IdContaContabil,
                           IdEmpresa = ajuste.IdEmpresa,
                           IdLancamento = ajuste.IdLancamento,
                           IdUnidadeDeNegocio = ajuste.IdUnidadeDeNegocio,
                           NomeDaContaContabil = conta.Nome,
                           NomeDaEmpresa = empresa.Nome,
                           NomeDaUnidadeDeNegocio = unidade.Nome,
                           NumeroDocumento = ajuste.NumeroDocumento,
                           Observacoes = ajuste.Observacoes,
                           Valor = ajuste.Valor
                       };
            }
        }

        public List<AjusteDeCompetenciaDTO> ListaAjustes()
        {
            // Lists the most recent adjusted date first; adjustments on the same date come in
            // ascending Id order.
            return Query.OrderByDescending(a => a.DataDeReferenciaAjustada).ThenBy(a => a.Id).ToList();
        }

        /// <summary>
        /// Null when there is no such adjustment.
        /// </summary>
        public AjusteDeCompetenciaDTO ConsultaAjuste(int idAjuste)
        {
            return Query.FirstOrDefault(a => a.Id == idAjuste);
        }

        public List<AjusteDeCompetenciaDTO> ListaAjustesDoLancamento(int idLancamentoContabil)
        {
            // An entry with no adjustments yields an empty list.
            return Query.Where(a => a.IdLancamento == idLancamentoContabil).OrderBy(a => a.Id).ToList();
        }

        public void SalvaAjuste(AjusteDeCompetenciaDTO ajuste)
        {
            var table = Db.GetTable<AjusteDeCompetenciaEntity>();
            AjusteDeCompetenciaEntity entity;
            // Id 0 inserts; any other Id must exist, or the call throws before anything is
            // written.
            if (ajuste.Id == 0)
            {
                entity = new AjusteDeCompetenciaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == ajuste.Id);
                if (entity == null) throw new Exception("Ajuste de competência não encontrado!");
            }
            adapta(ajuste, entity);
            // Submitting before reading entity.Id is what gives a new DTO the database's Id. The
            // submit also sends any other change pending in the shared context.
            Db.SubmitChanges();
            ajuste.Id = entity.Id;
        }

        /// <summary>
        /// Inserts the adjustments and writes at once.
        /// </summary>
        public void IncluiAjustes(IEnumerable<AjusteDeCompetenciaDTO> ajustes)
        {
            // ToList runs the Select once and keeps each DTO beside its entity. Without it, a
            // second enumeration would build fresh entities, and the ids copied back would come
            // from objects that were never inserted. Every item is inserted, whatever its Id.
            var pares = ajustes.Select(a => { var entity = new AjusteDeCompetenciaEntity(); adapta(a, entity); return new { a, entity }; }).ToList();
            Db.GetTable<AjusteDeCompetenciaEntity>().InsertAllOnSubmit(pares.Select(p => p.entity));
            // With an empty input nothing is inserted, but the submit still sends any other
            // pending changes.
            Db.SubmitChanges();
            // After the submit each entity carries its new Id, which is written back to its own
            // DTO.
            foreach (var par in pares) par.a.Id = par.entity.Id;
        }

        public void ExcluiAjuste(int idAjuste)
        {
            var table = Db.GetTable<AjusteDeCompetenciaEntity>();
            // A missing id throws and nothing is submitted.
            var entity = table.FirstOrDefault(a => a.Id == idAjuste);
            if (entity == null) throw new Exception("Ajuste de competência não encontrado!");
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }

        /// <summary>
        /// Copies every stored field except Id, which the database sets. The three names are not
        /// copied because they come only from the joins in Query.
        /// </summary>
        private static void adapta(AjusteDeCompetenciaDTO dto, AjusteDeCompetenciaEntity entity)
        {
            entity.DataDeReferenciaOriginal = dto.DataDeReferenciaOriginal;
            entity.DataDeReferenciaAjustada = dto.DataDeReferenciaAjustada;
            entity.IdContaContabil = dto.IdContaContabil;
            entity.IdEmpresa = dto.IdEmpresa;
            entity.IdLancamento = dto.IdLancamento;
            entity.IdUnidadeDeNegocio = dto.IdUnidadeDeNegocio;
            entity.NumeroDocumento = dto.NumeroDocumento;
            entity.Observacoes = dto.Observacoes;
            entity.Valor = dto.Valor;
        }
    }
}
