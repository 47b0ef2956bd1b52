/*
 * Reads accounting entries and their lines, and queues their writes and deletions. Every read
 * first projects the entry rows through QueryLancamentos; carregaPartidas then fetches the lines
 * of all of them in one query, splits each stored value into debit or credit, and hands the lines
 * over through AdicionaPartidas. Salva maps the BO onto a new or stored row with adapta.
 * salvaPartidas then reconciles the lines and links change events, so an Id assigned at submit
 * flows from the entry row to the BO, its lines and their rows. The named list methods fix an
 * origin string and work out its origin ids from invoice items, feed batches or foreign-currency
 * documents. Every Exclui overload ends in exclui, which queues the lines with their entries.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Accounting entries and their lines. A line is stored with its nature (DEBITO or CREDITO)
    /// and one value; the BO has a debit and a credit column. Saving queues the writes for the
    /// caller's SubmitChanges: a new entry's Id reaches its lines through the change events when
    /// the entry is inserted.
    /// </summary>
    public class LancamentoContabilRepository : RepositoryBase, ILancamentoContabilRepository
    {
        /// <summary>
        /// The Natureza values written on line rows; on reading, any value other than Debito comes
        /// back as a credit.
        /// </summary>
        private const string Debito = "DEBITO";
        private const string Credito = "CREDITO";

        /// <summary>
        /// The projection leaves the lines empty; every read below passes its result through
        /// carregaPartidas.
        /// </summary>
        private IQueryable<LancamentoContabilBO> QueryLancamentos
        {
            get
            {
                return from lancamento in Db.GetTable<LancamentoContabilEntity>()
                       select new LancamentoContabilBO
                       {
                           Id = lancamento.Id,
                           TimeStamp = lancamento.TimeStamp,
                           IdEmpresa = lancamento.IdEmpresa,
                           IdAnoAgricola = lancamento.IdAnoAgricola,
                           DataReferencia = lancamento.DataReferencia,
                           DataReferenciaOriginal = lancamento.DataReferenciaOriginal,
                           Historico = lancamento.Historico,
                           NumeroDocumento = lancamento.NumeroDocumento,
                           Origem = lancamento.Origem,
                           IdOrigem = lancamento.IdOrigem,
                           IsPrevisao = lancamento.IsPrevisao,
                           IsTransferenciaDeSaldo = lancamento.IsTransferenciaDeSaldo,
                           Valor = lancamento.Valor
                       };
            }
        }

        public LancamentoContabilBO Consulta(int idLancamentoContabil)
        {
            // No row gives an empty list, so the result is null.
            return carregaPartidas(QueryLancamentos.Where(l => l.Id == idLancamentoContabil).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The entry of the origin record; null when it has none.
        /// </summary>
        public LancamentoContabilBO Consulta(string origem, int idOrigem)
        {
            // When several entries share the origin, the one with the lowest Id is taken, and only
            // its lines are read.
            return carregaPartidas(QueryLancamentos.Where(l => l.Origem == origem && l.IdOrigem == idOrigem).OrderBy(l => l.Id).Take(1).ToList()).FirstOrDefault();
        }

        public List<LancamentoContabilBO> Lista(string origem, int idOrigem)
        {
            return carregaPartidas(QueryLancamentos.Where(l => l.Origem == origem && l.IdOrigem == idOrigem).OrderBy(l => l.Id).ToList());
        }

        public List<LancamentoContabilBO> Lista(string origem, IEnumerable<int> idsOrigens)
        {
            var ids = idsOrigens.ToList();
            // The ids are copied to a list so the query gets a fixed IN set; an empty set matches
            // no entry.
            return carregaPartidas(QueryLancamentos.Where(l => l.Origem == origem && ids.Contains(l.IdOrigem)).OrderBy(l => l.Id).ToList());
        }

        /// <summary>
        /// The entries of the given origins dated from dataInicial on.
        /// </summary>
        public List<LancamentoContabilBO> Lista(IEnumerable<string> origens, DateTime dataInicial)
        {
            var lista = origens.ToList();
            // dataInicial is compared with its time, so it is inclusive only from that instant.
            return carregaPartidas(QueryLancamentos.Where(l => lista.Contains(l.Origem) && l.DataReferencia >= dataInicial).OrderBy(l => l.DataReferencia).ThenBy(l => l.Id).ToList());
        }

        public List<LancamentoContabilBO> Lista(int idEmpresa, DateTime dataInicial, DateTime dataFinal)
        {
            // Both bounds are inclusive. If stored dates carry a time, a dataFinal of 31 March
            // 00:00 leaves out an entry of 31 March 10:00.
            return carregaPartidas(QueryLancamentos.Where(l => l.IdEmpresa == idEmpresa && l.DataReferencia >= dataInicial && l.DataReferencia <= dataFinal).OrderBy(l => l.DataReferencia).ThenBy(l => l.Id).ToList());
        }

        public List<LancamentoContabilBO> Lista(IEnumerable<int> idsLancamentosContabeis)
        {
            var ids = idsLancamentosContabeis.ToList();
            // The result follows Id order, not the order of the given ids.
            return carregaPartidas(QueryLancamentos.Where(l => ids.Contains(l.Id)).OrderBy(l => l.Id).ToList());
        }

        /// <summary>
        /// The entries booking the principal released by the financing contract.
        /// </summary>
        public List<LancamentoContabilBO> ListaLiberacoesDoFinanciamento(int idContrato)
        {
            // The origin string must match the one the entries were booked with.
            return Lista("Financiamento - Valor principal", idContrato);
        }

        /// <summary>
        /// The interest provisions booked for the financing contract.
        /// </summary>
        public List<LancamentoContabilBO> ListaProvisoesDoFinanciamento(int idContrato)
        {
            return Lista("Financiamento - Provisão Juros", idContrato);
        }

        /// <summary>
        /// The entries of the debit notes billed on the invoice.
        /// </summary>
        public List<LancamentoContabilBO> ListaLancamentosDeNotaDeDebito(int? idFatura)
        {
            // With no invoice the id list is empty, and the answer is an empty list.
            return Lista("NotaDeDebito", idsDosItensDaFatura(idFatura, "NOTA DE DÉBITO"));
        }

        /// <summary>
        /// The entries of the service receipts billed on the invoice.
        /// </summary>
        public List<LancamentoContabilBO> ListaLancamentosDeContaAReceberVinculadasARecibosDeServicos(int? idFatura)
        {
            return Lista("Recibo de Serviços", idsDosItensDaFatura(idFatura, "RECIBO DE SERVIÇOS"));
        }

        /// <summary>
        /// The revenue entries of the service invoices billed on the invoice.
        /// </summary>
        public List<LancamentoContabilBO> ListaLancamentosDeContaAReceberVinculadasANotasFiscaisDeServicos(int? idFatura)
        {
            return Lista("NotaFiscalDeServicosReceita", idsDosItensDaFatura(idFatura, "NOTA FISCAL DE SERVIÇOS"));
        }

        /// <summary>
        /// The entries of the feed batches produced into the storage location for the item, from
        /// dataInicial to dataFinal (either bound may be left open).
        /// </summary>
        public List<LancamentoContabilBO> ListaLancamentosDeBateladasDeRacao(int idLocalDeArmazenagem, int idItemDeEstoque, DateTime? dataInicial, DateTime? dataFinal)
        {
            // A null bound leaves that side open; the plan item supplies the stock item the batch
            // produced.
            var idsBateladas = (from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                                join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                                where batelada.IdLocalDeArmazenagem == idLocalDeArmazenagem && itemDoPlano.IdItemDeEstoque == idItemDeEstoque
                                      && (dataInicial == null || batelada.DataDeProducao >= dataInicial)
                                      && (dataFinal == null || batelada.DataDeProducao <= dataFinal)
                                select batelada.Id).ToList();
            return Lista("BateladaDeRacao", idsBateladas);
        }

        /// <summary>
        /// The exchange variation entries (origem) of the documents of one type (e.g. "Conta a
        /// Pagar") kept in the currency.
        /// </summary>
        public List<LancamentoContabilBO> ListaLancamentosDeVariacaoCambialARealizar(string tipoDeDocumento, string origem, int idMoeda)
        {
            // The document type picks the documents, while origem picks the entry kind; both must
            // be given, as they are separate filters.
            var idsDocumentos = Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>().Where(d => d.TipoDeDocumento == tipoDeDocumento && d.IdMoeda == idMoeda).Select(d => d.IdDocumento).ToList();
            return Lista(origem, idsDocumentos);
        }

        public void Salva(IEnumerable<LancamentoContabilBO> lancamentos)
        {
            // Each entry is mapped and its lines reconciled in turn; nothing is submitted here.
            foreach (var lancamento in lancamentos) Salva(lancamento);
        }

        /// <summary>
        /// Writes the entry and makes its stored lines exactly the BO's lines: new lines are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void Salva(LancamentoContabilBO lancamento)
        {
            var table = Db.GetTable<LancamentoContabilEntity>();
            LancamentoContabilEntity entity;

            if (lancamento.Id == 0)
            {
                entity = new LancamentoContabilEntity();
                // Only a new entry gets a default original date, set on the BO itself so the BO
                // and the row hold the same value. An update keeps whatever the BO brings.
                if (!lancamento.DataReferenciaOriginal.HasValue) lancamento.DataReferenciaOriginal = lancamento.DataReferencia;
                adapta(lancamento, entity);
                table.InsertOnSubmit(entity);
            }
            else
            {
                // An update reads the stored row, so changes go through the tracked entity.
                entity = table.FirstOrDefault(l => l.Id == lancamento.Id);
                if (entity == null) throw new Exception("Lançamento contábil não encontrado!");
                adapta(lancamento, entity);
            }
            entity.PropertyChanged += lancamento.EntityChanged;

            // This runs after mapping; lancamento.Id is still 0 for a new entry, so no stored
            // lines are looked up.
            salvaPartidas(lancamento);
        }

        public void Exclui(int idLancamento)
        {
            exclui(Db.GetTable<LancamentoContabilEntity>().Where(l => l.Id == idLancamento).ToList());
        }

        public void Exclui(string origem, int idOrigem)
        {
            exclui(Db.GetTable<LancamentoContabilEntity>().Where(l => l.Origem == origem && l.IdOrigem == idOrigem).ToList());
        }

        public void Exclui(IEnumerable<int> ids)
        {
            var lista = ids.ToList();
            exclui(Db.GetTable<LancamentoContabilEntity>().Where(l => lista.Contains(l.Id)).ToList());
        }

        public void Exclui(string origem, IEnumerable<int> idsOrigens)
        {
            var lista = idsOrigens.ToList();
            exclui(Db.GetTable<LancamentoContabilEntity>().Where(l => l.Origem == origem && lista.Contains(l.IdOrigem)).ToList());
        }

        public void Exclui(IEnumerable<LancamentoContabilBO> lancamentos)
        {
            // Only the Ids are used; the rows are read again from the table.
            Exclui(lancamentos.Select(l => l.Id).ToList());
        }

        private List<int> idsDosItensDaFatura(int? idFatura, string tipoDeOrigem)
        {
            // A null invoice returns at once, with no query.
            if (!idFatura.HasValue) return new List<int>();
            // Distinct keeps one id per origin record even when it appears on several invoice
            // items.
            return Db.GetTable<ItemDeFaturaEntity>().Where(i => i.IdFatura == idFatura.Value && i.TipoDeOrigem == tipoDeOrigem).Select(i => i.IdOrigem).Distinct().ToList();
        }

        private void exclui(List<LancamentoContabilEntity> lancamentos)
        {
            // An empty list ends here, with no query for lines.
            if (!lancamentos.Any()) return;

            var ids = lancamentos.Select(l => l.Id).ToList();
            var partidas = Db.GetTable<PartidaContabilEntity>();
            // The lines of all the entries are read in one query and queued for deletion with
            // them.
            partidas.DeleteAllOnSubmit(partidas.Where(p => ids.Contains(p.IdLancamento)).ToList());
            Db.GetTable<LancamentoContabilEntity>().DeleteAllOnSubmit(lancamentos);
        }

        private void salvaPartidas(LancamentoContabilBO lancamento)
        {
            var table = Db.GetTable<PartidaContabilEntity>();
            // The stored lines are keyed by Id. Each line matched below is taken out, so what is
            // left at the end are lines the BO no longer has.
            var gravadas = lancamento.Id == 0 ? new Dictionary<int, PartidaContabilEntity>() : table.Where(p => p.IdLancamento == lancamento.Id).ToDictionary(p => p.Id);

            foreach (var partida in lancamento.Partidas)
            {
                // For a new entry this is 0 until the entry's Id arrives through the events below.
                partida.IdLancamento = lancamento.Id;
                PartidaContabilEntity entity;

                if (partida.Id == 0)
                {
                    entity = new PartidaContabilEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    // A line whose Id is not among this entry's stored lines, for instance a line
                    // of another entry, stops the save with an error.
                    if (!gravadas.TryGetValue(partida.Id, out entity)) throw new Exception(string.Format("Partida {0} não encontrada!", partida.Id));
                    gravadas.Remove(partida.Id);
                }
                adapta(partida, entity);

                // A new entry's Id goes from the entry to its lines, and from each line to the row
                // still waiting to be inserted.
                var linha = entity;
                lancamento.PropertyChanged += partida.LancamentoChanged;
                partida.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(partida.IdLancamento)) linha.IdLancamento = partida.IdLancamento; };
                entity.PropertyChanged += partida.EntityChanged;
            }

            // For a new entry the dictionary is empty, so nothing is deleted.
            if (gravadas.Any()) table.DeleteAllOnSubmit(gravadas.Values);
        }

        /// <summary>
        /// Reads the lines of all the entries in one query and hands each entry its own.
        /// </summary>
        private List<LancamentoContabilBO> carregaPartidas(List<LancamentoContabilBO> lancamentos)
        {
            // An empty list returns without querying the lines.
            if (!lancamentos.Any()) return lancamentos;

            var ids = lancamentos.Select(l => l.Id).ToList();
            // A row of nature DEBITO and value 120 becomes ValorDebito 120 with a null credit; any
            // other nature puts the 120 in ValorCredito. Lines go in Id order, and ToList runs the
            // query before the mapping, which happens in memory.
            var partidas = Db.GetTable<PartidaContabilEntity>().Where(p => ids.Contains(p.IdLancamento)).OrderBy(p => p.Id).ToList()
                .Select(p => new LancamentoContabilBO.Partida
                {
                    Id = p.Id,
                    TimeStamp = p.TimeStamp,
                    IdLancamento = p.IdLancamento,
                    IdContaContabil = p.IdContaContabil,
                    Historico = p.Historico,
                    IdCentroDeCustos = p.IdCentroDeCusto,
                    IdUnidadeDeNegocios = p.IdUnidadeDeNegocio,
                    IdClienteFornecedor = p.IdClienteFornecedor,
                    IdImovelRural = p.IdImovelRural,
                    TipoDeVinculo = p.TipoDeVinculo,
                    IdVinculo = p.IdVinculo,
                    IsPrevisao = p.IsPrevisao,
                    Quantidade = p.Quantidade,
                    ValorDebito = p.Natureza == Debito ? p.Valor : null,
                    ValorCredito = p.Natureza == Debito ? null : p.Valor
                })
                .ToLookup(p => p.IdLancamento);

            // The lines are added through the entry, so they reach accounts, cost centres and the
            // like through its repository.
            var repositorio = new DataAccess.Context.Repositorio();
            foreach (var lancamento in lancamentos)
            {
                // A repository the entry already has is kept; the others share the one created in
                // this call.
                lancamento.Repositorio = lancamento.Repositorio ?? repositorio;
                // An entry with no stored lines gets an empty sequence from the lookup.
                lancamento.AdicionaPartidas(partidas[lancamento.Id]);
            }
            return lancamentos;
        }

        private void adapta(LancamentoContabilBO bo, LancamentoContabilEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            // A null date is stored as DateTime's default value.
            entity.DataReferencia = bo.DataReferencia.GetValueOrDefault();
            entity.DataReferenciaOriginal = bo.DataReferenciaOriginal;
            entity.Historico = bo.Historico;
            entity.NumeroDocumento = bo.NumeroDocumento;
            entity.Origem = bo.Origem;
            entity.IdOrigem = bo.IdOrigem;
            entity.IsPrevisao = bo.IsPrevisao;
            entity.IsTransferenciaDeSaldo = bo.IsTransferenciaDeSaldo;
            entity.QuantidadeTotal = bo.QuantidadeTotal;
            // A null value is stored as 0.
            entity.Valor = bo.Valor.GetValueOrDefault();
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// A line with a debit value is a debit; any other is a credit.
        /// </summary>
        private void adapta(LancamentoContabilBO.Partida bo, PartidaContabilEntity entity)
        {
            // For a new entry this is 0 here; the handlers in salvaPartidas set it once the entry
            // has its Id.
            entity.IdLancamento = bo.IdLancamento;
            entity.IdContaContabil = bo.IdContaContabil;
            // HasValue decides, not the amount: ValorDebito 0 makes a debit of 0. A debit of 50
            // with a credit of 30 stores a debit of 50 and drops the 30, and a line with both null
            // stores a credit of 0.
            entity.Natureza = bo.ValorDebito.HasValue ? Debito : Credito;
            entity.Valor = bo.ValorDebito ?? bo.ValorCredito ?? 0;
            entity.Historico = bo.Historico;
            entity.IdCentroDeCusto = bo.IdCentroDeCustos;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocios;
            entity.IdClienteFornecedor = bo.IdClienteFornecedor;
            entity.IdImovelRural = bo.IdImovelRural;
            entity.TipoDeVinculo = bo.TipoDeVinculo;
            entity.IdVinculo = bo.IdVinculo;
            entity.IsPrevisao = bo.IsPrevisao;
            entity.Quantidade = bo.Quantidade;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
