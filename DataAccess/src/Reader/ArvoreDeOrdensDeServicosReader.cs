/*
 * Builds the service order selection tree as nested Tree nodes: year, season, farm, crop and
 * operation. The database groups the orders by those five keys, so an operation appears once per
 * combination however many orders it has. It also joins the names and sorts. The loops then nest
 * the sorted rows level by level. Enumerable.GroupBy keeps keys in order of first appearance and
 * rows in source order, so every level keeps the database sort.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using Domain.ControleAgricola.Views;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Builds the tree through which the service orders are chosen: agricultural year, season,
    /// farm, crop and, as leaves, the operations that have orders.
    /// </summary>
    public class ArvoreDeOrdensDeServicosReader : BasicReader
    {
        public List<Tree> ConsultaArvore()
        {
            // An inner join drops a group whose year, farm, crop or operation row is missing. The
            // sort is year by AnoInicial descending, then season, farm, crop and operation names.
            var ordens = (from ordem in Db.GetTable<OrdemDeServicoEntity>()
                          group ordem by new { ordem.IdAnoAgricola, ordem.Safra, ordem.IdFazenda, ordem.IdCultura, ordem.IdOperacaoAgricola } into grupo
                          join ano in Db.GetTable<AnoAgricolaEntity>() on grupo.Key.IdAnoAgricola equals ano.Id
                          join fazenda in Db.GetTable<Fazenda>() on grupo.Key.IdFazenda equals fazenda.Id
                          join cultura in Db.GetTable<CulturaEntity>() on grupo.Key.IdCultura equals cultura.Id
                          join operacao in Db.GetTable<OperacaoAgricolaEntity>() on grupo.Key.IdOperacaoAgricola equals operacao.Id
                          orderby ano.AnoInicial descending, grupo.Key.Safra, fazenda.Nome, cultura.Nome, operacao.Nome
                          select new
                          {
                              grupo.Key.IdAnoAgricola,
                              ano.AnoFormatado,
                              grupo.Key.Safra,
                              grupo.Key.IdFazenda,
                              NomeDaFazenda = fazenda.Nome,
                              grupo.Key.IdCultura,
                              NomeDaCultura = cultura.Nome,
                              grupo.Key.IdOperacaoAgricola,
                              NomeDaOperacao = operacao.Nome
                          }).ToList();

            // With no orders the list stays empty. Only years with at least one order become
            // roots.
            var arvore = new List<Tree>();
            // AnoFormatado comes from the same year row as the id, so each year id gives one root.
            foreach (var ano in ordens.GroupBy(o => new { o.IdAnoAgricola, o.AnoFormatado }))
            {
                var noAno = new Tree(ano.Key.IdAnoAgricola, ano.Key.AnoFormatado);
                foreach (var safra in ano.GroupBy(o => o.Safra))
                {
                    // A season has no id of its own in these rows, so its node gets 0 and the
                    // season as its text.
                    var noSafra = new Tree(0, safra.Key);
                    foreach (var fazenda in safra.GroupBy(o => new { o.IdFazenda, o.NomeDaFazenda }))
                    {
                        var noFazenda = new Tree(fazenda.Key.IdFazenda, fazenda.Key.NomeDaFazenda);
                        foreach (var cultura in fazenda.GroupBy(o => new { o.IdCultura, o.NomeDaCultura }))
                        {
                            var noCultura = new Tree(cultura.Key.IdCultura, cultura.Key.NomeDaCultura);
                            // Each row left in this group is already one distinct operation for
                            // this crop, because of the database grouping. The rows are added
                            // directly as leaves.
                            noCultura.Nodes.AddRange(cultura.Select(o => new Tree(o.IdOperacaoAgricola, o.NomeDaOperacao)));
                            noFazenda.Nodes.Add(noCultura);
                        }
                        noSafra.Nodes.Add(noFazenda);
                    }
                    noAno.Nodes.Add(noSafra);
                }
                arvore.Add(noAno);
            }
            return arvore;
        }
    }
}
