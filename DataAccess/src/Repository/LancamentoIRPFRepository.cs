/*
 * Reads, deletes and writes IRPF book entries together with their debit and credit lines
 * (partidas). The queries build entries without lines, and carregaPartidas fills them in with one
 * more query. Each deletion path selects its entries and hands them to exclui, which queues the
 * entries' lines along with them. Salva copies an entry onto a tracked row; salvaPartidas then
 * reconciles the lines and wires change events so that Ids generated on insert flow from the rows
 * to the BOs and from the entry to its lines. Nothing here submits: the caller's SubmitChanges on
 * the shared Db performs every queued write.
 */
using DataAccess.Entity;
using Domain.IRPF;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Entries of the IRPF book and their lines. Saving queues the writes for the caller's
    /// SubmitChanges: a new entry's Id reaches its lines, and a new origin's Id reaches the entry,
    /// through the change events when they are inserted.
    /// </summary>
    public class LancamentoIRPFRepository : RepositoryBase, ILancamentoIRPFRepository
    {
        /// <summary>
        /// These are the Origem texts of the accounting entries a financing contract produces;
        /// ExcluiLancamentosDoFinanciamento matches on them.
        /// </summary>
        private static readonly List<string> OrigensDoFinanciamento = new List<string> { "Financiamento - Valor principal", "Financiamento - Provisão Juros" };

        /// <summary>
        /// Projects the entry columns only; Partidas stays unset until carregaPartidas runs.
        /// </summary>
        private IQueryable<LancamentoIRPFBO> QueryLancamentos
        {
            get
            {
                return from lancamento in Db.GetTable<LancamentoIRPFEntity>()
                       select new LancamentoIRPFBO
                       {
                           Id = lancamento.Id,
                           TimeStamp = lancamento.TimeStamp,
                           IdEmpresa = lancamento.IdEmpresa,
                           DataReferencia = lancamento.DataReferencia,
                           Historico = lancamento.Historico,
                           IdOrigem = lancamento.IdOrigem,
                           NumeroDocumento = lancamento.NumeroDocumento,
                           Valor = lancamento.Valor,
                           IsEncerramentoDeExercicio = lancamento.IsEncerramentoDeExercicio
                       };
            }
        }

        public LancamentoIRPFBO ConsultaLancamentoBO(int idLancamento)
        {
            // Null when no entry has the id; otherwise the entry comes with its lines.
            return carregaPartidas(QueryLancamentos.Where(l => l.Id == idLancamento).ToList()).FirstOrDefault();
        }

        public void Exclui(int idLancamento)
        {
            exclui(Db.GetTable<LancamentoIRPFEntity>().Where(l => l.Id == idLancamento).ToList());
        }

        /// <summary>
        /// Deletes the entries made from the management-accounting entry of this id.
        /// </summary>
        public void ExcluiLancamentoDaOrigem(int idLancamento)
        {
            exclui(Db.GetTable<LancamentoIRPFEntity>().Where(l => l.IdOrigem == idLancamento).ToList());
        }

        /// <summary>
        /// Deletes the entries made from accounting entries dated on or after the date; entries
        /// written by hand (no origin) stay.
        /// </summary>
        public void ExcluiLancamentosAPartirDe(DateTime dataInicial)
        {
            // A null IdOrigem marks a hand-written entry, which survives however late its date.
            exclui(Db.GetTable<LancamentoIRPFEntity>().Where(l => l.IdOrigem != null && l.DataReferencia >= dataInicial).ToList());
        }

        public void ExcluiLancamentosDasOrigens(IEnumerable<int> ids)
        {
            // Duplicates are dropped, and an empty set returns early, so no query is sent with an
            // empty Contains list.
            var lista = ids.Distinct().ToList();
            if (!lista.Any()) return;
            exclui(Db.GetTable<LancamentoIRPFEntity>().Where(l => l.IdOrigem != null && lista.Contains(l.IdOrigem.Value)).ToList());
        }

        /// <summary>
        /// Deletes the entries made from the contract's principal and interest-provision
        /// accounting entries.
        /// </summary>
        public void ExcluiLancamentosDoFinanciamento(int idContratoDeFinanciamento)
        {
            // The accounting entries match when their IdOrigem equals the contract id; their own
            // Ids then become the IdOrigem values searched for among the IRPF entries.
            var idsOrigens = Db.GetTable<LancamentoContabilEntity>().Where(l => OrigensDoFinanciamento.Contains(l.Origem) && l.IdOrigem == idContratoDeFinanciamento).Select(l => l.Id).ToList();
            ExcluiLancamentosDasOrigens(idsOrigens);
        }

        public List<LancamentoIRPFBO> Lista(int idEmpresa, DateTime dataInicial, DateTime dataFinal)
        {
            // Both ends are inclusive and compared as full date-times.
            return carregaPartidas(QueryLancamentos.Where(l => l.IdEmpresa == idEmpresa && l.DataReferencia >= dataInicial && l.DataReferencia <= dataFinal).ToList());
        }

        public List<LancamentoIRPFBO> Lista(IEnumerable<int> idsLancamentos)
        {
            var lista = idsLancamentos.Distinct().ToList();
            // An empty input returns an empty list without touching the database.
            if (!lista.Any()) return new List<LancamentoIRPFBO>();
            return carregaPartidas(QueryLancamentos.Where(l => lista.Contains(l.Id)).ToList());
        }

        public void Salva(IEnumerable<LancamentoIRPFBO> lancamentosIRPF)
        {
            // Each entry is saved in turn, and every write is queued on the same context.
            foreach (var lancamento in lancamentosIRPF) Salva(lancamento);
        }

        /// <summary>
        /// Writes the entry and makes its stored lines exactly the BO's lines: new lines are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void Salva(LancamentoIRPFBO lancamentoBusiness)
        {
            var table = Db.GetTable<LancamentoIRPFEntity>();
            LancamentoIRPFEntity entity;

            // Id 0 means a new entry; any other Id must exist, or the save throws before any line
            // is touched.
            if (lancamentoBusiness.Id == 0)
            {
                entity = new LancamentoIRPFEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(l => l.Id == lancamentoBusiness.Id);
                if (entity == null) throw new Exception("Lançamento de IRPF não encontrado!");
            }
            adapta(lancamentoBusiness, entity);

            // An origin inserted in the same submit hands its Id to the entry still waiting.
            var linha = entity;
            lancamentoBusiness.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(lancamentoBusiness.IdOrigem)) linha.IdOrigem = lancamentoBusiness.IdOrigem; };
            // Through this subscription the Id generated at insertion reaches lancamentoBusiness,
            // whose own Id change then triggers the line handlers set up in salvaPartidas.
            entity.PropertyChanged += lancamentoBusiness.EntityChanged;

            // Lines are handled after the entry row is set up, because each line takes the entry's
            // current Id.
            salvaPartidas(lancamentoBusiness);
        }

        private void exclui(List<LancamentoIRPFEntity> lancamentos)
        {
            // An empty list returns at once and queues nothing.
            if (!lancamentos.Any()) return;

            var ids = lancamentos.Select(l => l.Id).ToList();
            var partidas = Db.GetTable<PartidaIRPFEntity>();
            // The entries' lines are found by IdLancamento and queued for deletion with them.
            partidas.DeleteAllOnSubmit(partidas.Where(p => ids.Contains(p.IdLancamento)).ToList());
            Db.GetTable<LancamentoIRPFEntity>().DeleteAllOnSubmit(lancamentos);
        }

        private void salvaPartidas(LancamentoIRPFBO lancamento)
        {
            var table = Db.GetTable<PartidaIRPFEntity>();
            // A new entry has nothing stored yet, so the dictionary starts empty, and any line
            // with a nonzero Id throws below.
            var gravadas = lancamento.Id == 0 ? new Dictionary<int, PartidaIRPFEntity>() : table.Where(p => p.IdLancamento == lancamento.Id).ToDictionary(p => p.Id);

            foreach (var partida in lancamento.Partidas)
            {
                // For a new entry this is still 0; the handler below replaces it once the insert
                // assigns an Id.
                partida.IdLancamento = lancamento.Id;
                PartidaIRPFEntity entity;

                if (partida.Id == 0)
                {
                    entity = new PartidaIRPFEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    // A line must belong to this entry, because an Id stored under another entry
                    // is not in gravadas. Removing the line from gravadas marks it as kept.
                    if (!gravadas.TryGetValue(partida.Id, out entity)) throw new Exception(string.Format("Partida {0} não encontrada!", partida.Id));
                    gravadas.Remove(partida.Id);
                }
                adapta(partida, entity);

                // A new entry's Id goes to its lines and to the rows still waiting to be inserted.
                var linha = entity;
                var item = partida;
                lancamento.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(lancamento.Id)) { item.IdLancamento = lancamento.Id; linha.IdLancamento = lancamento.Id; } };
                entity.PropertyChanged += partida.EntityChanged;
            }

            if (gravadas.Any()) table.DeleteAllOnSubmit(gravadas.Values);
        }

        /// <summary>
        /// Reads the lines of all the entries in one query and hands each entry its own.
        /// </summary>
        private List<LancamentoIRPFBO> carregaPartidas(List<LancamentoIRPFBO> lancamentos)
        {
            if (!lancamentos.Any()) return lancamentos;

            var ids = lancamentos.Select(l => l.Id).ToList();
            // The lookup returns an empty sequence for an entry without lines, so each entry gets
            // a list, never null; lines stay in Id order.
            var partidas = Db.GetTable<PartidaIRPFEntity>().Where(p => ids.Contains(p.IdLancamento)).OrderBy(p => p.Id).ToList().ToLookup(p => p.IdLancamento);

            // The lines reach their IRPF accounts through their repository.
            var repositorio = new DataAccess.Context.Repositorio();
            // All the lines built in this call share the same Repositorio instance.
            foreach (var lancamento in lancamentos)
                lancamento.Partidas = partidas[lancamento.Id].Select(p => new LancamentoIRPFBO.Partida
                {
                    Id = p.Id,
                    Repositorio = repositorio,
                    TimeStamp = p.TimeStamp,
                    IdLancamento = p.IdLancamento,
                    IdLancamentoProvisao = p.IdLancamentoProvisao,
                    IdPartidaProvisao = p.IdPartidaProvisao,
                    IdContaIRPF = p.IdContaIRPF,
                    IdClienteFornecedor = p.IdClienteFornecedor,
                    IdImovelRural = p.IdImovelRural,
                    ValorDebito = p.ValorDebito,
                    ValorCredito = p.ValorCredito,
                    Historico = p.Historico
                }).ToList();

            return lancamentos;
        }

        private void adapta(LancamentoIRPFBO bo, LancamentoIRPFEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.DataReferencia = bo.DataReferencia;
            entity.Historico = bo.Historico;
            // IdOrigem is copied here, and the handler in Salva updates it if the origin gets its
            // Id later.
            entity.IdOrigem = bo.IdOrigem;
            entity.NumeroDocumento = bo.NumeroDocumento;
            entity.Valor = bo.Valor;
            entity.IsEncerramentoDeExercicio = bo.IsEncerramentoDeExercicio;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        private static void adapta(LancamentoIRPFBO.Partida bo, PartidaIRPFEntity entity)
        {
            // For a line of a new entry this is 0 until the entry's insert fires the handler in
            // salvaPartidas.
            entity.IdLancamento = bo.IdLancamento;
            entity.IdLancamentoProvisao = bo.IdLancamentoProvisao;
            entity.IdPartidaProvisao = bo.IdPartidaProvisao;
            entity.IdContaIRPF = bo.IdContaIRPF;
            entity.IdClienteFornecedor = bo.IdClienteFornecedor;
            entity.IdImovelRural = bo.IdImovelRural;
            entity.ValorDebito = bo.ValorDebito;
            entity.ValorCredito = bo.ValorCredito;
            entity.Historico = bo.Historico;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
