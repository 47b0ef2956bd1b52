/*
 * Reads, in increments, what must be reported back to the fleet system. Each list method takes an
 * upper bound: an invoice number, a receipt id or a transaction id. Invoices and receipts also
 * take an exclusive lower bound read from a system parameter through parametro. Invoices and their
 * receipts are expanded to one row per fleet work order through ordensDasNotas, and segmentado
 * flags those rows from the order's parts and services values. Receipts are traced from the
 * receivable through the invoice instalments and items to the billing document. Cancellations come
 * from TransacaoRealizada log rows, and the customer filter comes from parametros.Origens.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What goes back to the fleet system (DORNEVO) on the customers' side: the service invoices
    /// billing fleet work orders, their receipts and cancellations, and the receipts of debit
    /// notes. One line per document and work order it bills.
    /// </summary>
    public class RetornoClienteFrotasReader : BasicReader
    {
        /// <summary>
        /// These must equal ItemDeFaturaEntity.TipoDeOrigem exactly, accents and case included, or
        /// no receipt or cancelled settlement is found.
        /// </summary>
        private const string NotaFiscalDeServicos = "NOTA FISCAL DE SERVIÇOS";
        private const string NotaDeDebito = "NOTA DE DÉBITO";

        /// <summary>
        /// The highest service invoice number (0 when there is none).
        /// </summary>
        public int ConsultaNumeroDaUltimaNota()
        {
            // The cast to int? makes Max over an empty table yield null instead of failing, which
            // then becomes 0.
            return Db.GetTable<NotaFiscalDeServicosEntity>().Select(n => (int?)n.NumeroDaNota).Max() ?? 0;
        }

        /// <summary>
        /// The invoices not cancelled numbered after the last one returned (parameter
        /// DORNEVO_NUMERO_ULTIMA_NF_SERVICOS_RETORNADA) up to numeroDaUltimaNota.
        /// </summary>
        public List<RetornoClienteFrotasDTO> ListaNotasParaRetorno(int numeroDaUltimaNota)
        {
            // The lower bound is exclusive. A missing or non-numeric parameter gives 0, so every
            // invoice up to the upper bound is taken.
            var numeroDaUltimaRetornada = parametro("DORNEVO_NUMERO_ULTIMA_NF_SERVICOS_RETORNADA");
            // The range is (last returned, numeroDaUltimaNota]. For example, a parameter of 120
            // and an argument of 125 select invoices 121 to 125 that are not cancelled.
            var notas = Db.GetTable<NotaFiscalDeServicosEntity>()
                          .Where(n => n.NumeroDaNota > numeroDaUltimaRetornada && n.NumeroDaNota <= numeroDaUltimaNota && n.DataDoCancelamento == null)
                          .Select(n => new { n.Id, n.IdEmpresa, n.IdCliente, n.NumeroDaNota, n.CodigoDeVerificacao, n.DataDeEmissao }).ToList();
            // An invoice that bills no fleet work order has an empty group in the lookup, so the
            // inner from produces no row for it.
            var ordens = ordensDasNotas(notas.Select(n => n.Id)).ToLookup(o => o.IdNota);

            // Valor is the work order's billed total, not the invoice total. An invoice billing
            // two orders therefore gives two rows, ordered by invoice number and then order
            // number.
            return (from nota in notas
                    from ordem in ordens[nota.Id]
                    orderby nota.NumeroDaNota, ordem.Numero
                    select segmentado(new RetornoClienteFrotasDTO
                    {
                        Id = nota.Id,
                        IdEmpresa = nota.IdEmpresa,
                        IdCliente = nota.IdCliente,
                        NumeroNotaFiscal = nota.NumeroDaNota.ToString(),
                        CodigoDeVerificacao = nota.CodigoDeVerificacao,
                        Data = nota.DataDeEmissao,
                        NumeroDaOS = ordem.Numero.ToString(),
                        Valor = ordem.ValorTotal
                    }, ordem)).ToList();
        }

        /// <summary>
        /// The receipts of the origins' customers' service invoices with ids after the last one
        /// returned (parameter DORNEVO_ID_ULTIMO_RECEBIMENTO_CLIENTE_RETORNADO) up to
        /// idUltimoRecebimento.
        /// </summary>
        public List<RetornoClienteFrotasDTO> ListaRecebimentosDeNotasFiscaisParaRetornoDORNEVO(ParametrosDeIntegracaoFrotasDTO parametros, int idUltimoRecebimento)
        {
            // Shares its lower-bound parameter with the debit-note receipts, so both lists read
            // the same "last returned" id.
            var recebimentos = recebimentosDe(NotaFiscalDeServicos, idUltimoRecebimento);
            var idsNotas = recebimentos.Select(r => r.IdNota).Distinct().ToList();
            // The dictionary is built after ToList, in memory, so lookups by note id below do not
            // query again.
            var notas = Db.GetTable<NotaFiscalDeServicosEntity>().Where(n => idsNotas.Contains(n.Id)).Select(n => new { n.Id, n.IdCliente, n.NumeroDaNota }).ToList().ToDictionary(n => n.Id);
            var ordens = ordensDasNotas(idsNotas).ToLookup(o => o.IdNota);
            // When Origens is null the list is empty, so every receipt is filtered out.
            var idsClientes = clientes(parametros);

            // Receipts whose invoice is not found, or whose customer is not in the origins, are
            // skipped. Each row carries the full receipt value. For example, a receipt of 500 on
            // an invoice billing orders 10 and 11 gives two rows, each with Valor 500.
            return (from recebimento in recebimentos
                    where notas.ContainsKey(recebimento.IdNota)
                    let nota = notas[recebimento.IdNota]
                    where idsClientes.Contains(nota.IdCliente)
                    from ordem in ordens[nota.Id]
                    select segmentado(new RetornoClienteFrotasDTO
                    {
                        Id = recebimento.Id,
                        IdCliente = nota.IdCliente,
                        NumeroNotaFiscal = nota.NumeroDaNota.ToString(),
                        NumeroDaOS = ordem.Numero.ToString(),
                        Data = recebimento.Data,
                        Valor = recebimento.Valor
                    }, ordem)).ToList();
        }

        /// <summary>
        /// As for the invoices, for the receipts of debit notes; the document is the note's id.
        /// </summary>
        public List<RetornoClienteFrotasDTO> ListaRecebimentosDeNotasDeDebitoParaRetornoDORNEVO(ParametrosDeIntegracaoFrotasDTO parametros, int idUltimoRecebimento)
        {
            // Here IdNota is the debit note's id, because the receipt's origin is the debit note
            // itself.
            var recebimentos = recebimentosDe(NotaDeDebito, idUltimoRecebimento);
            var idsNotas = recebimentos.Select(r => r.IdNota).Distinct().ToList();
            var idsClientes = clientes(parametros);
            // The customer filter is applied inside this query, so a receipt of another customer's
            // note finds an empty group and yields no row. Distinct collapses several items
            // billing the same order into one.
            var ordens = (from nota in Db.GetTable<NotaDeDebitoEntity>()
                          join item in Db.GetTable<ItemDeNotaDeDebitoEntity>() on nota.Id equals item.IdNota
                          join faturavel in Db.GetTable<FaturavelEntity>() on item.IdOrigem equals faturavel.Id
                          join ordem in Db.GetTable<OrdemDeServicoFrotasEntity>() on faturavel.IdOrigem equals ordem.Id
                          where idsNotas.Contains(nota.Id) && idsClientes.Contains(nota.IdCliente) && item.Origem == "Fila de Faturamento" && faturavel.Origem == "Ordem de serviço"
                          select new { IdNota = nota.Id, nota.IdCliente, ordem.Numero }).Distinct().ToList().ToLookup(o => o.IdNota);

            // Unlike the invoice lists, these rows do not go through segmentado, so the three
            // flags keep their defaults.
            return (from recebimento in recebimentos
                    from ordem in ordens[recebimento.IdNota]
                    select new RetornoClienteFrotasDTO
                    {
                        // NumeroNotaFiscal holds the note id, since the rows carry no separate
                        // note number.
                        Id = recebimento.Id,
                        IdCliente = ordem.IdCliente,
                        NumeroNotaFiscal = recebimento.IdNota.ToString(),
                        NumeroDaOS = ordem.Numero.ToString(),
                        Data = recebimento.Data,
                        Valor = recebimento.Valor
                    }).ToList();
        }

        /// <summary>
        /// The service invoices cancelled after the given transaction.
        /// </summary>
        public List<RetornoClienteFrotasDTO> ListaNotasCanceladasParaRetornoDORNEVO(int idUltimaTransacao)
        {
            // The screen name is the plural form, unlike the origin-type constant, and must match
            // TransacaoRealizada.Tela exactly.
            var idsNotas = idsDasTransacoes("NOTAS FISCAIS DE SERVIÇOS", "CANCELAMENTO", idUltimaTransacao);
            // No customer filter is applied here. Data is the cancellation date, or DateTime's
            // default value when that column is null.
            return Db.GetTable<NotaFiscalDeServicosEntity>().Where(n => idsNotas.Contains(n.Id)).OrderBy(n => n.NumeroDaNota)
                     .Select(n => new { n.Id, n.IdEmpresa, n.IdCliente, n.NumeroDaNota, n.DataDoCancelamento }).ToList()
                     .Select(n => new RetornoClienteFrotasDTO { Id = n.Id, IdEmpresa = n.IdEmpresa, IdCliente = n.IdCliente, NumeroNotaFiscal = n.NumeroDaNota.ToString(), Data = n.DataDoCancelamento ?? default(System.DateTime) }).ToList();
        }

        /// <summary>
        /// The service invoices of the origins' customers whose receipts were cancelled after the
        /// given transaction (a cancelled receipt no longer exists, so its receivable is what is
        /// known).
        /// </summary>
        public List<RetornoClienteFrotasDTO> ListaCancelamentosDeRecebimentosDeNotasFiscaisParaRetornoDORNEVO(ParametrosDeIntegracaoFrotasDTO parametros, int idUltimaTransacao)
        {
            var idsClientes = clientes(parametros);
            // Several cancelled receivables can point to the same invoice. Distinct keeps one row
            // per invoice, with no date or value.
            return (from idNota in documentosComBaixasCanceladas(NotaFiscalDeServicos, idUltimaTransacao)
                    join nota in Db.GetTable<NotaFiscalDeServicosEntity>() on idNota equals nota.Id
                    where idsClientes.Contains(nota.IdCliente)
                    select new { nota.Id, nota.IdCliente, nota.NumeroDaNota }).Distinct().ToList()
                   .Select(n => new RetornoClienteFrotasDTO { Id = n.Id, IdCliente = n.IdCliente, NumeroNotaFiscal = n.NumeroDaNota.ToString() }).ToList();
        }

        /// <summary>
        /// The debit-note version of the previous method. The note id doubles as the document
        /// number.
        /// </summary>
        public List<RetornoClienteFrotasDTO> ListaCancelamentosDeRecebimentosDeNotasDeDebitoParaRetornoDORNEVO(ParametrosDeIntegracaoFrotasDTO parametros, int idUltimaTransacao)
        {
            var idsClientes = clientes(parametros);
            return (from idNota in documentosComBaixasCanceladas(NotaDeDebito, idUltimaTransacao)
                    join nota in Db.GetTable<NotaDeDebitoEntity>() on idNota equals nota.Id
                    where idsClientes.Contains(nota.IdCliente)
                    select new { nota.Id, nota.IdCliente }).Distinct().ToList()
                   .Select(n => new RetornoClienteFrotasDTO { Id = n.Id, IdCliente = n.IdCliente, NumeroNotaFiscal = n.Id.ToString() }).ToList();
        }

        /// <summary>
        /// IdNota holds the billing item's IdOrigem, meaning the id of the invoice or debit note,
        /// depending on the origin type.
        /// </summary>
        private class Recebimento { public int Id { get; set; } public int IdNota { get; set; } public System.DateTime Data { get; set; } public decimal Valor { get; set; } }

        /// <summary>
        /// Receipts in the id range of receivables billed by documents of the given origin type
        /// (through the invoice's instalments and items).
        /// </summary>
        private List<Recebimento> recebimentosDe(string tipoDeOrigem, int idUltimoRecebimento)
        {
            var idDoUltimoRetornado = parametro("DORNEVO_ID_ULTIMO_RECEBIMENTO_CLIENTE_RETORNADO");
            // Distinct is needed because a receivable can join several instalments and items. It
            // also keeps IdOrigem, so a receipt whose invoice has items from two documents yields
            // one entry per document.
            return (from recebimento in Db.GetTable<RecebimentoDeTitulo>()
                    join duplicata in Db.GetTable<DuplicataDeFaturaEntity>() on recebimento.IdContaAReceber equals duplicata.IdContaAReceber
                    join item in Db.GetTable<ItemDeFaturaEntity>() on duplicata.IdFatura equals item.IdFatura
                    where recebimento.Id > idDoUltimoRetornado && recebimento.Id <= idUltimoRecebimento && item.TipoDeOrigem == tipoDeOrigem
                    select new { recebimento.Id, item.IdOrigem, recebimento.DataRecebimento, recebimento.ValorRecebido }).Distinct().ToList()
                   .Select(r => new Recebimento { Id = r.Id, IdNota = r.IdOrigem, Data = r.DataRecebimento, Valor = r.ValorRecebido }).ToList();
        }

        /// <summary>
        /// Returned as IQueryable, so the caller's join with the note table is composed into a
        /// single query.
        /// </summary>
        private IQueryable<int> documentosComBaixasCanceladas(string tipoDeOrigem, int idUltimaTransacao)
        {
            // These are receivables whose settlement was cancelled after the given transaction.
            // Their ids then lead back to the billing documents.
            var idsContas = idsDasTransacoes("CONTAS A RECEBER", "CANCELAMENTO DE BAIXA", idUltimaTransacao);
            return from duplicata in Db.GetTable<DuplicataDeFaturaEntity>()
                   join item in Db.GetTable<ItemDeFaturaEntity>() on duplicata.IdFatura equals item.IdFatura
                   where idsContas.Contains(duplicata.IdContaAReceber) && item.TipoDeOrigem == tipoDeOrigem
                   select item.IdOrigem;
        }

        /// <summary>
        /// Rows without IdOrigem are skipped. The bound idUltimaTransacao is exclusive, and the ids
        /// are deduplicated before callers use them in Contains.
        /// </summary>
        private List<int> idsDasTransacoes(string tela, string transacao, int idUltimaTransacao)
        {
            return Db.GetTable<TransacaoRealizada>()
                     .Where(t => t.Id > idUltimaTransacao && t.Tela == tela && t.Transacao == transacao && t.IdOrigem != null)
                     .Select(t => t.IdOrigem.Value).Distinct().ToList();
        }

        /// <summary>
        /// One entry per invoice and work order, with values summed over that pair's billable
        /// entries.
        /// </summary>
        private class OrdemDaNota
        {
            public int IdNota { get; set; }
            public int Numero { get; set; }
            public decimal ValorMateriais { get; set; }
            public decimal ValorServicos { get; set; }
            public decimal ValorTotal { get; set; }
        }

        /// <summary>
        /// The fleet work orders each invoice bills, through its items' billable entries (origin
        /// "Ordem de serviço"), with the parts and services values billed.
        /// </summary>
        private List<OrdemDaNota> ordensDasNotas(IEnumerable<int> idsNotas)
        {
            // The ids are deduplicated, since callers may pass one id per receipt.
            var ids = idsNotas.Distinct().ToList();
            // Grouping happens in memory after ToList, and null parts or services values count as
            // 0. For example, entries of 100/0 and 0/50 for the same order give 100 parts and 50
            // services.
            return (from item in Db.GetTable<ItemDeNotaFiscalDeServicosEntity>()
                    join faturavel in Db.GetTable<FaturavelEntity>() on item.IdFaturavel equals faturavel.Id
                    join ordem in Db.GetTable<OrdemDeServicoFrotasEntity>() on faturavel.IdOrigem equals ordem.Id
                    where ids.Contains(item.IdNota) && faturavel.Origem == "Ordem de serviço"
                    select new { item.IdNota, ordem.Numero, faturavel.ValorMateriais, faturavel.ValorServicos, faturavel.ValorTotal }).ToList()
                   .GroupBy(f => new { f.IdNota, f.Numero })
                   .Select(g => new OrdemDaNota
                   {
                       IdNota = g.Key.IdNota,
                       Numero = g.Key.Numero,
                       ValorMateriais = g.Sum(f => f.ValorMateriais ?? 0m),
                       ValorServicos = g.Sum(f => f.ValorServicos ?? 0m),
                       ValorTotal = g.Sum(f => f.ValorTotal)
                   }).ToList();
        }

        /// <summary>
        /// Sets the three flags from the order's sums and returns the same object. At most one flag
        /// is true, and when both values are 0 none is.
        /// </summary>
        private static RetornoClienteFrotasDTO segmentado(RetornoClienteFrotasDTO retorno, OrdemDaNota ordem)
        {
            retorno.IsApenasPecas = ordem.ValorMateriais > 0 && ordem.ValorServicos == 0;
            retorno.IsApenasServicos = ordem.ValorServicos > 0 && ordem.ValorMateriais == 0;
            // Continuing the example above, 100 parts and 50 services set only IsPecasEServicos.
            retorno.IsPecasEServicos = ordem.ValorMateriais > 0 && ordem.ValorServicos > 0;
            return retorno;
        }

        private List<int> clientes(ParametrosDeIntegracaoFrotasDTO parametros)
        {
            // The same customer can appear in several origins, so the ids are deduplicated.
            return (parametros.Origens ?? new List<ParametrosDeIntegracaoFrotasDTO.Origem>()).Select(o => o.IdCliente).Distinct().ToList();
        }

        private int parametro(string nome)
        {
            int valor;
            // A missing parameter makes FirstOrDefault return null, and TryParse then fails.
            // Either that or a non-numeric value leaves valor at 0.
            int.TryParse(Db.GetTable<ParametroDeSistemaEntity>().Where(p => p.Nome == nome).Select(p => p.Valor).FirstOrDefault(), out valor);
            return valor;
        }
    }
}
