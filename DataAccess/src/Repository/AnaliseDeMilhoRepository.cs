/*
 * Reads, saves and deletes corn quality analyses as AnaliseDeMilhoBO objects through the inherited
 * LINQ to SQL context Db. Weights and percentages are stored and read exactly as the BO holds
 * them; none is computed here. Saves and deletes only queue changes, so they take effect at the
 * caller's SubmitChanges. A save also links the BO to its entity through PropertyChanged.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Corn quality analyses. Saving and deleting queue the writes; the caller submits.
    /// </summary>
    public class AnaliseDeMilhoRepository : RepositoryBase, IAnaliseDeMilhoRepository
    {
        public AnaliseDeMilhoBO ConsultaAnalise(int idAnalise)
        {
            // Filters by Id before projecting, so only that one row is read; returns null when it
            // does not exist.
            return (from a in Db.GetTable<AnaliseDeMilhoEntity>()
                    where a.Id == idAnalise
                    select new AnaliseDeMilhoBO
                    {
                        TimeStamp = a.TimeStamp,
                        Id = a.Id,
                        IdEmpresa = a.IdEmpresa,
                        NumeroDaAmostra = a.NumeroDaAmostra,
                        DataEHora = a.DataEHora,
                        IdFornecedor = a.IdFornecedor,
                        PlacaDoVeiculo = a.PlacaDoVeiculo,
                        IdPesagem = a.IdPesagem,
                        PesoAmostraSuja = a.PesoAmostraSuja,
                        PesoAmostraLimpa = a.PesoAmostraLimpa,
                        PesoImpurezas = a.PesoImpurezas,
                        PesoQuebrados = a.PesoQuebrados,
                        PesoCarunchados = a.PesoCarunchados,
                        PesoArdidos = a.PesoArdidos,
                        PesoAvariados = a.PesoAvariados,
                        PesoArdidosEAvariados = a.PesoArdidosEAvariados,
                        PesoSadiosQuebrados = a.PesoSadiosQuebrados,
                        PesoGraosBons = a.PesoGraosBons,
                        PercentualUmidade = a.PercentualUmidade,
                        PercentualAmostraSuja = a.PercentualAmostraSuja,
                        PercentualAmostraLimpa = a.PercentualAmostraLimpa,
                        PercentualImpurezas = a.PercentualImpurezas,
                        PercentualQuebrados = a.PercentualQuebrados,
                        PercentualCarunchados = a.PercentualCarunchados,
                        PercentualArdidos = a.PercentualArdidos,
                        PercentualAvariados = a.PercentualAvariados,
                        PercentualArdidosEAvariados = a.PercentualArdidosEAvariados,
                        PercentualSadiosQuebrados = a.PercentualSadiosQuebrados,
                        PercentualGraosBons = a.PercentualGraosBons,
                        Tipo = a.Tipo,
                        NumeroNotaFiscal = a.NumeroNotaFiscal,
                        Observacoes = a.Observacoes,
                        PrefixoDaBalanca = a.PrefixoDaBalanca,
                        NumeroDoTicket = a.NumeroDoTicket
                    }).FirstOrDefault();
        }

        public void ExcluiAnalises(IEnumerable<int> idsAnalises)
        {
            // The ids are materialised so the list can be sent with the query. Rows are loaded and
            // each is queued for deletion, and ids with no row are skipped without error. An empty
            // list queues nothing.
            var ids = idsAnalises.ToList();
            var table = Db.GetTable<AnaliseDeMilhoEntity>();
            table.DeleteAllOnSubmit(table.Where(a => ids.Contains(a.Id)).ToList());
        }

        public void SalvaAnalise(AnaliseDeMilhoBO analise)
        {
            var table = Db.GetTable<AnaliseDeMilhoEntity>();
            AnaliseDeMilhoEntity entity;
            // Id 0 queues a new row, which is filled after being queued since the insert is sent
            // only at submit. Any other Id must match a stored analysis or the call throws.
            if (analise.Id == 0)
            {
                entity = new AnaliseDeMilhoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == analise.Id);
                if (entity == null) throw new Exception("Análise de milho não encontrada!");
            }
            entity.IdEmpresa = analise.IdEmpresa;
            entity.NumeroDaAmostra = analise.NumeroDaAmostra;
            entity.DataEHora = analise.DataEHora;
            entity.IdFornecedor = analise.IdFornecedor;
            entity.PlacaDoVeiculo = analise.PlacaDoVeiculo;
            entity.IdPesagem = analise.IdPesagem;
            // Each weight and its percentage are copied separately, so this method does not check
            // them against each other.
            entity.PesoAmostraSuja = analise.PesoAmostraSuja;
            entity.PesoAmostraLimpa = analise.PesoAmostraLimpa;
            entity.PesoImpurezas = analise.PesoImpurezas;
            entity.PesoQuebrados = analise.PesoQuebrados;
            entity.PesoCarunchados = analise.PesoCarunchados;
            entity.PesoArdidos = analise.PesoArdidos;
            entity.PesoAvariados = analise.PesoAvariados;
            entity.PesoArdidosEAvariados = analise.PesoArdidosEAvariados;
            entity.PesoSadiosQuebrados = analise.PesoSadiosQuebrados;
            entity.PesoGraosBons = analise.PesoGraosBons;
            entity.PercentualUmidade = analise.PercentualUmidade;
            entity.PercentualAmostraSuja = analise.PercentualAmostraSuja;
            entity.PercentualAmostraLimpa = analise.PercentualAmostraLimpa;
            entity.PercentualImpurezas = analise.PercentualImpurezas;
            entity.PercentualQuebrados = analise.PercentualQuebrados;
            entity.PercentualCarunchados = analise.PercentualCarunchados;
            entity.PercentualArdidos = analise.PercentualArdidos;
            entity.PercentualAvariados = analise.PercentualAvariados;
            entity.PercentualArdidosEAvariados = analise.PercentualArdidosEAvariados;
            entity.PercentualSadiosQuebrados = analise.PercentualSadiosQuebrados;
            entity.PercentualGraosBons = analise.PercentualGraosBons;
            entity.Tipo = analise.Tipo;
            entity.NumeroNotaFiscal = analise.NumeroNotaFiscal;
            entity.Observacoes = analise.Observacoes;
            entity.PrefixoDaBalanca = analise.PrefixoDaBalanca;
            entity.NumeroDoTicket = analise.NumeroDoTicket;
            // Copia receives the timestamps for new and existing rows alike.
            Copia(analise.TimeStamp, entity.TimeStamp);
            // Later changes reported by the entity are passed to the BO, such as values the
            // database assigns at submit.
            entity.PropertyChanged += analise.EntityChanged;
        }
    }
}
