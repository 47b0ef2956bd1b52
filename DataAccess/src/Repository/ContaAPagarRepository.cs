/*
 * Stores payables. Every read goes through one query that adds up the charges and discounts of
 * each payable's payments and rebuilds Valor. CarregaPool fills an in-memory dictionary, and
 * Consulta and Lista use it before going to the database. ExcluiXxx removes deleted payables from
 * that dictionary. CarregaPoolDeProvisoesContabeis works the same way for ListaProvisoesContabeis.
 * Most writes only queue changes. Inclui, SalvaTags and ExcluiContasAPagar(string, int) call
 * SubmitChanges themselves. Deleting a payable also deletes its foreign-currency document.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Payables. The stored row keeps principal, provisioned interest and exchange variation; the
    /// charges and discounts of a payable are those of its payments, and Valor is rebuilt from
    /// both. After CarregaPool the look-ups by id answer from memory. Saving queues the writes for
    /// the caller's SubmitChanges.
    /// </summary>
    public class ContaAPagarRepository : RepositoryBase, IContaAPagarRepository
    {
        /// <summary>
        /// Integration type that marks a supplier-invoice integration row as belonging to a
        /// payable.
        /// </summary>
        private const string ContaAPagarIntegrada = "CONTA A PAGAR";
        /// <summary>
        /// Origin under which a payable's own accounting entry is stored. ExcluiContaAPagar deletes
        /// by it, and ListaProvisoesContabeis searches by it.
        /// </summary>
        private const string OrigemDoLancamentoProprio = "ContasAPagar";

        /// <summary>
        /// The origins of payables raised for withheld taxes. ExcluiProvisoesDeImpostosRetidos
        /// deletes all six for one invoice.
        /// </summary>
        private static readonly string[] OrigensDeImpostosRetidos =
        {
            Constants.Constants.OrigemDeContaAPagar.RetencaoIR, Constants.Constants.OrigemDeContaAPagar.RetencaoPIS,
            Constants.Constants.OrigemDeContaAPagar.RetencaoCOFINS, Constants.Constants.OrigemDeContaAPagar.RetencaoCSLL,
            Constants.Constants.OrigemDeContaAPagar.RetencaoISS, Constants.Constants.OrigemDeContaAPagar.RetencaoINSS
        };

        /// <summary>
        /// Null until a CarregaPool call. Each call replaces the whole dictionary, and exclui takes
        /// deleted ids out of it. Hits return the same BO instance every time.
        /// </summary>
        private Dictionary<int, ContaAPagarBO> pool;
        /// <summary>
        /// Null until CarregaPoolDeProvisoesContabeis; holds provisions grouped by payable id.
        /// </summary>
        private ILookup<int, ProvisaoContabilDeContaAPagarDTO> poolDeProvisoes;

        private IQueryable<ContaAPagarBO> Query
        {
            get
            {
                // Correlated sums rather than a left join on a grouped query: LINQ to SQL writes
                // the latter as OUTER APPLY, which MariaDB does not take.
                return from e in Db.GetTable<ContaAPagar>()
                       let pagos = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == e.Id)
                       let juros = pagos.Sum(p => (decimal?)p.ValorDosJuros) ?? 0
                       let multa = pagos.Sum(p => (decimal?)p.ValorDaMulta) ?? 0
                       let acrescimos = pagos.Sum(p => (decimal?)p.ValorDeOutrosAcrescimos) ?? 0
                       let descontos = pagos.Sum(p => (decimal?)p.ValorDosDescontos) ?? 0
                       select new ContaAPagarBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Tipo = e.Tipo,
                           DataVencimento = e.DataVencimento,
                           DataFluxoDeCaixa = e.DataFluxoDeCaixa,
                           DataEmissao = e.DataEmissao,
                           ValorPrincipal = e.ValorPrincipal,
                           ValorDosJurosProvisionados = e.ValorDosJurosProvisionados,
                           ValorDaVariacaoCambial = e.ValorDaVariacaoCambial,
                           ValorDosJurosPagos = juros,
                           ValorDaMulta = multa,
                           ValorDeOutrosAcrescimos = acrescimos,
                           ValorDosDescontos = descontos,
                           Valor = e.ValorPrincipal - descontos + e.ValorDosJurosProvisionados + juros + multa + acrescimos + e.ValorDaVariacaoCambial,
                           IdEmpresa = e.IdEmpresa,
                           IdFornecedor = e.IdFornecedor,
                           NumeroDocumento = e.NumeroDocumento,
                           NumeroParcela = e.NumeroParcela,
                           Observacoes = e.Observacoes,
                           IdAnoAgricola = e.IdAnoAgricola,
                           IdUnidadeDeNegocio = e.IdUnidadeDeNegocio,
                           Origem = e.Origem,
                           IdOrigem = e.IdOrigem,
                           IdMoeda = e.IdMoeda,
                           CodigoDoTipoDeDocumento = e.CodigoDoTipoDeDocumento,
                           FormaDeCobranca = e.FormaDeCobranca,
                           CodigoDeBarras = e.CodigoDeBarras,
                           HistoricoLCDPR = e.HistoricoLCDPR,
                           IdContratoDeFinanciamento = e.IdContratoDeFinanciamento,
                           IdNotaDeDebito = e.IdNotaDeDebito,
                           NumeroDoPedido = e.NumeroDoPedido,
                           Tag1 = e.Tag1,
                           Tag2 = e.Tag2
                       };
            }
        }

        public void CarregaPool(IEnumerable<int> idsContasAPagar)
        {
            var ids = idsContasAPagar.ToList();
            // Replaces the pool with the payables found. Ids that match nothing are just missing,
            // so later look-ups for them go to the database.
            pool = Query.Where(c => ids.Contains(c.Id)).ToDictionary(c => c.Id);
        }

        /// <summary>
        /// The business unit's payables falling due within the period.
        /// </summary>
        public void CarregaPool(int idUnidadeDeNegocio, BasicPeriodoDTO periodo)
        {
            // Both period bounds are inclusive.
            pool = Query.Where(c => c.IdUnidadeDeNegocio == idUnidadeDeNegocio && c.DataVencimento >= periodo.DataInicial && c.DataVencimento <= periodo.DataFinal)
                .ToDictionary(c => c.Id);
        }

        /// <summary>
        /// From here on ListaProvisoesContabeis answers from these provisions.
        /// </summary>
        public void CarregaPoolDeProvisoesContabeis(ILookup<int, ProvisaoContabilDeContaAPagarDTO> provisoes)
        {
            poolDeProvisoes = provisoes;
        }

        /// <summary>
        /// The first payable raised by the origin record; null when it has none.
        /// </summary>
        public ContaAPagarBO Consulta(string origem, int idOrigem)
        {
            // Ordering by Id makes the oldest payable of the origin the one returned.
            return Query.Where(c => c.Origem == origem && c.IdOrigem == idOrigem).OrderBy(c => c.Id).FirstOrDefault();
        }

        /// <summary>
        /// The payable with this id; null when there is none.
        /// </summary>
        public ContaAPagarBO Consulta(int idOrigem)
        {
            // A pool hit returns the cached BO. A miss queries the database and does not add the
            // result to the pool.
            if (pool != null)
            {
                ContaAPagarBO encontrada;
                if (pool.TryGetValue(idOrigem, out encontrada)) return encontrada;
            }
            return Query.FirstOrDefault(c => c.Id == idOrigem);
        }

        public void DesvinculaContratoDeFinanciamento(IEnumerable<int> idsContasAPagar)
        {
            var ids = idsContasAPagar.ToList();
            // Only the link is cleared on the tracked rows; it is written at the caller's
            // SubmitChanges.
            foreach (var entity in Db.GetTable<ContaAPagar>().Where(c => ids.Contains(c.Id)).ToList())
                entity.IdContratoDeFinanciamento = null;
        }

        public void VinculaContratoDeFinanciamento(IEnumerable<int> idsContasAPagar, int idContrato)
        {
            var ids = idsContasAPagar.ToList();
            // Ids with no payable are skipped; the link is written at the caller's SubmitChanges.
            foreach (var entity in Db.GetTable<ContaAPagar>().Where(c => ids.Contains(c.Id)).ToList())
                entity.IdContratoDeFinanciamento = idContrato;
        }

        public void ExcluiContaAPagar(int idContaAPagar)
        {
            exclui(Db.GetTable<ContaAPagar>().Where(c => c.Id == idContaAPagar).ToList());
        }

        /// <summary>
        /// Deletes the payable with its foreign-currency document, and, when asked, the accounting
        /// entry that booked it.
        /// </summary>
        public void ExcluiContaAPagar(ContaAPagarBO contaAPagar, bool excluiLancamentoContabil)
        {
            ExcluiContaAPagar(contaAPagar.Id);
            // The accounting entry is found by the payable's own origin and Id, so an entry booked
            // under the source document's origin is not touched.
            if (excluiLancamentoContabil)
                new LancamentoContabilRepository().Exclui(OrigemDoLancamentoProprio, contaAPagar.Id);
        }

        public void ExcluiContasAPagar(IEnumerable<int> idsContasAPagar)
        {
            var ids = idsContasAPagar.ToList();
            exclui(Db.GetTable<ContaAPagar>().Where(c => ids.Contains(c.Id)).ToList());
        }

        public void ExcluiContasAPagar(string origem, IEnumerable<int> idsOrigens)
        {
            var ids = idsOrigens.ToList();
            // Payables without an IdOrigem never match, whatever ids are given.
            exclui(Db.GetTable<ContaAPagar>().Where(c => c.Origem == origem && c.IdOrigem.HasValue && ids.Contains(c.IdOrigem.Value)).ToList());
        }

        /// <summary>
        /// Deletes the payables raised by one origin record and writes the deletion at once.
        /// </summary>
        public void ExcluiContasAPagar(string origem, int idOrigem)
        {
            // Unlike the other deletions, this one writes at once, together with any other pending
            // changes.
            ExcluiContasAPagar(origem, new[] { idOrigem });
            Db.SubmitChanges();
        }

        /// <summary>
        /// Unlinks the payables from the supplier invoices they were integrated with.
        /// </summary>
        public void ExcluiIntegracoesDeContasAPagarComNotasFiscaisDeFornecedores(IEnumerable<int> ids)
        {
            var lista = ids.ToList();
            var table = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>();
            // Ids are matched against the integration's object id, and only rows of the payable
            // integration type are removed.
            table.DeleteAllOnSubmit(table.Where(i => i.TipoDeIntegracao == ContaAPagarIntegrada && lista.Contains(i.IdObjeto)).ToList());
        }

        /// <summary>
        /// Deletes the payables of the taxes withheld on the invoice.
        /// </summary>
        public void ExcluiProvisoesDeImpostosRetidos(NotaFiscalDeCompraDTO nota)
        {
            // Matches the invoice Id against IdOrigem for all six withholding origins.
            exclui(Db.GetTable<ContaAPagar>().Where(c => OrigensDeImpostosRetidos.Contains(c.Origem) && c.IdOrigem == nota.Id).ToList());
        }

        public List<ContaAPagarBO> Lista(IEnumerable<int> idsDasPrevisoes)
        {
            var ids = idsDasPrevisoes.ToList();
            // The pool answers only when it holds every requested id. Duplicates are then dropped,
            // with the first occurrence kept in place: [3, 3, 5] gives [3, 5]. Otherwise the
            // database is queried, with no order applied.
            if (pool != null && ids.All(pool.ContainsKey)) return ids.Distinct().Select(id => pool[id]).ToList();
            return Query.Where(c => ids.Contains(c.Id)).ToList();
        }

        public List<ContaAPagarBO> ListaContasAPagar(int idFornecedor, string numeroDocumento, string numeroParcela)
        {
            return Query.Where(c => c.IdFornecedor == idFornecedor && c.NumeroDocumento == numeroDocumento && c.NumeroParcela == numeroParcela).ToList();
        }

        /// <summary>
        /// The payables kept in the currency whose foreign-currency document is still open.
        /// </summary>
        public List<ContaAPagarBO> ListaContasAPagarComCambioEmAberto(int idMoeda)
        {
            var idEmAberto = Constants.VO.SituacaoDeCambioVO.EmAberto.Id;
            // First step: the ids of the open foreign-currency documents of the payable type in
            // this currency.
            var idsEmAberto = Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>()
                .Where(d => d.TipoDeDocumento == "Conta a Pagar" && d.IdMoeda == idMoeda && d.IdSituacaoDoCambio == idEmAberto)
                .Select(d => d.IdDocumento).ToList();
            // Second step: a payable must also be kept in that currency itself to be returned.
            return Query.Where(c => c.IdMoeda == idMoeda && idsEmAberto.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// The company's payroll payables to the suppliers falling due from aPartirDe on,
        /// optionally only those of one business unit.
        /// </summary>
        public List<ContaAPagarBO> ListaContasAPagarDaFolhaDePagamento(int idEmpresa, IEnumerable<int> idsFornecedores, DateTime aPartirDe, int? idUnidadeDeNegocio = null)
        {
            var ids = idsFornecedores.ToList();
            // A null business unit removes that filter, so payables of every unit of the company
            // are returned.
            return Query.Where(c => c.IdEmpresa == idEmpresa && ids.Contains(c.IdFornecedor) && c.DataVencimento >= aPartirDe
                                    && c.Origem == Constants.Constants.OrigemDeContaAPagar.FolhaPgto
                                    && (idUnidadeDeNegocio == null || c.IdUnidadeDeNegocio == idUnidadeDeNegocio))
                .OrderBy(c => c.DataVencimento).ToList();
        }

        public List<ContaAPagarBO> ListaContasAPagarDeContratoDeFinanciamento(int idContrato)
        {
            return Query.Where(c => c.IdContratoDeFinanciamento == idContrato).OrderBy(c => c.DataVencimento).ToList();
        }

        public List<ContaAPagarBO> ListaContasAPagarDeContratosDeFinanciamento(IEnumerable<int> ids)
        {
            var lista = ids.ToList();
            // Payables with no financing contract are left out before the ids are compared.
            return Query.Where(c => c.IdContratoDeFinanciamento.HasValue && lista.Contains(c.IdContratoDeFinanciamento.Value)).OrderBy(c => c.DataVencimento).ToList();
        }

        public List<ContaAPagarBO> ListaContasAPagarDeFolhaDePagamento(int idFolha)
        {
            return Query.Where(c => c.Origem == Constants.Constants.OrigemDeContaAPagar.FolhaPgto && c.IdOrigem == idFolha).OrderBy(c => c.DataVencimento).ToList();
        }

        public List<ContaAPagarBO> ListaContasAPagarPorOrigem(IEnumerable<string> origens, int idOrigem)
        {
            var lista = origens.ToList();
            return Query.Where(c => lista.Contains(c.Origem) && c.IdOrigem == idOrigem).ToList();
        }

        public List<ContaAPagarBO> ListaContasAPagarPorOrigem(int idUnidadeDeNegocio, string origem, int idOrigemInicial, int idOrigemFinal)
        {
            // Both origin-id bounds are inclusive. Payables with no IdOrigem fail the comparisons
            // and are left out.
            return Query.Where(c => c.IdUnidadeDeNegocio == idUnidadeDeNegocio && c.Origem == origem && c.IdOrigem >= idOrigemInicial && c.IdOrigem <= idOrigemFinal)
                .OrderBy(c => c.IdOrigem).ThenBy(c => c.Id).ToList();
        }

        /// <summary>
        /// The lines crediting the supplier in the entries that booked the payables: the entry of
        /// the document the payable came from, or the payable's own entry.
        /// </summary>
        public List<ProvisaoContabilDeContaAPagarDTO> ListaProvisoesContabeis(IEnumerable<int> ids)
        {
            var lista = ids.ToList();
            // For each payable, both the entry of its origin record and its own entry are
            // searched. Only credit lines for the payable's supplier are kept, so one payable can
            // give several lines or none.
            var provisoes = from conta in Db.GetTable<ContaAPagar>()
                            where lista.Contains(conta.Id)
                            from lancamento in Db.GetTable<LancamentoContabilEntity>()
                            where (lancamento.Origem == conta.Origem && lancamento.IdOrigem == conta.IdOrigem)
                                  || (lancamento.Origem == OrigemDoLancamentoProprio && lancamento.IdOrigem == conta.Id)
                            join partida in Db.GetTable<PartidaContabilEntity>() on lancamento.Id equals partida.IdLancamento
                            where partida.Natureza == "CREDITO" && partida.IdClienteFornecedor == conta.IdFornecedor
                            select new ProvisaoContabilDeContaAPagarDTO
                            {
                                IdContaAPagar = conta.Id,
                                IdLancamento = lancamento.Id,
                                IdPartida = partida.Id,
                                IdContaContabil = partida.IdContaContabil,
                                IdClienteFornecedor = partida.IdClienteFornecedor,
                                IdUnidadeDeNegocio = partida.IdUnidadeDeNegocio,
                                IdCentroDeCusto = partida.IdCentroDeCusto,
                                IdImovel = partida.IdImovelRural,
                                Historico = partida.Historico,
                                Valor = partida.Valor
                            };
            return provisoes.ToList();
        }

        public List<ProvisaoContabilDeContaAPagarDTO> ListaProvisoesContabeis(int id)
        {
            // The cached provisions are used only when the lookup has this id. Otherwise a
            // single-id database query runs.
            if (poolDeProvisoes != null && poolDeProvisoes.Contains(id)) return poolDeProvisoes[id].ToList();
            return ListaProvisoesContabeis(new[] { id });
        }

        public void Salva(IEnumerable<ContaAPagarBO> previsoes)
        {
            foreach (var previsao in previsoes) Salva(previsao);
        }

        public void Salva(ContaAPagarBO contaAPagar)
        {
            var table = Db.GetTable<ContaAPagar>();
            // An Id of 0 goes to the insert path; the flag passed there is false.
            if (contaAPagar.Id == 0)
            {
                SalvaNovaContaAPagar(contaAPagar, false);
                return;
            }

            var entity = table.FirstOrDefault(c => c.Id == contaAPagar.Id);
            if (entity == null) throw new Exception("Conta a pagar não encontrada!");
            adapta(contaAPagar, entity);
            // The BO's EntityChanged handler is subscribed to the row's PropertyChanged, as in the
            // insert path.
            entity.PropertyChanged += contaAPagar.EntityChanged;
        }

        /// <summary>
        /// Only the LCDPR history of the payable changes.
        /// </summary>
        public void Salva(HistoricoLCDPRDTO historicoDTO)
        {
            // The DTO's IdOrigem holds the payable's Id; a missing payable throws.
            var entity = Db.GetTable<ContaAPagar>().FirstOrDefault(c => c.Id == historicoDTO.IdOrigem);
            if (entity == null) throw new Exception("Conta a pagar não encontrada!");
            entity.HistoricoLCDPR = historicoDTO.HistoricoLCDPR;
        }

        /// <summary>
        /// Queues the insert of a new payable; its Id reaches the BO when the caller submits.
        /// </summary>
        public void SalvaNovaContaAPagar(ContaAPagarBO contaAPagar, bool flag)
        {
            var entity = new ContaAPagar();
            // The fields are copied before the insert is queued; the row's Id is not set here.
            adapta(contaAPagar, entity);
            Db.GetTable<ContaAPagar>().InsertOnSubmit(entity);
            entity.PropertyChanged += contaAPagar.EntityChanged;
        }

        /// <summary>
        /// Inserts the payables and writes them at once, so their Ids are set on return.
        /// </summary>
        public void Inclui(IEnumerable<ContaAPagar> contasAPagar)
        {
            // Takes entities rather than BOs, and the submit also writes any other pending
            // changes.
            Db.GetTable<ContaAPagar>().InsertAllOnSubmit(contasAPagar);
            Db.SubmitChanges();
        }

        /// <summary>
        /// Sets the first and second tag of the payables, each dictionary by payable id.
        /// </summary>
        public void SalvaTags(Dictionary<int, string> tags1, Dictionary<int, string> tags2)
        {
            // Rows are loaded for ids found in either dictionary. An id present in only one of
            // them leaves the other tag as it was.
            var ids = tags1.Keys.Union(tags2.Keys).ToList();
            foreach (var entity in Db.GetTable<ContaAPagar>().Where(c => ids.Contains(c.Id)).ToList())
            {
                string tag;
                if (tags1.TryGetValue(entity.Id, out tag)) entity.Tag1 = tag;
                if (tags2.TryGetValue(entity.Id, out tag)) entity.Tag2 = tag;
            }
            // The tags are written at once.
            Db.SubmitChanges();
        }

        private void exclui(List<ContaAPagar> contas)
        {
            // An empty list queues nothing and leaves the pool unchanged.
            if (!contas.Any()) return;
            var ids = contas.Select(c => c.Id).ToList();
            var documentos = Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>();
            // The payables' foreign-currency documents are queued for deletion along with the
            // payables.
            documentos.DeleteAllOnSubmit(documentos.Where(d => d.TipoDeDocumento == "Conta a Pagar" && ids.Contains(d.IdDocumento)).ToList());
            Db.GetTable<ContaAPagar>().DeleteAllOnSubmit(contas);
            // Deleted ids leave the pool, so Consulta and Lista stop returning them from memory.
            if (pool != null) foreach (var id in ids) pool.Remove(id);
        }

        /// <summary>
        /// Copies only the stored columns. The payment sums and Valor are rebuilt by Query on every
        /// read, so they are not stored.
        /// </summary>
        private void adapta(ContaAPagarBO bo, ContaAPagar entity)
        {
            entity.Tipo = bo.Tipo;
            entity.DataVencimento = bo.DataVencimento;
            entity.DataFluxoDeCaixa = bo.DataFluxoDeCaixa;
            entity.DataEmissao = bo.DataEmissao;
            entity.ValorPrincipal = bo.ValorPrincipal;
            entity.ValorDosJurosProvisionados = bo.ValorDosJurosProvisionados;
            entity.ValorDaVariacaoCambial = bo.ValorDaVariacaoCambial;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdFornecedor = bo.IdFornecedor;
            entity.NumeroDocumento = bo.NumeroDocumento;
            entity.NumeroParcela = bo.NumeroParcela;
            entity.Observacoes = bo.Observacoes;
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.Origem = bo.Origem;
            entity.IdOrigem = bo.IdOrigem;
            entity.IdMoeda = bo.IdMoeda;
            entity.CodigoDoTipoDeDocumento = bo.CodigoDoTipoDeDocumento;
            entity.FormaDeCobranca = bo.FormaDeCobranca;
            entity.CodigoDeBarras = bo.CodigoDeBarras;
            entity.HistoricoLCDPR = bo.HistoricoLCDPR;
            entity.IdContratoDeFinanciamento = bo.IdContratoDeFinanciamento;
            entity.IdNotaDeDebito = bo.IdNotaDeDebito;
            entity.NumeroDoPedido = bo.NumeroDoPedido;
            entity.Tag1 = bo.Tag1;
            entity.Tag2 = bo.Tag2;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
