/*
 * Reads a fixed-asset maintenance together with its items, and queues on Db the inserts, updates
 * and deletes that a later SubmitChanges sends. Reading projects the maintenance row into the BO
 * and loads its items with a second query only when the maintenance exists. Saving loads or
 * creates the maintenance entity and copies the BO onto it. It then matches each BO item against
 * this maintenance's stored item rows by Id, and queues every stored row left unmatched for
 * deletion. PropertyChanged handlers wired between each BO and its entity keep carrying changes
 * after the method returns.
 */
using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Maintenances of fixed assets and their items. Saving queues the writes for the caller's
    /// SubmitChanges: a new maintenance's Id reaches its items through ManutencaoChanged, and
    /// from them the rows still waiting to be inserted.
    /// </summary>
    public class ManutencaoDeAtivoFixoRepository : RepositoryBase, IManutencaoDeAtivoFixoRepository
    {
        /// <summary>
        /// The maintenance with its items; null when there is none.
        /// </summary>
        public ManutencaoDeAtivoFixoBO ConsultaManutencao(int id)
        {
            var manutencao = (from m in Db.GetTable<ManutencaoDeAtivoFixoEntity>()
                              where m.Id == id
                              select new ManutencaoDeAtivoFixoBO
                              {
                                  Id = m.Id,
                                  TimeStamp = m.TimeStamp,
                                  Tipo = m.Tipo,
                                  IdItemDeImobilizado = m.IdItemDeImobilizado,
                                  DataReferencia = m.DataReferencia,
                                  Notas = m.Notas,
                                  HorimetroOdometro = m.HorimetroOdometro,
                                  IdAnoAgricola = m.IdAnoAgricola,
                                  IdFornecedor = m.IdFornecedor
                              }).FirstOrDefault();
            if (manutencao == null) return null;

            // Items come back ordered by Id, and a maintenance with no items still receives an
            // empty list.
            manutencao.AdicionaItens((from i in Db.GetTable<ItemDeManutencaoDeAtivoFixoEntity>()
                                      where i.IdManutencao == id
                                      orderby i.Id
                                      select new ManutencaoDeAtivoFixoBO.Item
                                      {
                                          Id = i.Id,
                                          TimeStamp = i.TimeStamp,
                                          IdManutencao = i.IdManutencao,
                                          Descricao = i.Descricao,
                                          Quantidade = i.Quantidade,
                                          Unidade = i.Unidade,
                                          Valor = i.Valor
                                      }).ToList());
            return manutencao;
        }

        public void ExcluiManutencoes(IEnumerable<int> ids)
        {
            // Distinct drops repeated ids, and an empty list matches no rows, so nothing is
            // queued.
            var lista = ids.Distinct().ToList();
            var itens = Db.GetTable<ItemDeManutencaoDeAtivoFixoEntity>();
            // Items are queued ahead of their maintenances. ToList loads the matching rows so the
            // context tracks them as the entities to delete; no row is removed before the caller's
            // SubmitChanges.
            itens.DeleteAllOnSubmit(itens.Where(i => lista.Contains(i.IdManutencao)).ToList());
            var manutencoes = Db.GetTable<ManutencaoDeAtivoFixoEntity>();
            manutencoes.DeleteAllOnSubmit(manutencoes.Where(m => lista.Contains(m.Id)).ToList());
        }

        /// <summary>
        /// Writes the maintenance and makes its stored items exactly the BO's items: new items are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaManutencao(ManutencaoDeAtivoFixoBO manutencao)
        {
            var table = Db.GetTable<ManutencaoDeAtivoFixoEntity>();
            ManutencaoDeAtivoFixoEntity entity;

            // Id 0 marks a new maintenance, whose database Id is only known after submission. Any
            // other Id must already exist, or the exception stops the save before anything has
            // been queued.
            if (manutencao.Id == 0)
            {
                entity = new ManutencaoDeAtivoFixoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(m => m.Id == manutencao.Id);
                if (entity == null) throw new Exception("Manutenção não encontrada!");
            }
            entity.Tipo = manutencao.Tipo;
            entity.IdItemDeImobilizado = manutencao.IdItemDeImobilizado;
            entity.DataReferencia = manutencao.DataReferencia;
            entity.Notas = manutencao.Notas;
            entity.HorimetroOdometro = manutencao.HorimetroOdometro;
            entity.IdAnoAgricola = manutencao.IdAnoAgricola;
            entity.IdFornecedor = manutencao.IdFornecedor;
            Copia(manutencao.TimeStamp, entity.TimeStamp);
            // From here on, every property change raised by the entity is passed to the BO's
            // EntityChanged.
            entity.PropertyChanged += manutencao.EntityChanged;

            var itens = Db.GetTable<ItemDeManutencaoDeAtivoFixoEntity>();
            // Stored rows of this maintenance are keyed by Id; a new maintenance has none, so no
            // query runs. Example: stored items 5, 6 and 7 with BO items 0, 5 and 7 give one
            // insert and updates to 5 and 7, and leave 6 here for deletion.
            var gravados = manutencao.Id == 0 ? new Dictionary<int, ItemDeManutencaoDeAtivoFixoEntity>() : itens.Where(i => i.IdManutencao == manutencao.Id).ToDictionary(i => i.Id);

            foreach (var item in manutencao.Itens)
            {
                ItemDeManutencaoDeAtivoFixoEntity linha;
                if (item.Id == 0)
                {
                    linha = new ItemDeManutencaoDeAtivoFixoEntity();
                    itens.InsertOnSubmit(linha);
                }
                else
                {
                    // The dictionary holds only this maintenance's rows, so an item of another
                    // maintenance, or the same Id listed twice, throws. Removing each match leaves
                    // only the rows the BO dropped.
                    if (!gravados.TryGetValue(item.Id, out linha)) throw new Exception(string.Format("Item {0} da manutenção não encontrado!", item.Id));
                    gravados.Remove(item.Id);
                }
                linha.IdManutencao = item.IdManutencao;
                linha.Descricao = item.Descricao;
                linha.Quantidade = item.Quantidade;
                linha.Unidade = item.Unidade;
                linha.Valor = item.Valor;
                Copia(item.TimeStamp, linha.TimeStamp);

                var registro = linha;
                var itemDaManutencao = item;
                // Only IdManutencao changes flow from the item to its row afterwards; the other
                // fields are copied once, above.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDaManutencao.IdManutencao)) registro.IdManutencao = itemDaManutencao.IdManutencao; };
                linha.PropertyChanged += item.EntityChanged;
            }

            // Stored rows left unmatched are queued for deletion.
            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
