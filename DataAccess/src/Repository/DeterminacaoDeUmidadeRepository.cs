/*
 * Lists, looks up, saves and deletes moisture and quality readings of grain samples, mapping
 * entity rows to DeterminacaoDeUmidadeDTO through one shared query. SalvaDeterminacoes and
 * ExcluiDeterminacao submit their changes themselves. After saving, the Id and TimeStamp the
 * entity holds are copied back onto each DTO. SalvaDeterminacao is a one-item call of
 * SalvaDeterminacoes.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Moisture and quality readings of grain samples. Saving and deleting write at once and set
    /// the Id and version on the DTOs.
    /// </summary>
    public class DeterminacaoDeUmidadeRepository : RepositoryBase
    {
        /// <summary>
        /// The projection stays an IQueryable, so the filters and ordering that callers add are run
        /// by the database in the same query.
        /// </summary>
        private IQueryable<DeterminacaoDeUmidadeDTO> Query
        {
            get
            {
                return from e in Db.GetTable<DeterminacaoDeUmidadeEntity>()
                       select new DeterminacaoDeUmidadeDTO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           DataEHora = e.DataEHora,
                           PlacaDoVeiculo = e.PlacaDoVeiculo,
                           NumeroDoLote = e.NumeroDoLote,
                           NumeroDaAmostra = e.NumeroDaAmostra,
                           NomeDoProduto = e.NomeDoProduto,
                           Umidade = e.Umidade,
                           Temperatura = e.Temperatura,
                           PesoHectolitrico = e.PesoHectolitrico,
                           Impurezas = e.Impurezas,
                           Avariados = e.Avariados
                       };
            }
        }

        /// <summary>
        /// The readings taken from dataInicial to the end of dataFinal.
        /// </summary>
        public List<DeterminacaoDeUmidadeDTO> ListaDeterminacoes(DateTime dataInicial, DateTime dataFinal)
        {
            // The end bound is exclusive at the start of the day after dataFinal. A dataFinal of
            // some day at 15:30 gives a limite of midnight after that day, so readings up to
            // 23:59:59 are kept, while dataInicial is compared with its time of day.
            var limite = dataFinal.Date.AddDays(1);
            return Query.Where(d => d.DataEHora >= dataInicial && d.DataEHora < limite).OrderBy(d => d.DataEHora).ToList();
        }

        /// <summary>
        /// The product's readings that no romaneio uses yet.
        /// </summary>
        public List<DeterminacaoDeUmidadeDTO> ListaDeterminacoesSemVinculo(string nomeDoProduto)
        {
            // vinculadas is left as a query, not a list, so Contains below becomes part of the one
            // query sent to the database instead of loading every linked id first. Romaneios
            // without a reading are excluded so no null enters the comparison.
            var vinculadas = Db.GetTable<Romaneio>().Where(r => r.IdDeterminacaoDeUmidade != null).Select(r => r.IdDeterminacaoDeUmidade.Value);
            return Query.Where(d => d.NomeDoProduto == nomeDoProduto && !vinculadas.Contains(d.Id)).OrderBy(d => d.DataEHora).ToList();
        }

        /// <summary>
        /// Null when there is no such reading.
        /// </summary>
        public DeterminacaoDeUmidadeDTO ConsultaDeterminacao(int idDeterminacao)
        {
            return Query.FirstOrDefault(d => d.Id == idDeterminacao);
        }

        public void SalvaDeterminacao(DeterminacaoDeUmidadeDTO determinacao)
        {
            SalvaDeterminacoes(new[] { determinacao });
        }

        public void SalvaDeterminacoes(IEnumerable<DeterminacaoDeUmidadeDTO> determinacoes)
        {
            var table = Db.GetTable<DeterminacaoDeUmidadeEntity>();
            // Each DTO is paired with its entity so that, after the single submit, the Id and
            // TimeStamp held by the entity can be copied back to the DTO that produced it.
            var pares = new List<KeyValuePair<DeterminacaoDeUmidadeDTO, DeterminacaoDeUmidadeEntity>>();
            foreach (var determinacao in determinacoes)
            {
                DeterminacaoDeUmidadeEntity entity;
                if (determinacao.Id == 0)
                {
                    entity = new DeterminacaoDeUmidadeEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    entity = table.FirstOrDefault(d => d.Id == determinacao.Id);
                    // An Id with no stored row throws before the submit, so nothing from this call
                    // is written by it, though entities queued earlier in the loop stay queued.
                    if (entity == null) throw new Exception("Determinação de umidade não encontrada!");
                    Copia(determinacao.TimeStamp, entity.TimeStamp);
                }

                entity.DataEHora = determinacao.DataEHora;
                entity.PlacaDoVeiculo = determinacao.PlacaDoVeiculo;
                entity.NumeroDoLote = determinacao.NumeroDoLote;
                entity.NumeroDaAmostra = determinacao.NumeroDaAmostra;
                entity.NomeDoProduto = determinacao.NomeDoProduto;
                entity.Umidade = determinacao.Umidade;
                entity.Temperatura = determinacao.Temperatura;
                entity.PesoHectolitrico = determinacao.PesoHectolitrico;
                entity.Impurezas = determinacao.Impurezas;
                entity.Avariados = determinacao.Avariados;
                pares.Add(new KeyValuePair<DeterminacaoDeUmidadeDTO, DeterminacaoDeUmidadeEntity>(determinacao, entity));
            }
            // One submit writes every queued insert and update; if it throws, the DTOs keep their
            // old Id and TimeStamp because the copy-back below is not reached.
            Db.SubmitChanges();
            foreach (var par in pares)
            {
                par.Key.Id = par.Value.Id;
                par.Key.TimeStamp = par.Value.TimeStamp;
            }
        }

        public void ExcluiDeterminacao(int idDeterminacao)
        {
            var table = Db.GetTable<DeterminacaoDeUmidadeEntity>();
            var entity = table.FirstOrDefault(d => d.Id == idDeterminacao);
            if (entity == null) throw new Exception("Determinação de umidade não encontrada!");
            // Unlike the save, which may defer nothing, the deletion is written here at once; an
            // unknown Id throws first and deletes nothing.
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }
    }
}
