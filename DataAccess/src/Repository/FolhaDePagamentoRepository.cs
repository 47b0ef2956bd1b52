/*
 * Reads and writes payrolls as a root row plus three kinds of child rows: events, debit and credit
 * items, and commitments. Reads take the roots in one query, and carrega fills in the children of
 * all of them with one query per child table. SalvaFolha writes the root through salvaRaiz, then
 * matches each child list against the stored rows by id: matched rows are updated, children with
 * id 0 are inserted, and stored rows left unmatched are deleted. UpdateRootObjects uses the root
 * step alone.
 */
using DataAccess.Entity;
using Domain;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Payrolls with their events (earnings, deductions and taxes, kept in one table told apart by
    /// Tipo), their debits and credits and their commitments. Saving queues the writes for the
    /// caller's SubmitChanges: a new payroll's Id goes to its children through the BOs' change
    /// events, and from them to the rows still waiting to be inserted.
    /// </summary>
    public class FolhaDePagamentoRepository : RepositoryBase, IFolhaDePagamentoRepository
    {
        /// <summary>
        /// Values written to and read from the Tipo column; this text alone decides whether an
        /// event row counts as an earning, a deduction or a tax.
        /// </summary>
        private const string Provento = "PROVENTO";
        private const string Desconto = "DESCONTO";
        private const string Tributo = "TRIBUTO";

        /// <summary>
        /// The payroll commitments settled by the account payable.
        /// </summary>
        public List<CompromissoDeFolhaDePagamentoEntity> ListaCompromissos(Domain.entity.ContaAPagar titulo)
        {
            // Matched only by the account payable's Id.
            return Db.GetTable<CompromissoDeFolhaDePagamentoEntity>().Where(c => c.IdContaAPagar == titulo.Id).ToList();
        }

        /// <summary>
        /// Projection of the payroll rows into BOs without children; carrega adds those.
        /// </summary>
        private IQueryable<FolhaDePagamentoBO> QueryFolhas
        {
            get
            {
                return from f in Db.GetTable<FolhaDePagamentoEntity>()
                       select new FolhaDePagamentoBO
                       {
                           Id = f.Id,
                           TimeStamp = f.TimeStamp,
                           IdEmpresa = f.IdEmpresa,
                           IdCentroDeCusto = f.IdCentroDeCusto,
                           IdAnoAgricola = f.IdAnoAgricola,
                           Categoria = f.Categoria,
                           DataDeReferencia = f.DataDeReferencia,
                           DataDeLancamento = f.DataDeLancamento,
                           Historico = f.Historico,
                           ContemProventos = f.ContemProventos,
                           ValorTotalLiquido = f.ValorTotalLiquido,
                           MatriculaCEI = f.MatriculaCEI,
                           IdFuncionario = f.IdFuncionario,
                           IdImovel = f.IdImovel,
                           IsConferida = f.IsConferida
                       };
            }
        }

        /// <summary>
        /// Null when there is no such payroll.
        /// </summary>
        public FolhaDePagamentoBO ConsultaFolha(int idFolha)
        {
            // The query goes through carrega, so the payroll comes with its children; an empty
            // result gives null.
            return carrega(QueryFolhas.Where(f => f.Id == idFolha).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the payrolls with their events, debits and credits and commitments.
        /// </summary>
        public void ExcluiFolhas(IEnumerable<int> idsFolhas)
        {
            // Children are queued for delete before the payrolls, and nothing is submitted here.
            var ids = idsFolhas.Distinct().ToList();
            var eventos = Db.GetTable<ValorDeEventoDeFolhaDePagamentoEntity>();
            eventos.DeleteAllOnSubmit(eventos.Where(e => ids.Contains(e.IdFolha)).ToList());
            var itens = Db.GetTable<ItemDeFolhaDePagamentoEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => ids.Contains(i.IdFolha)).ToList());
            var compromissos = Db.GetTable<CompromissoDeFolhaDePagamentoEntity>();
            compromissos.DeleteAllOnSubmit(compromissos.Where(c => ids.Contains(c.IdFolha)).ToList());
            var folhas = Db.GetTable<FolhaDePagamentoEntity>();
            folhas.DeleteAllOnSubmit(folhas.Where(f => ids.Contains(f.Id)).ToList());
        }

        public List<FolhaDePagamentoBO> ListaFolhas(IEnumerable<int> ids_lista)
        {
            var ids = ids_lista.Distinct().ToList();
            // Ordered by Id; ids with no payroll are skipped.
            return carrega(QueryFolhas.Where(f => ids.Contains(f.Id)).OrderBy(f => f.Id).ToList());
        }

        /// <summary>
        /// The companies' payrolls of that competence (year and month of reference).
        /// </summary>
        public List<FolhaDePagamentoBO> ListaFolhas(IEnumerable<int> idsEmpresas, int anoDeCompetencia, int mesDeCompetencia)
        {
            var ids = idsEmpresas.Distinct().ToList();
            // Both the year and the month of DataDeReferencia must match, whatever the day: month
            // 3 takes every reference date in March of the given year.
            return carrega(QueryFolhas.Where(f => ids.Contains(f.IdEmpresa) && f.DataDeReferencia.Year == anoDeCompetencia && f.DataDeReferencia.Month == mesDeCompetencia).OrderBy(f => f.Id).ToList());
        }

        /// <summary>
        /// Writes the payroll and makes its stored children exactly the BO's: new ones are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void SalvaFolha(FolhaDePagamentoBO folha)
        {
            // The root comes first, so its pending row exists before the children are linked.
            var entity = salvaRaiz(folha);

            var eventos = Db.GetTable<ValorDeEventoDeFolhaDePagamentoEntity>();
            // A new payroll has no stored rows, so no query runs; a child with a nonzero id then
            // throws in sincroniza.
            var eventosGravados = folha.Id == 0 ? new Dictionary<int, ValorDeEventoDeFolhaDePagamentoEntity>() : eventos.Where(e => e.IdFolha == folha.Id).ToDictionary(e => e.Id);
            // One dictionary serves all three event lists because they share a table: an id
            // matched in one list cannot be matched again, and a row moved between lists is
            // rewritten with its new Tipo.
            sincroniza(folha.Proventos, eventosGravados, eventos, (p, e) => { e.IdFolha = p.IdFolha; e.IdEvento = p.IdEvento; e.Tipo = Provento; e.Valor = p.Valor; });
            sincroniza(folha.Descontos, eventosGravados, eventos, (d, e) => { e.IdFolha = d.IdFolha; e.IdEvento = d.IdEvento; e.Tipo = Desconto; e.Valor = d.Valor; });
            sincroniza(folha.Tributos, eventosGravados, eventos, (t, e) => { e.IdFolha = t.IdFolha; e.IdEvento = t.IdEvento; e.Tipo = Tributo; e.Valor = t.Valor; });
            // Only the stored events that no list claimed are left. Example: stored 10, 11 and 12,
            // and a BO with earning 10, tax 12 and one new deduction: 10 and 12 are updated, one
            // row is inserted and 11 is deleted.
            if (eventosGravados.Any()) eventos.DeleteAllOnSubmit(eventosGravados.Values);

            var itens = Db.GetTable<ItemDeFolhaDePagamentoEntity>();
            // The debit and credit items are matched the same way.
            var itensGravados = folha.Id == 0 ? new Dictionary<int, ItemDeFolhaDePagamentoEntity>() : itens.Where(i => i.IdFolha == folha.Id).ToDictionary(i => i.Id);
            sincroniza(folha.Itens, itensGravados, itens, (i, e) => { e.IdFolha = i.IdFolha; e.IdContaContabil = i.IdContaContabil; e.Natureza = i.Natureza; e.Valor = i.Valor; });
            if (itensGravados.Any()) itens.DeleteAllOnSubmit(itensGravados.Values);

            var compromissos = Db.GetTable<CompromissoDeFolhaDePagamentoEntity>();
            // The commitments are matched the same way, including their account payable and due
            // date.
            var compromissosGravados = folha.Id == 0 ? new Dictionary<int, CompromissoDeFolhaDePagamentoEntity>() : compromissos.Where(c => c.IdFolha == folha.Id).ToDictionary(c => c.Id);
            sincroniza(folha.Compromissos, compromissosGravados, compromissos, (c, e) => { e.IdFolha = c.IdFolha; e.IdContaContabil = c.IdContaContabil; e.IdFornecedor = c.IdFornecedor; e.IdContaAPagar = c.IdContaAPagar; e.Vencimento = c.Vencimento; e.Valor = c.Valor; });
            if (compromissosGravados.Any()) compromissos.DeleteAllOnSubmit(compromissosGravados.Values);
        }

        public void SalvaFolhas(IEnumerable<FolhaDePagamentoBO> folhas)
        {
            // Payrolls are queued in turn, and the caller submits them together.
            foreach (var folha in folhas)
                SalvaFolha(folha);
        }

        /// <summary>
        /// Writes only the payrolls' own fields (such as the check mark), not their children.
        /// </summary>
        public void UpdateRootObjects(IEnumerable<FolhaDePagamentoBO> folhas)
        {
            foreach (var folha in folhas)
                salvaRaiz(folha);
        }

        /// <summary>
        /// Writes a payroll's own fields to a new pending row or to its stored row, and returns the
        /// row so its children can be linked.
        /// </summary>
        private FolhaDePagamentoEntity salvaRaiz(FolhaDePagamentoBO folha)
        {
            var table = Db.GetTable<FolhaDePagamentoEntity>();
            FolhaDePagamentoEntity entity;
            if (folha.Id == 0)
            {
                entity = new FolhaDePagamentoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(f => f.Id == folha.Id);
                // A stored payroll whose row is gone stops the save before any child is touched.
                if (entity == null) throw new Exception("Folha de pagamento não encontrada!");
            }
            entity.IdEmpresa = folha.IdEmpresa;
            entity.IdCentroDeCusto = folha.IdCentroDeCusto;
            entity.IdAnoAgricola = folha.IdAnoAgricola;
            entity.Categoria = folha.Categoria;
            entity.DataDeReferencia = folha.DataDeReferencia;
            entity.DataDeLancamento = folha.DataDeLancamento;
            entity.Historico = folha.Historico;
            entity.ContemProventos = folha.ContemProventos;
            entity.ValorTotalLiquido = folha.ValorTotalLiquido;
            entity.MatriculaCEI = folha.MatriculaCEI;
            entity.IdFuncionario = folha.IdFuncionario;
            entity.IdImovel = folha.IdImovel;
            entity.IsConferida = folha.IsConferida;
            Copia(folha.TimeStamp, entity.TimeStamp);
            // The row's change notifications go to the BO's EntityChanged handler.
            entity.PropertyChanged += folha.EntityChanged;
            return entity;
        }

        /// <summary>
        /// Writes each child to its row (a new row for a new child; a known one is taken out of
        /// the stored rows, so those left are the ones to delete). A child's row follows the
        /// child's payroll Id when the payroll gets one.
        /// </summary>
        private void sincroniza<TFilho, TRegistro>(IEnumerable<TFilho> filhos, Dictionary<int, TRegistro> gravados, Table<TRegistro> tabela, Action<TFilho, TRegistro> copia)
            where TFilho : BasicBO
            where TRegistro : BasicEntity, new()
        {
            foreach (var filho in filhos)
            {
                TRegistro registro;
                // A child with Id 0 gets a new pending row.
                if (filho.Id == 0)
                {
                    registro = new TRegistro();
                    tabela.InsertOnSubmit(registro);
                }
                else
                {
                    // An id that is not among this payroll's stored rows throws. So does an id
                    // given twice, because a matched id is removed.
                    if (!gravados.TryGetValue(filho.Id, out registro)) throw new Exception(string.Format("Item {0} da folha de pagamento não encontrado!", filho.Id));
                    gravados.Remove(filho.Id);
                }
                copia(filho, registro);
                Copia(filho.TimeStamp, registro.TimeStamp);

                // Copies kept for the handler below, so each handler holds its own child and row.
                var doFilho = filho;
                var doRegistro = registro;
                // When the child's IdFolha changes, for example when a new payroll gets its id,
                // copia runs again, so the row takes the new IdFolha along with the child's other
                // fields.
                filho.PropertyChanged += (sender, e) => { if (e.PropertyName == "IdFolha") copia(doFilho, doRegistro); };
                registro.PropertyChanged += filho.EntityChanged;
            }
        }

        /// <summary>
        /// Reads the children of all the payrolls in three queries.
        /// </summary>
        private List<FolhaDePagamentoBO> carrega(List<FolhaDePagamentoBO> folhas)
        {
            // An empty list returns at once, with no query.
            if (!folhas.Any()) return folhas;

            var ids = folhas.Select(f => f.Id).ToList();
            // Each child table is read once for all the payrolls, in id order, and grouped by
            // payroll; a payroll with no children gets empty groups.
            var eventos = Db.GetTable<ValorDeEventoDeFolhaDePagamentoEntity>().Where(e => ids.Contains(e.IdFolha)).OrderBy(e => e.Id).ToList().ToLookup(e => e.IdFolha);
            var itens = Db.GetTable<ItemDeFolhaDePagamentoEntity>().Where(i => ids.Contains(i.IdFolha)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdFolha);
            var compromissos = Db.GetTable<CompromissoDeFolhaDePagamentoEntity>().Where(c => ids.Contains(c.IdFolha)).OrderBy(c => c.Id).ToList().ToLookup(c => c.IdFolha);

            foreach (var folha in folhas)
            {
                // Events are split by Tipo, so a row with any other text is not loaded.
                folha.AdicionaProventos(eventos[folha.Id].Where(e => e.Tipo == Provento).Select(e => new FolhaDePagamentoBO.Provento { Id = e.Id, TimeStamp = e.TimeStamp, IdFolha = e.IdFolha, IdEvento = e.IdEvento, Valor = e.Valor }).ToList());
                folha.AdicionaDescontos(eventos[folha.Id].Where(e => e.Tipo == Desconto).Select(e => new FolhaDePagamentoBO.Desconto { Id = e.Id, TimeStamp = e.TimeStamp, IdFolha = e.IdFolha, IdEvento = e.IdEvento, Valor = e.Valor }).ToList());
                folha.AdicionaTributos(eventos[folha.Id].Where(e => e.Tipo == Tributo).Select(e => new FolhaDePagamentoBO.Tributo { Id = e.Id, TimeStamp = e.TimeStamp, IdFolha = e.IdFolha, IdEvento = e.IdEvento, Valor = e.Valor }).ToList());
                folha.AdicionaItens(itens[folha.Id].Select(i => new FolhaDePagamentoBO.Item { Id = i.Id, TimeStamp = i.TimeStamp, IdFolha = i.IdFolha, IdContaContabil = i.IdContaContabil, Natureza = i.Natureza, Valor = i.Valor }).ToList());
                folha.AdicionaCompromissos(compromissos[folha.Id].Select(c => new FolhaDePagamentoBO.Compromisso { Id = c.Id, TimeStamp = c.TimeStamp, IdFolha = c.IdFolha, IdContaContabil = c.IdContaContabil, IdFornecedor = c.IdFornecedor, IdContaAPagar = c.IdContaAPagar, Vencimento = c.Vencimento, Valor = c.Valor }).ToList());
            }
            return folhas;
        }
    }
}
