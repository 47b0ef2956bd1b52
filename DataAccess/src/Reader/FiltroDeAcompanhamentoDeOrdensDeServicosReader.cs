/*
 * Reads five lists from the database: active agricultural years (latest first), distinct seasons
 * from the crop fields, active farms, operations and active crops. It wraps each in a
 * SelectableList and sets the default year and season to the first entry of their lists.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using Domain.dto;
using Domain.entity;
using Domain.selectable;

namespace DataAccess.Reader
{
    /// <summary>
    /// Builds the filter of the follow-up of service orders: the lists of years, seasons, farms,
    /// operations and crops to choose from, set on the latest active agricultural year and its
    /// first season.
    /// </summary>
    public class FiltroDeAcompanhamentoDeOrdensDeServicosReader : BasicReader
    {
        public FiltroDeAcompanhamentoDeOrdensDeServicosDTO Consulta()
        {
            // Sorting by AnoInicial descending puts the latest active year first, and its Id
            // becomes the default. With no active year the default is the type's default value.
            var anos = Db.GetTable<AnoAgricolaEntity>().Where(a => a.Ativo).OrderByDescending(a => a.AnoInicial)
                .Select(a => new { a.Id, a.AnoFormatado }).ToList();
            // Seasons come from the distinct Safra values of the crop field table in ascending
            // order. The first one becomes the default, or the type's default when there are none.
            var safras = Db.GetTable<Lavoura>().Select(l => l.Safra).Distinct().OrderBy(s => s).ToList();
            var fazendas = Db.GetTable<Fazenda>().Where(f => f.Ativa != 0).OrderBy(f => f.Nome).Select(f => new { f.Id, f.Nome }).ToList();
            var operacoes = Db.GetTable<OperacaoAgricolaEntity>().OrderBy(o => o.Nome).Select(o => new { o.Id, o.Nome }).ToList();
            var culturas = Db.GetTable<CulturaEntity>().Where(c => c.Ativo).OrderBy(c => c.Nome).Select(c => new { c.Id, c.Nome }).ToList();

            // The season values are turned into list entries through the factory's Cria method.
            var fabrica = new SelectableItemFactory();
            return new FiltroDeAcompanhamentoDeOrdensDeServicosDTO
            {
                IdAnoAgricola = anos.Select(a => a.Id).FirstOrDefault(),
                Safra = safras.FirstOrDefault(),
                AnosAgricolas = cria(anos.Select(a => new SelectableItem { Id = a.Id, Caption = a.AnoFormatado })),
                Safras = cria(safras.Select(fabrica.Cria)),
                Fazendas = cria(fazendas.Select(f => new SelectableItem { Id = f.Id, Caption = f.Nome })),
                Operacoes = cria(operacoes.Select(o => new SelectableItem { Id = o.Id, Caption = o.Nome })),
                Culturas = cria(culturas.Select(c => new SelectableItem { Id = c.Id, Caption = c.Nome }))
            };
        }

        /// <summary>
        /// Copies the items into a new SelectableList in the order given.
        /// </summary>
        private static SelectableList cria(IEnumerable<SelectableItem> itens)
        {
            var lista = new SelectableList();
            foreach (var item in itens)
                lista.Add(item);
            return lista;
        }
    }
}
