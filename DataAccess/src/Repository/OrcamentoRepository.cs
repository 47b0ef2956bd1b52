/*
 * Saves and deletes budgets and their amounts (verbas). SalvaOrcamento writes the budget with
 * SubmitChanges first so that it has an Id, then makes the stored amounts match the BO's list.
 * ExcluiOrcamento queues the deletion of the amounts before that of the budget. Neither method
 * submits the amount changes; the caller does.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrcamentoRepository : RepositoryBase, IOrcamentoRepository
    {
        /// <summary>
        /// Queues the deletion of the budget and its amounts; the caller submits.
        /// </summary>
        public void ExcluiOrcamento(int idOrcamento)
        {
            var verbas = Db.GetTable<VerbaDeOrcamentoEntity>();
            // An id with no budget queues nothing and throws nothing.
            verbas.DeleteAllOnSubmit(verbas.Where(v => v.IdOrcamento == idOrcamento).ToList());
            var orcamentos = Db.GetTable<OrcamentoEntity>();
            orcamentos.DeleteAllOnSubmit(orcamentos.Where(o => o.Id == idOrcamento).ToList());
        }

        /// <summary>
        /// Writes the budget at once, so it has its id, then queues its amounts as exactly those
        /// of the BO; the caller submits. A new budget without a number gets the next one, and a
        /// budget without a version gets version 1; both are set back on the BO with the id and
        /// the version stamp.
        /// </summary>
        public void SalvaOrcamento(OrcamentoBO orcamento)
        {
            var orcamentos = Db.GetTable<OrcamentoEntity>();
            OrcamentoEntity entity;
            if (orcamento.Id == 0)
            {
                entity = new OrcamentoEntity();
                orcamentos.InsertOnSubmit(entity);
            }
            else
            {
                entity = orcamentos.FirstOrDefault(o => o.Id == orcamento.Id);
                if (entity == null) throw new Exception("Orçamento não encontrado!");
                Copia(orcamento.TimeStamp, entity.TimeStamp);
            }
            if (orcamento.Numero == 0)
                orcamento.Numero = (orcamentos.Max(o => (int?)o.Numero) ?? 0) + 1;
            if (orcamento.Versao == 0)
                orcamento.Versao = 1;

            entity.Numero = orcamento.Numero;
            entity.Versao = orcamento.Versao;
            entity.Titulo = orcamento.Titulo;
            entity.DataInicial = orcamento.DataInicial;
            entity.DataFinal = orcamento.DataFinal;
            entity.Abrangencia = orcamento.Abrangencia;
            // The id lists are stored as comma-separated text: [1, 2, 5] becomes "1,2,5", and a
            // null list is joined as an empty list.
            entity.IdsEmpresas = string.Join(",", orcamento.IdsEmpresas ?? new List<int>());
            entity.IdsUnidadesDeNegocio = string.Join(",", orcamento.IdsUnidadesDeNegocio ?? new List<int>());
            entity.IdsCentrosDeCustos = string.Join(",", orcamento.IdsCentrosDeCustos ?? new List<int>());
            // SubmitChanges writes every change pending in Db, including any queued before this
            // call.
            Db.SubmitChanges();
            orcamento.Id = entity.Id;
            orcamento.TimeStamp = entity.TimeStamp;

            var verbas = Db.GetTable<VerbaDeOrcamentoEntity>();
            var gravadas = verbas.Where(v => v.IdOrcamento == entity.Id).ToList();
            var ids = orcamento.Verbas.Select(v => v.Id).ToList();
            // Stored amounts whose Id is not in the BO are deleted. New amounts have Id 0, which
            // matches no stored row, so they do not protect any row from deletion.
            verbas.DeleteAllOnSubmit(gravadas.Where(v => !ids.Contains(v.Id)));
            foreach (var verba in orcamento.Verbas)
            {
                // A nonzero Id that is not among this budget's stored amounts is treated as new
                // and inserted, and the BO's Id is left as it was.
                var entityVerba = verba.Id == 0 ? null : gravadas.FirstOrDefault(v => v.Id == verba.Id);
                if (entityVerba == null) { entityVerba = new VerbaDeOrcamentoEntity(); verbas.InsertOnSubmit(entityVerba); }
                verba.IdOrcamento = entity.Id;
                // When set, Valores must have at least twelve entries: index 0 goes to Valor01 and
                // index 11 to Valor12. A null array writes twelve zeros.
                var valores = verba.Valores ?? new decimal[12];
                entityVerba.IdOrcamento = entity.Id;
                entityVerba.Grupo = verba.Grupo;
                entityVerba.IdConta = verba.IdConta;
                entityVerba.Valor01 = valores[0];
                entityVerba.Valor02 = valores[1];
                entityVerba.Valor03 = valores[2];
                entityVerba.Valor04 = valores[3];
                entityVerba.Valor05 = valores[4];
                entityVerba.Valor06 = valores[5];
                entityVerba.Valor07 = valores[6];
                entityVerba.Valor08 = valores[7];
                entityVerba.Valor09 = valores[8];
                entityVerba.Valor10 = valores[9];
                entityVerba.Valor11 = valores[10];
                entityVerba.Valor12 = valores[11];
            }
        }
    }
}
