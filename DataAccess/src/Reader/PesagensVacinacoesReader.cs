/*
 * Lists weighings/vaccinations for a filter by narrowing one query step by step. The same query
 * then joins the place names, counts the animals and sums their weight for each row. Each
 * criterion applies only when its flag is set and its value is not null; otherwise it is ignored.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The weighings/vaccinations of the livestock places, storage places and period the filter
    /// asks for, newest first, with the number and total weight of the animals weighed.
    /// </summary>
    public class PesagensVacinacoesReader : BasicReader
    {
        public PesagensVacinacoesDTO Lista(FiltroDePesagensVacinacoesDTO filtro)
        {
            var pesagens = Db.GetTable<PesagemVacinacaoEntity>().AsQueryable();
            // An empty id list with the flag set matches nothing, so the result is empty.
            if (filtro.IsFiltrarLocaisDePecuaria && filtro.IdsLocaisDePecuaria != null)
                pesagens = pesagens.Where(p => filtro.IdsLocaisDePecuaria.Contains(p.IdLocalDePecuaria));
            // Whenever this filter applies, weighings without a storage place are left out.
            if (filtro.IsFiltrarLocaisDeArmazenagem && filtro.IdsLocaisDeArmazenagem != null)
                pesagens = pesagens.Where(p => p.IdLocalDeArmazenagem != null && filtro.IdsLocaisDeArmazenagem.Contains(p.IdLocalDeArmazenagem.Value));
            if (filtro.IsFiltrarDataRealizacao && filtro.PeriodoRealizacao != null)
            {
                // Whole days, half-open: from the start of DataInicial's day up to, but excluding,
                // the day after DataFinal.
                var inicio = filtro.PeriodoRealizacao.DataInicial.Date;
                var fim = filtro.PeriodoRealizacao.DataFinal.Date.AddDays(1);
                pesagens = pesagens.Where(p => p.DataRealizacao >= inicio && p.DataRealizacao < fim);
            }

            // The left joins keep weighings whose place rows are missing, such as those with no
            // storage place. Id descending breaks ties between weighings of the same date.
            var itens = from pesagem in pesagens
                        join localDePecuaria in Db.GetTable<LocalDePecuariaEntity>() on pesagem.IdLocalDePecuaria equals localDePecuaria.Id into locaisDePecuaria
                        from localDePecuaria in locaisDePecuaria.DefaultIfEmpty()
                        join localDeArmazenagem in Db.GetTable<LocalDeArmazenagemEntity>() on pesagem.IdLocalDeArmazenagem equals localDeArmazenagem.Id into locaisDeArmazenagem
                        from localDeArmazenagem in locaisDeArmazenagem.DefaultIfEmpty()
                        orderby pesagem.DataRealizacao descending, pesagem.Id descending
                        select new PesagensVacinacoesDTO.Item
                        {
                            // NumeroDeAnimais and PesoTotal are subqueries run for each weighing.
                            // The cast to decimal? lets a weighing with no items sum to null,
                            // which ?? turns into 0.
                            Id = pesagem.Id,
                            DataRealizacao = pesagem.DataRealizacao,
                            IdLocalDePecuaria = pesagem.IdLocalDePecuaria,
                            NomeDoLocalDePecuaria = localDePecuaria.Nome,
                            IdLocalDeArmazenagem = pesagem.IdLocalDeArmazenagem,
                            NomeDoLocalDeArmazenagem = localDeArmazenagem.Nome,
                            NumeroDeAnimais = Db.GetTable<ItemDePesagemVacinacaoEntity>().Count(i => i.IdPesagemVacinacao == pesagem.Id),
                            PesoTotal = Db.GetTable<ItemDePesagemVacinacaoEntity>().Where(i => i.IdPesagemVacinacao == pesagem.Id).Sum(i => (decimal?)i.Peso) ?? 0m
                        };
            return new PesagensVacinacoesDTO { Itens = itens.ToList() };
        }
    }
}
