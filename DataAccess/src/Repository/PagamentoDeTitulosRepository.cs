using Constants.Constants;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Payments of payables: the ones to be sent back to the fleet system (payments of payables
    /// linked to supplier invoices bought for fleet service orders) and the substitution of a
    /// supplier's settlements.
    /// </summary>
    public class PagamentoDeTitulosRepository : RepositoryBase
    {
        /// <summary>
        /// The highest payment id; 0 when there is none.
        /// </summary>
        public int ConsultaIdDoUltimoPagamento()
        {
            return Db.GetTable<PagamentoDeTitulo>().Select(p => (int?)p.Id).Max() ?? 0;
        }

        /// <summary>
        /// The payments after the last one sent back (parameter
        /// DORNEVO_ID_ULTIMO_PGTO_FORNECEDOR_RETORNADO) up to idDoUltimoPagamento, one line per
        /// payment and fleet service order of a client configured in the parameters.
        /// </summary>
        public List<RetornoFornecedorJMKDTO> ListaPagamentosParaRetornoDORNEVO(ParametrosDeIntegracaoFrotasDTO parametros, int idDoUltimoPagamento)
        {
            var idDoUltimoRetornado = new ParametroDeSistemaRepository().ValorDeParametroAsNulableInt("DORNEVO_ID_ULTIMO_PGTO_FORNECEDOR_RETORNADO") ?? 0;
            var idsClientes = parametros.Origens.Select(o => o.IdCliente).Distinct().ToList();
            var pagamentos = Db.GetTable<PagamentoDeTitulo>().Where(p => p.Id > idDoUltimoRetornado && p.Id <= idDoUltimoPagamento);
            return Lista(pagamentos, idsClientes, null);
        }

        /// <summary>
        /// All payments of the client's fleet service orders with these numbers, to send them again
        /// after a cancellation.
        /// </summary>
        public List<RetornoFornecedorJMKDTO> ListaPagamentosParaRetornoDORNEVO(ParametrosDeIntegracaoFrotasDTO parametros, int idCliente, List<string> numerosDeOS)
        {
            return Lista(Db.GetTable<PagamentoDeTitulo>(), new List<int> { idCliente }, numerosDeOS);
        }

        /// <summary>
        /// The settlement cancellations of payables recorded after the last transaction sent back
        /// (parameter DORNEVO_ID_ULTIMA_TRANSACAO_FORNECEDOR_RETORNADA) up to idDaUltimaTransacao,
        /// one line per payable and fleet service order of a client configured in the parameters.
        /// The payment row is gone by then, so the line carries the payable's id.
        /// </summary>
        public List<RetornoFornecedorJMKDTO> ListaCancelamentosParaRetornoDORNEVO(ParametrosDeIntegracaoFrotasDTO parametros, int idDaUltimaTransacao)
        {
            var idDaUltimaRetornada = new ParametroDeSistemaRepository().ValorDeParametroAsNulableInt("DORNEVO_ID_ULTIMA_TRANSACAO_FORNECEDOR_RETORNADA") ?? 0;
            var idsClientes = parametros.Origens.Select(o => o.IdCliente).Distinct().ToList();

            var cancelamentos = (from transacao in Db.GetTable<TransacaoRealizada>()
                                 where transacao.Id > idDaUltimaRetornada && transacao.Id <= idDaUltimaTransacao
                                     && transacao.Tela == "CONTAS A PAGAR" && transacao.Transacao == "CANCELAMENTO DE BAIXA"
                                     && transacao.IdOrigem != null
                                 join conta in Db.ContasAPagar on transacao.IdOrigem equals conta.Id
                                 select new { conta.Id, conta.NumeroDocumento, transacao.DataEHora }).ToList();

            var idsContas = cancelamentos.Select(c => c.Id).Distinct().ToList();
            var ordens = OrdensDasContas(idsContas, idsClientes).ToLookup(o => o.IdConta);

            return (from cancelamento in cancelamentos
                    from ordem in ordens[cancelamento.Id]
                    select new RetornoFornecedorJMKDTO
                    {
                        Id = cancelamento.Id,
                        IdCliente = ordem.IdCliente,
                        NumeroDaOS = ordem.Numero.ToString(),
                        NumeroDoDocumento = cancelamento.NumeroDocumento,
                        Data = cancelamento.DataEHora,
                        Valor = 0
                    })
                    .GroupBy(c => new { c.Id, c.IdCliente, c.NumeroDaOS })
                    .Select(g => g.First())
                    .ToList();
        }

        /// <summary>
        /// Deletes the payments of the settlements to be excluded, at once.
        /// </summary>
        public void SalvaSubstituicoesDeBaixasExclusao(IEnumerable<SubstituicaoDeBaixasDTO.Baixa> baixasAExcluir)
        {
            var ids = baixasAExcluir.Select(b => b.Id).ToList();
            var table = Db.GetTable<PagamentoDeTitulo>();
            table.DeleteAllOnSubmit(table.Where(p => ids.Contains(p.Id)).ToList());
            Db.SubmitChanges();
        }

        /// <summary>
        /// Records a payment for each settlement to be included: its payable, date, bank account,
        /// financial movement and amount paid (all of it principal). Written at once.
        /// </summary>
        public void SalvaSubstituicoesDeBaixasInclusao(IEnumerable<SubstituicaoDeBaixasDTO.Baixa> baixasAIncluir)
        {
            var table = Db.GetTable<PagamentoDeTitulo>();
            foreach (var baixa in baixasAIncluir)
            {
                table.InsertOnSubmit(new PagamentoDeTitulo
                {
                    IdContaAPagar = baixa.IdContaAPagar,
                    DataPagamento = baixa.DataPagamento,
                    IdContaCorrente = baixa.IdContaCorrente,
                    IdMovimentacaoFinanceira = baixa.IdMovimentacaoFinanceira,
                    ValorPrincipal = baixa.ValorPago,
                    ValorPago = baixa.ValorPago
                });
            }
            Db.SubmitChanges();
        }

        private List<RetornoFornecedorJMKDTO> Lista(IQueryable<PagamentoDeTitulo> pagamentos, List<int> idsClientes, List<string> numerosDeOS)
        {
            var linhas = (from pagamento in pagamentos
                          join conta in Db.ContasAPagar on pagamento.IdContaAPagar equals conta.Id
                          select new { pagamento.Id, IdConta = conta.Id, conta.NumeroDocumento, pagamento.DataPagamento, pagamento.ValorPago }).ToList();

            var idsContas = linhas.Select(l => l.IdConta).Distinct().ToList();
            var ordens = OrdensDasContas(idsContas, idsClientes).ToLookup(o => o.IdConta);

            return (from linha in linhas
                    from ordem in ordens[linha.IdConta]
                    where numerosDeOS == null || numerosDeOS.Contains(ordem.Numero.ToString())
                    orderby linha.Id
                    select new RetornoFornecedorJMKDTO
                    {
                        Id = linha.Id,
                        IdCliente = ordem.IdCliente,
                        NumeroDaOS = ordem.Numero.ToString(),
                        NumeroDoDocumento = linha.NumeroDocumento,
                        Data = linha.DataPagamento,
                        Valor = linha.ValorPago
                    }).ToList();
        }

        /// <summary>
        /// The fleet service orders (of the given clients) behind each payable: the payable is
        /// linked to supplier invoices whose items were bought against an order's parts or
        /// services item.
        /// </summary>
        private List<OrdemDaConta> OrdensDasContas(List<int> idsContas, List<int> idsClientes)
        {
            if (!idsContas.Any()) return new List<OrdemDaConta>();
            return (from integracao in Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>()
                    where integracao.TipoDeIntegracao == TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar
                        && idsContas.Contains(integracao.IdObjeto)
                    join item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>() on integracao.IdNotaFiscal equals item.IdNota
                    from os in Db.GetTable<OrdemDeServicoFrotasEntity>()
                    where (os.IdItemDeOrdemDeCompraPecas == item.IdItemDeOrdemDeCompra || os.IdItemDeOrdemDeCompraServicos == item.IdItemDeOrdemDeCompra)
                        && idsClientes.Contains(os.IdCliente)
                    select new OrdemDaConta { IdConta = integracao.IdObjeto, IdCliente = os.IdCliente, Numero = os.Numero })
                    .Distinct().ToList();
        }

        private class OrdemDaConta
        {
            public int IdConta { get; set; }
            public int IdCliente { get; set; }
            public int Numero { get; set; }
        }
    }
}
