/*
 * Builds stock cards from stock movement rows matched by place, item and, when given, lot. monta
 * sums entries minus exits dated before the reference day into the opening quantity and value, and
 * turns the later movements into lines. It also records the movement ids it read in idsCarregados,
 * keyed by the card object. salva later uses that record: only cards built by monta on this
 * instance can lose lines. The saves that take a card only queue their writes, but the overload
 * taking the DTO submits the context itself.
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
    /// Stock cards of (place, item, lot) from a reference date: the balance of the movements before
    /// it and, as lines, the movements from it on. A null lot takes the movements of every lot, as
    /// FichasDeEstoqueReader does. Saving queues the writes; the caller submits.
    /// </summary>
    public class FichaDeEstoqueRepository : RepositoryBase, IFichaDeEstoqueRepository
    {
        /// <summary>
        /// The movements each card read here was built from, so saving deletes only lines the
        /// caller removed.
        /// </summary>
        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<FichaDeEstoqueBO, List<int>> idsCarregados =
            new System.Runtime.CompilerServices.ConditionalWeakTable<FichaDeEstoqueBO, List<int>>();

        public FichaDeEstoqueBO ConsultaFicha(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime dataDeReferencia)
        {
            return monta(new FichaDeEstoqueBO.Chave(idLocalDeArmazenagem, idItemDeEstoque, idLote), dataDeReferencia);
        }

        public List<FichaDeEstoqueBO> ListaFichas(IEnumerable<FichaDeEstoqueBO.Chave> chaves, DateTime primeiraData)
        {
            // Each key costs its own three queries: two sums and the list of lines.
            return chaves.Select(c => monta(c, primeiraData)).ToList();
        }

        public List<FichaDeEstoqueBO> ListaFichas(int idLocalDeArmazenagem, IEnumerable<int> idsDosItens, DateTime dataDeReferencia)
        {
            // Distinct gives one card per item even when an id repeats; the null lot gathers the
            // movements of every lot.
            return idsDosItens.Distinct().Select(idItem => monta(new FichaDeEstoqueBO.Chave(idLocalDeArmazenagem, idItem, null), dataDeReferencia)).ToList();
        }

        public List<FichaDeEstoqueBO> ListaFichas(string chavesTransacao, DateTime dataDeReferencia)
        {
            throw new NotImplementedException();
        }

        public List<FichaDeEstoqueBO> ListaFichas(IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime dataDeReferencia)
        {
            // Distinct gives one card per place even when an id repeats.
            return idsLocaisDeArmazenagem.Distinct().Select(idLocal => monta(new FichaDeEstoqueBO.Chave(idLocal, idItemDeEstoque, idLote), dataDeReferencia)).ToList();
        }

        public void SalvaFicha(FichaDeEstoqueBO ficha)
        {
            // Only this card's own line ids count as still held, so a read line missing from it is
            // deleted. Lines with Id 0 or below are new and have no row yet.
            salva(ficha, ficha.Itens.Where(i => i.Id > 0).Select(i => i.Id).ToList());
        }

        /// <summary>
        /// Writes the recalculated values of the card's lines to their stock movements: an exit
        /// takes ValorSaida, an entry ValorEntrada, and both the line's average cost.
        /// </summary>
        public void SalvaFicha(Domain.dto.FichaDeEstoqueDTO ficha)
        {
            var table = Db.GetTable<Domain.entity.MovimentoDeEstoque>();
            foreach (var detalhe in ficha.Detalhes.Where(d => d.Movimento != null))
            {
                var movimento = detalhe.Movimento;
                // A movement with an Id that the table is not tracking is attached so its new
                // values are written. Attaching one already tracked raises an error in LINQ to
                // SQL, hence the check.
                if (movimento.Id != 0 && table.GetOriginalEntityState(movimento) == null) table.Attach(movimento);
                // Any Natureza other than "SAIDA" takes ValorEntrada, and a null value is written
                // as 0.
                movimento.Valor = (movimento.Natureza == "SAIDA" ? detalhe.ValorSaida : detalhe.ValorEntrada).GetValueOrDefault();
                movimento.CustoMedio = detalhe.CustoMedio.GetValueOrDefault();
            }
            // This submit also writes anything else already queued on the same context.
            Db.SubmitChanges();
        }

        /// <summary>
        /// Saves the cards together: a line moved from one card to another is kept, not deleted.
        /// </summary>
        public void SalvaFichas(IEnumerable<FichaDeEstoqueBO> fichas)
        {
            var lista = fichas.ToList();
            var idsDasLinhas = lista.SelectMany(f => f.Itens).Where(i => i.Id > 0).Select(i => i.Id).ToList();
            foreach (var ficha in lista) salva(ficha, idsDasLinhas);
        }

        private IQueryable<Domain.entity.MovimentoDeEstoque> movimentos(FichaDeEstoqueBO.Chave chave)
        {
            // With no lot, rows of any lot match, including rows without one. With lot 5, only
            // rows whose IdLote is 5 match.
            return Db.GetTable<Domain.entity.MovimentoDeEstoque>().Where(m => m.IdLocal == chave.IdLocalDeArmazenagem && m.IdItem == chave.IdItemDeEstoque
                                                                             && (chave.IdLote == null || m.IdLote == chave.IdLote));
        }

        private FichaDeEstoqueBO monta(FichaDeEstoqueBO.Chave chave, DateTime dataDeReferencia)
        {
            // Dropping the time puts every movement of the reference day among the lines, not the
            // opening balance. For example, a reference of 10 March 14:30 gives 10 March 00:00, so
            // a movement dated 10 March is a line. A movement with no reference date fails both
            // comparisons in SQL and appears in neither.
            var inicio = dataDeReferencia.Date;
            var daChave = movimentos(chave);
            var anteriores = daChave.Where(m => m.DataReferencia < inicio);
            // Opening values count entries as positive and anything else as negative: entries of
            // 10 and 4 and an exit of 3 open at 11. The decimal? cast lets an empty set sum to
            // null, which becomes 0. Lines sort by date, then Natureza ("ENTRADA" before "SAIDA"
            // on the same day), then Id. An IdPesagem of 0 becomes null, and
            // ValorOriginalMovimento keeps the value as read.
            var ficha = new FichaDeEstoqueBO
            {
                IdLocalDeArmazenagem = chave.IdLocalDeArmazenagem,
                IdItemDeEstoque = chave.IdItemDeEstoque,
                IdLote = chave.IdLote,
                DataInicial = inicio,
                QuantidadeInicial = anteriores.Sum(m => (decimal?)(m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade)) ?? 0m,
                ValorInicial = anteriores.Sum(m => (decimal?)(m.Natureza == "ENTRADA" ? m.Valor : -m.Valor)) ?? 0m,
                Itens = daChave.Where(m => m.DataReferencia >= inicio).OrderBy(m => m.DataReferencia).ThenBy(m => m.Natureza).ThenBy(m => m.Id).ToList()
                    .Select(m => new FichaDeEstoqueBO.Item
                    {
                        Id = m.Id,
                        TimeStamp = m.TimeStamp,
                        IdLocalDeArmazenagem = m.IdLocal,
                        IdItemDeEstoque = m.IdItem,
                        IdLote = m.IdLote,
                        IdUsuario = m.IdUsuario,
                        Origem = m.Origem,
                        IdOrigem = m.IdOrigem,
                        DataReferencia = m.DataReferencia.GetValueOrDefault(),
                        DataEHora = m.DataEHora,
                        Natureza = m.Natureza,
                        Historico = m.Historico,
                        NumeroDocumento = m.NumeroDocumento,
                        IdUnidadeDeMedida = m.IdUnidadeDeMedida,
                        Multiplo = m.Multiplo,
                        NumeroDeVolumes = m.NumeroDeVolumes,
                        IdUnidadeDeVolume = m.IdUnidadeDeVolume,
                        IdPesagem = m.IdPesagem == 0 ? null : m.IdPesagem,
                        QuantidadeMovimento = m.Quantidade,
                        ValorMovimento = m.Valor,
                        ValorOriginalMovimento = m.Valor
                    }).ToList()
            };
            ficha.CalculaSaldos();
            // ConditionalWeakTable matches by reference, so only this very object finds its ids
            // again. The entry goes away with the card, and a copy of the card has none.
            idsCarregados.Add(ficha, ficha.Itens.Select(i => i.Id).ToList());
            return ficha;
        }

        /// <summary>
        /// Writes the card's new and revalued lines as stock movements, moves a kept line that
        /// came from another card to this one, and deletes the movements the card was read with
        /// that no saved card holds any longer.
        /// </summary>
        private void salva(FichaDeEstoqueBO ficha, List<int> idsDasLinhas)
        {
            var movimentosDaFicha = ficha.MovimentosDeEstoque;
            new MovimentoDeEstoqueRepository().SalvaMovimentos(movimentosDaFicha);

            var idsSalvos = movimentosDaFicha.Select(m => m.Id).ToList();
            var table = Db.GetTable<Domain.entity.MovimentoDeEstoque>();
            // Kept lines are stored lines the card holds that did not come back among the
            // movements just written.
            var idsMantidos = ficha.Itens.Where(i => i.Id > 0 && !idsSalvos.Contains(i.Id)).Select(i => i.Id).ToList();
            if (idsMantidos.Any())
            {
                // Only rows whose place or item differ from this card's are rewritten; they are
                // read from the table again at this point.
                foreach (var movido in table.Where(m => idsMantidos.Contains(m.Id) && (m.IdLocal != ficha.IdLocalDeArmazenagem || m.IdItem != ficha.IdItemDeEstoque)).ToList())
                {
                    // Every id here was taken from ficha.Itens, so First always finds its line.
                    var item = ficha.Itens.First(i => i.Id == movido.Id);
                    movido.IdLocal = ficha.IdLocalDeArmazenagem;
                    movido.IdItem = ficha.IdItemDeEstoque;
                    movido.DataReferencia = item.DataReferencia;
                    movido.Historico = item.Historico;
                    movido.IdOrigem = item.IdOrigem;
                }
            }

            List<int> lidos;
            // A card not built by monta on this instance has no record, and then nothing is
            // deleted.
            if (!idsCarregados.TryGetValue(ficha, out lidos)) return;
            var idsRemovidos = lidos.Where(id => !idsDasLinhas.Contains(id)).ToList();
            if (idsRemovidos.Any()) table.DeleteAllOnSubmit(table.Where(m => idsRemovidos.Contains(m.Id)).ToList());
        }
    }
}
