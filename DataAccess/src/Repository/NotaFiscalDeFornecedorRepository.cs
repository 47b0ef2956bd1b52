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
    /// Supplier invoices (the NotaFiscalDeCompra rows, origin "NotaFiscalDeFornecedor" of what
    /// they generate): the heading with its freight document, the links to payables, and the
    /// invoices still to be sent back to the fleet system.
    /// </summary>
    public class NotaFiscalDeFornecedorRepository : RepositoryBase
    {
        private const string OrigemNotaFiscalDeFornecedor = "NotaFiscalDeFornecedor";

        /// <summary>
        /// The invoice with its freight document (null when it came without one), or null when
        /// there is no invoice with this id.
        /// </summary>
        public NotaFiscalDeFornecedorDTO ConsultaNota(int id)
        {
            var nota = Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.Id == id).Select(n => new NotaFiscalDeFornecedorDTO
            {
                Id = n.Id,
                TimeStamp = n.TimeStamp,
                IdEmpresa = n.IdEmpresa,
                IdFornecedor = n.IdFornecedor,
                DataDeEmissao = n.DataDeEmissao,
                DataDeEntrada = n.DataDeEntrada,
                NumeroNotaFiscal = n.NumeroNotaFiscal,
                SerieNotaFiscal = n.SerieNotaFiscal,
                ValorLiquido = n.ValorLiquido,
                ChaveDeAcesso = n.ChaveDeAcesso
            }).FirstOrDefault();
            if (nota == null) return null;

            nota.ConhecimentoDeTransporte = Db.GetTable<ConhecimentoDeTransporteEntity>()
                .Where(c => c.Origem == OrigemNotaFiscalDeFornecedor && c.IdOrigem == id)
                .OrderBy(c => c.Id)
                .Select(c => new ConhecimentoDeTransporteDTO
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    IdEmpresa = c.IdEmpresa,
                    IdAnoAgricola = c.IdAnoAgricola,
                    DataDeEmissao = c.DataDeEmissao,
                    DataDeEntrada = c.DataDeEntrada,
                    Numero = c.Numero,
                    Serie = c.Serie,
                    IdTransportadora = c.IdTransportadora,
                    NomeDoMotorista = c.NomeDoMotorista,
                    PlacaDoVeiculo1 = c.PlacaDoVeiculo1,
                    PlacaDoVeiculo2 = c.PlacaDoVeiculo2,
                    PesoBruto = c.PesoBruto,
                    Tara = c.Tara,
                    PesoLiquido = c.PesoLiquido,
                    ValorPorTonelada = c.ValorPorTonelada,
                    ValorTotalBruto = c.ValorTotalBruto,
                    PesoBaseDesconto = c.PesoBaseDesconto,
                    PrecoDesconto = c.PrecoDesconto,
                    ValorDesconto = c.ValorDesconto,
                    ValorTotalLiquido = c.ValorTotalLiquido,
                    Observacoes = c.Observacoes,
                    DataDeFechamento = c.DataDeFechamento,
                    IdAutorizacaoDePagamento = c.IdAutorizacaoDePagamento,
                    Origem = c.Origem,
                    IdOrigem = c.IdOrigem,
                    TipoDeSincronizacaoDePesos = c.TipoDeSincronizacaoDePesos
                }).FirstOrDefault();

            return nota;
        }

        /// <summary>
        /// Saves what the heading read by ConsultaNota lets change: the closing date of its freight
        /// document. Written at once.
        /// </summary>
        public void SalvaNota(NotaFiscalDeFornecedorDTO nota)
        {
            if (nota.ConhecimentoDeTransporte == null) return;
            var conhecimento = Db.GetTable<ConhecimentoDeTransporteEntity>().FirstOrDefault(c => c.Id == nota.ConhecimentoDeTransporte.Id);
            if (conhecimento == null) throw new Exception("Conhecimento de transporte não encontrado!");
            conhecimento.DataDeFechamento = nota.ConhecimentoDeTransporte.DataDeFechamento;
            Db.SubmitChanges();
        }

        /// <summary>
        /// Links each invoice to the payable for what it has not yet been linked to (its net value
        /// less its links), under the supplier bill's Uid. Written at once, so the bill's total
        /// read afterwards includes them.
        /// </summary>
        public void VinculaContaAPagar(IEnumerable<NotaFiscalDeCompraDTO> notas, ContaAPagar contaAPagar, Guid uidFatura)
        {
            var table = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>();
            foreach (var nota in notas)
            {
                var idNota = nota.Id;
                var integrado = table.Where(i => i.IdNotaFiscal == idNota).Sum(i => (decimal?)i.Valor) ?? 0;
                var saldo = nota.ValorLiquido - integrado;
                if (saldo <= 0) continue;
                table.InsertOnSubmit(new IntegracaoDeNotaFiscalDeFornecedor
                {
                    IdNotaFiscal = idNota,
                    TipoDeIntegracao = TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar,
                    Data = DateTime.Today,
                    IdObjeto = contaAPagar.Id,
                    Valor = saldo,
                    UidFatura = uidFatura
                });
            }
            Db.SubmitChanges();
        }

        /// <summary>
        /// Inserts (Id 0) or updates the link and writes it at once, so the returned link carries
        /// its Id.
        /// </summary>
        public IntegracaoDeNotaFiscalDeFornecedor SalvaIntegracao(IntegracaoDeNotaFiscalDeFornecedor integracao)
        {
            var table = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>();
            if (integracao.Id == 0)
            {
                table.InsertOnSubmit(integracao);
                Db.SubmitChanges();
                return integracao;
            }

            var entity = table.FirstOrDefault(i => i.Id == integracao.Id);
            if (entity == null) throw new Exception("Integração não encontrada!");
            entity.IdNotaFiscal = integracao.IdNotaFiscal;
            entity.TipoDeIntegracao = integracao.TipoDeIntegracao;
            entity.Data = integracao.Data;
            entity.IdObjeto = integracao.IdObjeto;
            entity.Valor = integracao.Valor;
            entity.UidFatura = integracao.UidFatura;
            Db.SubmitChanges();
            return entity;
        }

        /// <summary>
        /// The highest invoice id; 0 when there is none.
        /// </summary>
        public int ConsultaIdDaUltimaNota()
        {
            return Db.GetTable<NotaFiscalDeCompraEntity>().Select(n => (int?)n.Id).Max() ?? 0;
        }

        /// <summary>
        /// The invoices after the last one sent back (parameter
        /// DORNEVO_ID_ULTIMA_NF_FORNECEDOR_RETORNADA) up to idDaUltimaNota, one line per invoice and
        /// fleet service order of a client configured in the parameters: the part of the invoice
        /// (its items' net value) bought against that order's parts or services item.
        /// </summary>
        public List<RetornoFornecedorJMKDTO> ListaNotasParaRetornoFrotas(ParametrosDeIntegracaoFrotasDTO parametros, int idDaUltimaNota)
        {
            var idDaUltimaRetornada = new ParametroDeSistemaRepository().ValorDeParametroAsNulableInt("DORNEVO_ID_ULTIMA_NF_FORNECEDOR_RETORNADA") ?? 0;
            var idsClientes = parametros.Origens.Select(o => o.IdCliente).Distinct().ToList();

            var itens = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                         join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on item.IdNota equals nota.Id
                         where nota.Id > idDaUltimaRetornada && nota.Id <= idDaUltimaNota
                         from os in Db.GetTable<OrdemDeServicoFrotasEntity>()
                         where (os.IdItemDeOrdemDeCompraPecas == item.IdItemDeOrdemDeCompra || os.IdItemDeOrdemDeCompraServicos == item.IdItemDeOrdemDeCompra)
                             && idsClientes.Contains(os.IdCliente)
                         select new
                         {
                             nota.Id,
                             os.IdCliente,
                             os.Numero,
                             nota.NumeroNotaFiscal,
                             nota.SerieNotaFiscal,
                             nota.DataDeEmissao,
                             item.ValorFinalLiquido
                         }).ToList();

            return itens
                .GroupBy(i => new { i.Id, i.IdCliente, i.Numero, i.NumeroNotaFiscal, i.SerieNotaFiscal, i.DataDeEmissao })
                .OrderBy(g => g.Key.Id)
                .Select(g => new RetornoFornecedorJMKDTO
                {
                    Id = g.Key.Id,
                    IdCliente = g.Key.IdCliente,
                    NumeroDaOS = g.Key.Numero.ToString(),
                    NumeroDoDocumento = string.IsNullOrWhiteSpace(g.Key.SerieNotaFiscal) ? g.Key.NumeroNotaFiscal.ToString() : g.Key.NumeroNotaFiscal + "-" + g.Key.SerieNotaFiscal,
                    Data = g.Key.DataDeEmissao,
                    Valor = g.Sum(i => i.ValorFinalLiquido)
                })
                .ToList();
        }
    }
}
