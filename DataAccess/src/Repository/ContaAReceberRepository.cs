/*
 * Maps receivables between the ContaAReceber table and ContaAReceberBO. Every read passes through
 * Query, which copies the stored columns and adds, for each receivable, the amounts summed from
 * its RecebimentoDeTitulo rows and its latest receipt date. The list methods only add filters and
 * ordering to that query. Exclui and Salva only queue deletes, inserts and field changes on the
 * data context. Exclui also removes the foreign-currency documents that point at the deleted
 * receivables.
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
    /// Receivables. The stored row keeps what is still due; what was received comes from the
    /// receipts of the receivable, and the BO computes its totals from both. Saving queues the
    /// writes for the caller's SubmitChanges.
    /// </summary>
    public class ContaAReceberRepository : RepositoryBase, IContaAReceberRepository
    {
        /// <summary>
        /// Origem value of entries booked for the receivable itself. For this value,
        /// ListaPartidasContabeis matches IdOrigem against the receivable's own Id rather than
        /// against its IdOrigem.
        /// </summary>
        private const string OrigemDoLancamentoProprio = "ContasAReceber";

        /// <summary>
        /// A new query is built on each read. Callers add their filters before it runs, so the
        /// correlated sums are computed only for the rows they keep.
        /// </summary>
        private IQueryable<ContaAReceberBO> Query
        {
            get
            {
                // Correlated sums rather than a left join on a grouped query: LINQ to SQL writes
                // the latter as OUTER APPLY, which MariaDB does not take.
                return from e in Db.GetTable<ContaAReceber>()
                       let recebidos = Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == e.Id)
                       select new ContaAReceberBO
                       {
                           // Further down, each sum is cast to decimal? and defaulted to 0,
                           // because SQL SUM over no receipts yields NULL. A receivable with no
                           // receipts therefore reads 0 in every received total, and its last
                           // receipt date is null.
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Tipo = e.Tipo,
                           DataVencimento = e.DataVencimento,
                           DataFluxoDeCaixa = e.DataFluxoDeCaixa,
                           ValorPrincipal = e.ValorPrincipal,
                           ValorDosJurosAReceber = e.ValorDosJurosAReceber,
                           ValorDaMultaAReceber = e.ValorDaMultaAReceber,
                           ValorDeOutrosAcrescimosAReceber = e.ValorDeOutrosAcrescimosAReceber,
                           ValorDosDescontosAAplicar = e.ValorDosDescontosAAplicar,
                           ValorDaVariacaoCambial = e.ValorDaVariacaoCambial,
                           IdEmpresa = e.IdEmpresa,
                           IdCliente = e.IdCliente,
                           NumeroDocumento = e.NumeroDocumento,
                           NumeroParcela = e.NumeroParcela,
                           DataLiquidacao = e.DataLiquidacao,
                           Observacoes = e.Observacoes,
                           DataRecebimento = e.DataRecebimento,
                           IdContaCorrente = e.IdContaCorrente,
                           NfEntrada = e.NfEntrada,
                           DataEmissao = e.DataEmissao,
                           IdMovimentacaoFinanceira = e.IdMovimentacaoFinanceira,
                           IdAnoAgricola = e.IdAnoAgricola,
                           IdUnidadeDeNegocio = e.IdUnidadeDeNegocio,
                           IdFatura = e.IdFatura,
                           Origem = e.Origem,
                           IdOrigem = e.IdOrigem,
                           IdMoeda = e.IdMoeda,
                           NumeroDaLiquidacao = e.NumeroDaLiquidacao,
                           NumeroDaDotacao = e.NumeroDaDotacao,
                           CodigoDoTipoDeDocumento = e.CodigoDoTipoDeDocumento,
                           IsProtestar = e.IsProtestar,
                           DiasProtesto = e.DiasProtesto,
                           IdPrevisao = e.IdPrevisao,
                           DataDoUltimoRecebimento = recebidos.Max(r => (DateTime?)r.DataRecebimento),
                           ValorPrincipalRecebido = recebidos.Sum(r => (decimal?)r.ValorPrincipal) ?? 0,
                           ValorDosJurosRecebidos = recebidos.Sum(r => (decimal?)r.ValorDosJuros) ?? 0,
                           ValorDaMultaRecebida = recebidos.Sum(r => (decimal?)r.ValorDaMulta) ?? 0,
                           ValorDeOutrosAcrescimosRecebidos = recebidos.Sum(r => (decimal?)r.ValorDeOutrosAcrescimos) ?? 0,
                           ValorDaVariacaoCambialRecebida = recebidos.Sum(r => (decimal?)r.ValorDaVariacaoCambial) ?? 0,
                           ValorDosDescontosAplicados = recebidos.Sum(r => (decimal?)r.ValorDosDescontos) ?? 0
                       };
            }
        }

        /// <summary>
        /// The receivable with this id; null when there is none.
        /// </summary>
        public ContaAReceberBO Consulta(int idOrigem)
        {
            // The parameter is compared with the receivable's own Id, not with its IdOrigem.
            return Query.FirstOrDefault(c => c.Id == idOrigem);
        }

        /// <summary>
        /// Only the BOs' ids are used, so the rows are deleted whatever values the BOs hold.
        /// </summary>
        public void Exclui(IEnumerable<ContaAReceberBO> contasAReceber)
        {
            Exclui(contasAReceber.Select(c => c.Id).ToList());
        }

        /// <summary>
        /// Deletes the receivables with their foreign-currency documents.
        /// </summary>
        public void Exclui(IEnumerable<int> idsContasAReceber)
        {
            // The ids are materialized once so the same list feeds both Contains filters, each of
            // which is sent as an IN list.
            var ids = idsContasAReceber.ToList();
            var documentos = Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>();
            // The foreign-currency documents that point at these receivables through IdDocumento,
            // under the 'Conta a Receber' type, are queued for deletion in the same batch.
            documentos.DeleteAllOnSubmit(documentos.Where(d => d.TipoDeDocumento == "Conta a Receber" && ids.Contains(d.IdDocumento)).ToList());
            var table = Db.GetTable<ContaAReceber>();
            // Ids with no row are skipped, and a repeated id matches its row once. Nothing is
            // removed until the context submits.
            table.DeleteAllOnSubmit(table.Where(c => ids.Contains(c.Id)).ToList());
        }

        /// <summary>
        /// Wraps the single id so it goes through the same path as the batch delete, documents
        /// included.
        /// </summary>
        public void Exclui(int idContaAReceber)
        {
            Exclui(new[] { idContaAReceber });
        }

        public List<ContaAReceberBO> Lista(IEnumerable<int> idsContasAReceber)
        {
            var ids = idsContasAReceber.ToList();
            // The result is unordered. Ids with no receivable are skipped, and a repeated id
            // yields one BO.
            return Query.Where(c => ids.Contains(c.Id)).ToList();
        }

        public List<ContaAReceberBO> Lista(string origem, int idOrigem)
        {
            // Sorted by due date, then by Id, so instalments falling due on the same day keep a
            // stable order.
            return Query.Where(c => c.Origem == origem && c.IdOrigem == idOrigem).OrderBy(c => c.DataVencimento).ThenBy(c => c.Id).ToList();
        }

        /// <summary>
        /// The receivables of the slips of the return file's checking account whose "nosso
        /// número" its details report, one for each slip, each carrying its slip's nosso número.
        /// </summary>
        public List<ContaAReceberBO> ListaContasAReceber(ArquivoDeRetornoDeCobrancaDTO arquivo)
        {
            // A null detail list counts as empty, and null or repeated numbers are dropped before
            // the IN list is built. With no numbers left, Contains matches nothing and the result
            // is empty.
            var nossosNumeros = (arquivo.Detalhes ?? new List<ArquivoDeRetornoDeCobrancaDTO.Detalhe>()).Select(d => d.NossoNumero).Where(n => n != null).Distinct().ToList();
            var idContaCorrente = arquivo.IdContaCorrente;
            // The slips are joined to Query, so each receivable comes with its received totals. A
            // receivable with two matching slips in the account appears twice, once per slip.
            var contas = (from b in Db.GetTable<BoletoBancarioEntity>()
                          where b.IdContaCorrente == idContaCorrente && nossosNumeros.Contains(b.NossoNumero)
                          join c in Query on b.IdContaAReceber equals c.Id
                          select new { Conta = c, b.NossoNumero }).ToList();
            // Query does not read NossoNumero, so it is set on the materialized BOs after the
            // database call.
            foreach (var c in contas)
                c.Conta.NossoNumero = c.NossoNumero;
            return contas.Select(c => c.Conta).ToList();
        }

        public List<ContaAReceberBO> ListaContasAReceber(int idCliente, string numeroDocumento, string numeroParcela)
        {
            return Query.Where(c => c.IdCliente == idCliente && c.NumeroDocumento == numeroDocumento && c.NumeroParcela == numeroParcela).ToList();
        }

        /// <summary>
        /// The receivables kept in the currency whose foreign-currency document is still open.
        /// </summary>
        public List<ContaAReceberBO> ListaContasAReceberComCambioEmAberto(int idMoeda)
        {
            // This runs in two steps: the ids of the open documents are fetched first, then sent
            // back to Query as an IN list.
            var idEmAberto = Constants.VO.SituacaoDeCambioVO.EmAberto.Id;
            var idsEmAberto = Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>()
                .Where(d => d.TipoDeDocumento == "Conta a Receber" && d.IdMoeda == idMoeda && d.IdSituacaoDoCambio == idEmAberto)
                .Select(d => d.IdDocumento).ToList();
            return Query.Where(c => c.IdMoeda == idMoeda && idsEmAberto.Contains(c.Id)).ToList();
        }

        public List<ContaAReceberBO> ListaContasAReceberDeFaturas(IEnumerable<int> idsFaturas)
        {
            var ids = idsFaturas.ToList();
            // Receivables without an invoice are left out, and the rest are sorted by due date.
            return Query.Where(c => c.IdFatura.HasValue && ids.Contains(c.IdFatura.Value)).OrderBy(c => c.DataVencimento).ToList();
        }

        public List<ContaAReceberBO> ListaContasAReceberPorOrigem(int idUnidadeDeNegocio, string origem, int idOrigemInicial, int idOrigemFinal)
        {
            // Both bounds are inclusive, so 10 and 12 select IdOrigem 10, 11 and 12. The result is
            // grouped by origin, with Id ordering within each one.
            return Query.Where(c => c.IdUnidadeDeNegocio == idUnidadeDeNegocio && c.Origem == origem && c.IdOrigem >= idOrigemInicial && c.IdOrigem <= idOrigemFinal)
                .OrderBy(c => c.IdOrigem).ThenBy(c => c.Id).ToList();
        }

        /// <summary>
        /// The lines on the customer in the entries that booked the receivables: the entry of the
        /// document the receivable came from, or the receivable's own entry.
        /// </summary>
        public List<PartidaContabilDeContaAReceberDTO> ListaPartidasContabeis(IEnumerable<int> idsContasAReceber)
        {
            var ids = idsContasAReceber.ToList();
            // Each receivable is matched to two kinds of entries: those booked under its own
            // Origem and IdOrigem, and those with Origem 'ContasAReceber' whose IdOrigem is its
            // Id. Only lines on the receivable's customer are kept. Several instalments from one
            // document each get that document's lines, so the same partida can appear once per
            // instalment.
            var partidas = from conta in Db.GetTable<ContaAReceber>()
                           where ids.Contains(conta.Id)
                           from lancamento in Db.GetTable<LancamentoContabilEntity>()
                           where (lancamento.Origem == conta.Origem && lancamento.IdOrigem == conta.IdOrigem)
                                 || (lancamento.Origem == OrigemDoLancamentoProprio && lancamento.IdOrigem == conta.Id)
                           join partida in Db.GetTable<PartidaContabilEntity>() on lancamento.Id equals partida.IdLancamento
                           where partida.IdClienteFornecedor == conta.IdCliente
                           select new PartidaContabilDeContaAReceberDTO
                           {
                               IdContaAReceber = conta.Id,
                               IdLancamento = lancamento.Id,
                               IdPartida = partida.Id,
                               IdContaContabil = partida.IdContaContabil,
                               IdClienteFornecedor = partida.IdClienteFornecedor,
                               IdUnidadeDeNegocio = partida.IdUnidadeDeNegocio,
                               IdCentroDeCusto = partida.IdCentroDeCusto,
                               IdImovelRural = partida.IdImovelRural,
                               Natureza = partida.Natureza,
                               Valor = partida.Valor
                           };
            // Not deduplicated. IdContaAReceber tells apart the copies of a shared entry's lines.
            return partidas.ToList();
        }

        public void Salva(IEnumerable<ContaAReceberBO> contasAReceber)
        {
            // Each BO is handled by the single-item overload, in the caller's order.
            foreach (var contaAReceber in contasAReceber) Salva(contaAReceber);
        }

        public void Salva(ContaAReceberBO contaAReceber)
        {
            // An Id of 0 marks a new receivable, and its entity is queued for insert. Any other Id
            // must match a stored row, which is loaded so its fields can be overwritten.
            var table = Db.GetTable<ContaAReceber>();
            ContaAReceber entity;
            if (contaAReceber.Id == 0)
            {
                entity = new ContaAReceber();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == contaAReceber.Id);
                // A nonzero Id with no stored row throws instead of inserting, and nothing is
                // queued for that BO.
                if (entity == null) throw new Exception("Conta a receber não encontrada!");
                // Both the BO's TimeStamp and the stored row's TimeStamp are passed to Copia
                // before any field is overwritten.
                Copia(contaAReceber.TimeStamp, entity.TimeStamp);
            }

            // Every stored column is copied from the BO, nulls included. The received totals, last
            // receipt date and NossoNumero are not columns of this table, so they are not written.
            entity.Tipo = contaAReceber.Tipo;
            entity.DataVencimento = contaAReceber.DataVencimento;
            entity.DataFluxoDeCaixa = contaAReceber.DataFluxoDeCaixa;
            entity.ValorPrincipal = contaAReceber.ValorPrincipal;
            entity.ValorDosJurosAReceber = contaAReceber.ValorDosJurosAReceber;
            entity.ValorDaMultaAReceber = contaAReceber.ValorDaMultaAReceber;
            entity.ValorDeOutrosAcrescimosAReceber = contaAReceber.ValorDeOutrosAcrescimosAReceber;
            entity.ValorDosDescontosAAplicar = contaAReceber.ValorDosDescontosAAplicar;
            entity.ValorDaVariacaoCambial = contaAReceber.ValorDaVariacaoCambial;
            entity.IdEmpresa = contaAReceber.IdEmpresa;
            entity.IdCliente = contaAReceber.IdCliente;
            entity.NumeroDocumento = contaAReceber.NumeroDocumento;
            entity.NumeroParcela = contaAReceber.NumeroParcela;
            entity.DataLiquidacao = contaAReceber.DataLiquidacao;
            entity.Observacoes = contaAReceber.Observacoes;
            entity.DataRecebimento = contaAReceber.DataRecebimento;
            entity.IdContaCorrente = contaAReceber.IdContaCorrente;
            entity.NfEntrada = contaAReceber.NfEntrada;
            entity.DataEmissao = contaAReceber.DataEmissao;
            entity.IdMovimentacaoFinanceira = contaAReceber.IdMovimentacaoFinanceira;
            entity.IdAnoAgricola = contaAReceber.IdAnoAgricola;
            entity.IdUnidadeDeNegocio = contaAReceber.IdUnidadeDeNegocio;
            entity.IdFatura = contaAReceber.IdFatura;
            entity.Origem = contaAReceber.Origem;
            entity.IdOrigem = contaAReceber.IdOrigem;
            entity.IdMoeda = contaAReceber.IdMoeda;
            entity.NumeroDaLiquidacao = contaAReceber.NumeroDaLiquidacao;
            entity.NumeroDaDotacao = contaAReceber.NumeroDaDotacao;
            entity.CodigoDoTipoDeDocumento = contaAReceber.CodigoDoTipoDeDocumento;
            entity.IsProtestar = contaAReceber.IsProtestar;
            entity.DiasProtesto = contaAReceber.DiasProtesto;
            entity.IdPrevisao = contaAReceber.IdPrevisao;
            // The subscription is made only after all fields are copied, so the assignments above
            // do not raise EntityChanged. Later property changes on the entity are reported to the
            // BO.
            entity.PropertyChanged += contaAReceber.EntityChanged;
        }
    }
}
