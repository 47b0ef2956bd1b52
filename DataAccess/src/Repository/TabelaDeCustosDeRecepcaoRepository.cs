/*
 * Reads, deletes and saves a reception cost table with its moisture bands. Consulta loads the
 * table and then its bands; ExcluiTabela and SalvaTabela queue their writes without submitting.
 * SalvaTabela reconciles the BO's bands with the stored ones by Id and links each band row to its
 * BO, so that a table Id set on a band BO reaches its row and the row's changes go back to the BO.
 */
using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Grain reception cost tables and their moisture bands. Saving queues the writes for the
    /// caller's SubmitChanges: a new table's Id reaches its bands through TabelaChanged, and from
    /// them the rows still waiting to be inserted.
    /// </summary>
    public class TabelaDeCustosDeRecepcaoRepository : RepositoryBase, ITabelaDeCustosDeRecepcaoRepository
    {
        /// <summary>
        /// The table with its bands; null when there is none.
        /// </summary>
        public TabelaDeCustosDeRecepcaoBO Consulta(int idTabela)
        {
            var tabela = (from t in Db.GetTable<TabelaDeCustosDeRecepcaoEntity>()
                          where t.Id == idTabela
                          select new TabelaDeCustosDeRecepcaoBO
                          {
                              Id = t.Id,
                              TimeStamp = t.TimeStamp,
                              IdItemDeEstoque = t.IdItemDeEstoque,
                              Nome = t.Nome,
                              Ativa = t.Ativa
                          }).FirstOrDefault();
            if (tabela == null) return null;

            // Bands come sorted by moisture, with Id breaking ties between equal readings.
            tabela.AdicionaFaixas((from f in Db.GetTable<FaixaDeCustosDeRecepcaoEntity>()
                                   where f.IdTabela == idTabela
                                   orderby f.Umidade, f.Id
                                   select new TabelaDeCustosDeRecepcaoBO.FaixaBO
                                   {
                                       Id = f.Id,
                                       TimeStamp = f.TimeStamp,
                                       IdTabela = f.IdTabela,
                                       Umidade = f.Umidade,
                                       CustoPorTonelada = f.CustoPorTonelada,
                                       PercDeRetencao = f.PercDeRetencao
                                   }).ToList());
            return tabela;
        }

        public void ExcluiTabela(int idTabela)
        {
            var table = Db.GetTable<TabelaDeCustosDeRecepcaoEntity>();
            var entity = table.FirstOrDefault(t => t.Id == idTabela);
            // A missing table throws; when it exists its bands are queued for deletion before the
            // table row.
            if (entity == null) throw new Exception("Tabela de custos de recepção não encontrada!");
            var faixas = Db.GetTable<FaixaDeCustosDeRecepcaoEntity>();
            faixas.DeleteAllOnSubmit(faixas.Where(f => f.IdTabela == idTabela).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Writes the table and makes its stored bands exactly the BO's: new ones are added, known
        /// ones updated and the others deleted.
        /// </summary>
        public void SalvaTabela(TabelaDeCustosDeRecepcaoBO tabela)
        {
            var table = Db.GetTable<TabelaDeCustosDeRecepcaoEntity>();
            TabelaDeCustosDeRecepcaoEntity entity;

            // Id 0 queues a new table row; any other Id must be stored or the save throws.
            if (tabela.Id == 0)
            {
                entity = new TabelaDeCustosDeRecepcaoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(t => t.Id == tabela.Id);
                if (entity == null) throw new Exception("Tabela de custos de recepção não encontrada!");
            }
            entity.IdItemDeEstoque = tabela.IdItemDeEstoque;
            entity.Nome = tabela.Nome;
            entity.Ativa = tabela.Ativa;
            Copia(tabela.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += tabela.EntityChanged;

            var faixas = Db.GetTable<FaixaDeCustosDeRecepcaoEntity>();
            // Only an already stored table has bands to match; each stored band found below is
            // removed from this dictionary, so what is left at the end is deleted.
            var gravadas = tabela.Id == 0 ? new Dictionary<int, FaixaDeCustosDeRecepcaoEntity>() : faixas.Where(f => f.IdTabela == tabela.Id).ToDictionary(f => f.Id);

            foreach (var faixa in tabela.Faixas)
            {
                FaixaDeCustosDeRecepcaoEntity linha;
                if (faixa.Id == 0)
                {
                    linha = new FaixaDeCustosDeRecepcaoEntity();
                    faixas.InsertOnSubmit(linha);
                }
                else
                {
                    // A non-zero band Id that is not stored under this table throws, even one
                    // stored under another table.
                    if (!gravadas.TryGetValue(faixa.Id, out linha)) throw new Exception(string.Format("Faixa {0} da tabela não encontrada!", faixa.Id));
                    gravadas.Remove(faixa.Id);
                }
                // IdTabela comes from the band BO; for a new table it is updated by the handler
                // below when the BO's IdTabela changes.
                linha.IdTabela = faixa.IdTabela;
                linha.Umidade = faixa.Umidade;
                linha.CustoPorTonelada = faixa.CustoPorTonelada;
                linha.PercDeRetencao = faixa.PercDeRetencao;
                Copia(faixa.TimeStamp, linha.TimeStamp);

                var registro = linha;
                var faixaDaTabela = faixa;
                // This handler is on the BO, not the row: whenever the band BO's IdTabela changes,
                // the new value is copied to its row.
                faixa.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(faixaDaTabela.IdTabela)) registro.IdTabela = faixaDaTabela.IdTabela; };
                linha.PropertyChanged += faixa.EntityChanged;
            }

            // Stored bands the BO no longer holds are deleted.
            if (gravadas.Any()) faixas.DeleteAllOnSubmit(gravadas.Values);
        }
    }
}
