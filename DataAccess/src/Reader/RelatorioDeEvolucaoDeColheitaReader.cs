/*
 * Loads each field of the crop year and harvest with its crop, farm and plot, and the summed
 * clean-and-dry weight of its reception tickets. The tree is then built from the bottom up: each
 * field node gets its own figures, and each farm, crop and root node is filled by Soma once all
 * its children are in. Keys chain C, F and L prefixes with ids, so a field key looks like C3F7L12
 * and stays unique in the tree. Rates are recomputed at every level from summed areas and
 * productions, not averaged over the children.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Harvest progress of a crop year and harvest as a tree: the whole harvest, then crop, farm
    /// and field. Estimated production is area x expected yield (kg/ha); actual production is the
    /// clean and dry weight of the field's reception tickets; the DTO gives both in 60 kg bags.
    /// </summary>
    public class RelatorioDeEvolucaoDeColheitaReader : BasicReader
    {
        /// <summary>
        /// Crop year and harvest must match exactly; with no fields, the result is a root node with
        /// every figure at zero.
        /// </summary>
        public EvolucaoDeColheitaDTO MontaRelatorio(int idAnoAgricola, string safra)
        {
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id
                            join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                            where lavoura.IdAnoAgricola == idAnoAgricola && lavoura.Safra == safra
                            select new
                            {
                                lavoura.Id,
                                lavoura.IdCultura,
                                NomeDaCultura = cultura.Nome,
                                lavoura.IdFazenda,
                                NomeDaFazenda = fazenda.Nome,
                                talhao.Codigo,
                                NomeDoTalhao = talhao.Nome,
                                lavoura.Area,
                                lavoura.PercentagemColhida,
                                lavoura.Produtividade,
                                lavoura.DataMedia,
                                Producao = Db.GetTable<RomaneioDeEntradaEntity>().Where(r => r.IdLavoura == lavoura.Id).Sum(r => (int?)r.PesoLimpoESeco) ?? 0
                            }).ToList();

            var raiz = Nodo("TOTAL", 1, "TOTAL DA SAFRA " + safra);
            foreach (var cultura in lavouras.GroupBy(l => new { l.IdCultura, l.NomeDaCultura }).OrderBy(c => c.Key.NomeDaCultura))
            {
                var nodoCultura = Nodo("C" + cultura.Key.IdCultura, 2, cultura.Key.NomeDaCultura);
                // Children live in a dictionary keyed by Chave; the sorted loops fix the order in
                // which they are added.
                raiz.Evolucoes.Add(nodoCultura.Chave, nodoCultura);
                foreach (var fazenda in cultura.GroupBy(l => new { l.IdFazenda, l.NomeDaFazenda }).OrderBy(f => f.Key.NomeDaFazenda))
                {
                    var nodoFazenda = Nodo(nodoCultura.Chave + "F" + fazenda.Key.IdFazenda, 3, fazenda.Key.NomeDaFazenda);
                    nodoCultura.Evolucoes.Add(nodoFazenda.Chave, nodoFazenda);
                    foreach (var lavoura in fazenda.OrderBy(l => l.Codigo))
                    {
                        var nodoLavoura = Nodo(nodoFazenda.Chave + "L" + lavoura.Id, 4, lavoura.Codigo + " - " + lavoura.NomeDoTalhao);
                        nodoLavoura.IsCollapsed = true;
                        nodoLavoura.DataMedia = lavoura.DataMedia;
                        nodoLavoura.AreaPlantada = lavoura.Area;
                        // Example: 100 ha with PercentagemColhida 40 gives 40 ha harvested.
                        nodoLavoura.AreaColhida = lavoura.Area * lavoura.PercentagemColhida / 100;
                        // Example: 100 ha at an expected 3600 kg/ha gives 360000 kg estimated.
                        nodoLavoura.ProducaoEstimada = lavoura.Area * lavoura.Produtividade;
                        nodoLavoura.ProducaoEfetiva = lavoura.Producao;
                        // Field nodes are never passed to Soma, so their rates are computed here
                        // from their own figures.
                        Calcula(nodoLavoura);
                        nodoFazenda.Evolucoes.Add(nodoLavoura.Chave, nodoLavoura);
                    }
                    // Soma must run after every child is added and after the children's own sums,
                    // which is why farms, then crops, then the root are summed in that order.
                    Soma(nodoFazenda);
                }
                Soma(nodoCultura);
            }
            Soma(raiz);
            return raiz;
        }

        private static EvolucaoDeColheitaDTO Nodo(string chave, int nivel, string descricao)
        {
            return new EvolucaoDeColheitaDTO { Chave = chave, Nivel = nivel, Descricao = descricao, Evolucoes = new Dictionary<string, EvolucaoDeColheitaDTO>() };
        }

        /// <summary>
        /// Sums the four quantities over the children and then recomputes the rates. Example:
        /// fields of 100 ha with 40 harvested and 50 ha with 50 harvested give 150 and 90, so 60%
        /// harvested, not the 70% average of 40% and 100%.
        /// </summary>
        private static void Soma(EvolucaoDeColheitaDTO nodo)
        {
            var filhos = nodo.Evolucoes.Values;
            nodo.AreaPlantada = filhos.Sum(f => f.AreaPlantada);
            nodo.AreaColhida = filhos.Sum(f => f.AreaColhida);
            nodo.ProducaoEstimada = filhos.Sum(f => f.ProducaoEstimada);
            nodo.ProducaoEfetiva = filhos.Sum(f => f.ProducaoEfetiva);
            Calcula(nodo);
        }

        private static void Calcula(EvolucaoDeColheitaDTO nodo)
        {
            // Each rate is 0 when its divisor is 0. Estimated yield is per planted area and actual
            // yield is per harvested area; for example, 144000 kg over 40 harvested ha gives 3600.
            nodo.PercentagemColhida = nodo.AreaPlantada == 0 ? 0 : decimal.Round(nodo.AreaColhida / nodo.AreaPlantada * 100, 2);
            nodo.ProdutividadeEstimada = nodo.AreaPlantada == 0 ? 0 : decimal.Round(nodo.ProducaoEstimada / nodo.AreaPlantada, 2);
            nodo.ProdutividadeEfetiva = nodo.AreaColhida == 0 ? 0 : decimal.Round(nodo.ProducaoEfetiva / nodo.AreaColhida, 2);
        }
    }
}
