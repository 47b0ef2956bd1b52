using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrdemDeServicoFrotasRepository : RepositoryBase, IOrdemDeServicoFrotasRepository
    {
        /// <summary>
        /// Queues the quotes' supplier and values as they are now.
        /// </summary>
        public void AtualizaOrcamentos(IEnumerable<OrdemDeServicoFrotasBO.Orcamento> orcamentosAtualizados)
        {
            // Only quotes already stored are updated; a quote whose Id has no row is skipped
            // without error. Every field that adapta maps is overwritten, including IdOrdem.
            var orcamentos = orcamentosAtualizados.ToList();
            var ids = orcamentos.Select(o => o.Id).ToList();
            var gravados = Db.GetTable<OrcamentoDeOrdemDeServicoFrotasEntity>().Where(o => ids.Contains(o.Id)).ToDictionary(o => o.Id);
            // If the input repeats an Id, each copy is applied in turn and the last one's values
            // stay.
            foreach (var orcamento in orcamentos)
                if (gravados.ContainsKey(orcamento.Id)) adapta(orcamento, gravados[orcamento.Id]);
        }

        public void AtualizaSituacaoDeOrdemDeServico(OrigemDeIntegracaoBO origem, int numeroDaOS, string situacao)
        {
            // The single row of values fills @p0 with the situation and @p1 with the order number.
            // This runs against the origin database, so Db's SubmitChanges plays no part in it.
            BancoDeDadosDeOrigemFrotas.Executa(origem.NomeDoServidor, origem.Porta, origem.NomeDoBancoDeDados, origem.NomeDoUsuario, origem.Senha,
                "UPDATE ordem_servico SET situacao = @p0 WHERE numero = @p1", new[] { new object[] { situacao, numeroDaOS } });
        }

        /// <summary>
        /// The order with its quotes; null when there is none. The Consulta*/Lista* methods read
        /// the orders already brought into this system.
        /// </summary>
        public OrdemDeServicoFrotasBO ConsultaOrdem(int idObjeto)
        {
            return lista(Db.GetTable<OrdemDeServicoFrotasEntity>().Where(o => o.Id == idObjeto)).FirstOrDefault();
        }

        public OrdemDeServicoFrotasBO ConsultaOrdem(string uidOrdemDeServico)
        {
            Guid uid;
            // Text that is not a GUID gives null without querying.
            if (!Guid.TryParse(uidOrdemDeServico, out uid)) return null;
            return lista(Db.GetTable<OrdemDeServicoFrotasEntity>().Where(o => o.Uid == uid)).FirstOrDefault();
        }

        /// <summary>
        /// The order of the quote; null when there is none.
        /// </summary>
        public OrdemDeServicoFrotasBO ConsultaOrdemDoOrcamento(int idObjeto)
        {
            // idsOrdens stays a query, so it is sent as part of the order query rather than read
            // first.
            var idsOrdens = Db.GetTable<OrcamentoDeOrdemDeServicoFrotasEntity>().Where(o => o.Id == idObjeto).Select(o => o.IdOrdem);
            return lista(Db.GetTable<OrdemDeServicoFrotasEntity>().Where(o => idsOrdens.Contains(o.Id))).FirstOrDefault();
        }

        /// <summary>
        /// Writes the orders read from the fleet system, then queues their quotes.
        /// </summary>
        public void IncluiOrdens(IEnumerable<OrdemDeServicoFrotasBO> ordensDeServicos)
        {
            // The Select has side effects, so the ToList at its end is what queues every order
            // before SubmitChanges; without it, nothing would be inserted there.
            var ordens = ordensDeServicos.Select(ordem =>
            {
                // Each imported order gets a new Uid and the local time of entry; its Id is not
                // set here.
                var entity = new OrdemDeServicoFrotasEntity { Uid = Guid.NewGuid(), DataDaEntrada = DateTime.Now };
                adapta(ordem, entity);
                entity.PropertyChanged += ordem.EntityChanged;
                Db.GetTable<OrdemDeServicoFrotasEntity>().InsertOnSubmit(entity);
                return new { ordem, entity };
            }).ToList();
            // The orders are written first, together with any other pending change in Db, so their
            // Ids exist when the quotes are built. The quotes themselves are only queued for the
            // caller.
            Db.SubmitChanges();

            foreach (var o in ordens)
                foreach (var orcamento in o.ordem.Orcamentos)
                {
                    var entity = new OrcamentoDeOrdemDeServicoFrotasEntity();
                    // The BO quote takes the new order's Id before adapta copies it into the row.
                    orcamento.IdOrdem = o.entity.Id;
                    adapta(orcamento, entity);
                    entity.PropertyChanged += orcamento.EntityChanged;
                    Db.GetTable<OrcamentoDeOrdemDeServicoFrotasEntity>().InsertOnSubmit(entity);
                }
        }

        /// <summary>
        /// For each origin, the orders in its fleet system with a sequence after the last one read
        /// (NumeroDeOrdensDeServico), with their quotes.
        /// </summary>
        public List<OrdemDeServicoFrotasBO> ListaOrdensAImportar()
        {
            var ordens = new List<OrdemDeServicoFrotasBO>();
            // Origins are read in Id order, and each origin's orders keep its sequence order, so
            // the result is grouped by origin.
            foreach (var origem in Db.GetTable<OrigemDeIntegracaoEntity>().OrderBy(o => o.Id).ToList())
            {
                // NumeroDeOrdensDeServico fills @p0, so only orders with a higher sequence are
                // read; that value is not updated here. The reader is read by column position, so
                // each index must match its column's place in the SELECT.
                var daOrigem = BancoDeDadosDeOrigemFrotas.Consulta(origem.NomeDoServidor, origem.Porta, origem.NomeDoBancoDeDados, origem.NomeDoUsuario, origem.Senha,
                    "SELECT sequencia, numero, medicao, numero_orcamento, data_faturamento, situacao, cnpj_cliente, cnpj_orgao_empenho, nota_de_empenho, dotacao, nome_orgao, departamento, unidade, centro_de_custo, placa, valor_pecas, valor_servicos, valor_total, desconto_pecas, desconto_servicos, rebate_pecas, rebate_servicos, forma_pagamento " +
                    "FROM ordem_servico WHERE sequencia > @p0 ORDER BY sequencia",
                    r => new OrdemDeServicoFrotasBO
                    {
                        IdCliente = origem.IdCliente,
                        Sequencia = r.GetInt32(0),
                        NumeroDaOS = r.GetInt32(1),
                        Medicao = r.IsDBNull(2) ? null : r.GetInt32(2),
                        NumeroDoOrcamento = r.IsDBNull(3) ? null : r.GetInt32(3),
                        DataDeFaturamento = r.GetDateTime(4),
                        SituacaoOS = texto(r, 5),
                        CnpjDoCliente = texto(r, 6),
                        CnpjDoOrgaoDoEmpenho = texto(r, 7),
                        NumeroDaNotaDeEmpenho = texto(r, 8),
                        NumeroDaDotacao = texto(r, 9),
                        NomeOrgao = texto(r, 10),
                        NomeDepartamento = texto(r, 11),
                        NomeUnidade = texto(r, 12),
                        NomeCentroDeCusto = texto(r, 13),
                        PlacaOuIdentificacao = texto(r, 14),
                        ValorDasPecas = r.GetDecimal(15),
                        ValorDosServicos = r.GetDecimal(16),
                        ValorTotal = r.GetDecimal(17),
                        ValorDescontoContratualPecas = r.GetDecimal(18),
                        ValorDescontoContratualServicos = r.GetDecimal(19),
                        PercentagemDeRebatePecas = r.GetDecimal(20),
                        PercentagemDeRebateServicos = r.GetDecimal(21),
                        FormaDePagamento = texto(r, 22)
                    }, origem.NumeroDeOrdensDeServico);
                // An origin with no new orders skips the quote query.
                if (!daOrigem.Any()) continue;

                // Quotes are selected with the same sequence bound as their order. They are
                // matched on order number and on medição, with two nulls counting as equal.
                var orcamentos = BancoDeDadosDeOrigemFrotas.Consulta(origem.NomeDoServidor, origem.Porta, origem.NomeDoBancoDeDados, origem.NomeDoUsuario, origem.Senha,
                    "SELECT o.sequencia, o.numero_os, o.medicao, o.numero_orcamento, o.cnpj_fornecedor, o.valor_pecas, o.valor_servicos, o.valor_total, o.url_nf_pecas, o.url_nf_servicos " +
                    "FROM orcamento o JOIN ordem_servico s ON s.numero = o.numero_os AND (s.medicao = o.medicao OR (s.medicao IS NULL AND o.medicao IS NULL)) WHERE s.sequencia > @p0 ORDER BY o.sequencia",
                    r => new OrdemDeServicoFrotasBO.Orcamento
                    {
                        IdCliente = origem.IdCliente,
                        Sequencia = r.GetInt32(0),
                        NumeroDaOS = r.GetInt32(1),
                        Medicao = r.IsDBNull(2) ? null : r.GetInt32(2),
                        NumeroDoOrcamento = r.GetInt32(3),
                        CnpjDoFornecedor = texto(r, 4),
                        ValorDasPecas = r.GetDecimal(5),
                        ValorDosServicos = r.GetDecimal(6),
                        ValorTotal = r.GetDecimal(7),
                        UrlNotaFiscalPecas = texto(r, 8),
                        UrlNotaFiscalServicos = texto(r, 9)
                    }, origem.NumeroDeOrdensDeServico).ToLookup(o => new { o.NumeroDaOS, o.Medicao });

                // Anonymous types compare by value. An order numbered 120 without medição gets the
                // quotes of 120 without medição, not those of 120 with medição 1. An order with no
                // quotes gets an empty sequence.
                foreach (var ordem in daOrigem) ordem.AdicionaOrcamentos(orcamentos[new { ordem.NumeroDaOS, ordem.Medicao }]);
                ordens.AddRange(daOrigem);
            }
            return ordens;
        }

        public List<OrdemDeServicoFrotasBO> ListaOrdensIdentificadas(IEnumerable<int> idsOrdens)
        {
            // Duplicate or unknown ids add no orders, since they only filter the query.
            var ids = idsOrdens.ToList();
            return lista(Db.GetTable<OrdemDeServicoFrotasEntity>().Where(o => ids.Contains(o.Id)));
        }

        // The Registra* methods write the returns into the fleet system's own database (see
        // stubs/DornevoFrotas.sql); a record sent again replaces the one sent before.
        public void RegistraNotasFiscaisDeServicos(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> notas, int tipo)
        {
            // Each return becomes one row of values for @p0 to @p6, in the order of the column
            // list. cancelada is written as 0, so an invoice sent again loses an earlier
            // cancellation mark.
            executa(origem, "REPLACE INTO nota_fiscal_cliente (cnpj, numero_os, numero_nota, data_emissao, valor, url, tipo, cancelada) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, 0)",
                notas.Select(n => new object[] { cnpj, n.NumeroDaOS, n.NumeroNotaFiscal, n.Data, n.Valor, n.UrlNotaFiscal, tipo }));
        }

        public void RegistraRecebimentosDeNotasFiscais(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> recebimentos, int tipo)
        {
            // Invoice receipts are stored with origin "NF" and the given tipo.
            registraRecebimentos(origem, cnpj, "NF", recebimentos, tipo);
        }

        public void RegistraRecebimentosDeNotasDeDebito(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> recebimentos)
        {
            // Debit-note receipts use origin "ND" and tipo 0.
            registraRecebimentos(origem, cnpj, "ND", recebimentos, 0);
        }

        private void registraRecebimentos(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, string origemDoTitulo, IEnumerable<RetornoClienteFrotasDTO> recebimentos, int tipo)
        {
            // The origin column gets the fixed "NF" or "ND" text, which the receipt cancellations
            // below match on.
            executa(origem, "REPLACE INTO recebimento_cliente (cnpj, origem, id_recebimento, numero_os, documento, data, valor, tipo, cancelado) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, 0)",
                recebimentos.Select(r => new object[] { cnpj, origemDoTitulo, r.Id, r.NumeroDaOS, r.NumeroNotaFiscal, r.Data, r.Valor, tipo }));
        }

        public void RegistraNotasDeDebito(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> notas)
        {
            // A debit note sent again comes back with excluida 0.
            executa(origem, "REPLACE INTO nota_debito_cliente (cnpj, id_nota, numero_os, data_emissao, valor, excluida) VALUES (@p0, @p1, @p2, @p3, @p4, 0)",
                notas.Select(n => new object[] { cnpj, n.Id, n.NumeroDaOS, n.Data, n.Valor }));
        }

        public void RegistraCancelamentosDeNotasFiscais(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> notas)
        {
            // Rows are matched on CNPJ and invoice number only, so every row with that number
            // under the CNPJ is marked, whatever its order.
            executa(origem, "UPDATE nota_fiscal_cliente SET cancelada = 1 WHERE cnpj = @p0 AND numero_nota = @p1",
                notas.Select(n => new object[] { cnpj, n.NumeroNotaFiscal }));
        }

        public void RegistraExclusoesDeNotasDeDebito(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<int> idsNotas)
        {
            // A note is marked by CNPJ and its id, not deleted.
            executa(origem, "UPDATE nota_debito_cliente SET excluida = 1 WHERE cnpj = @p0 AND id_nota = @p1",
                idsNotas.Select(id => new object[] { cnpj, id }));
        }

        public void RegistraCancelamentosDeRecebimentosDeNotasFiscais(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> cancelamentos)
        {
            // Only receipts written with origin "NF" are marked, matched on their document number.
            executa(origem, "UPDATE recebimento_cliente SET cancelado = 1 WHERE cnpj = @p0 AND origem = 'NF' AND documento = @p1",
                cancelamentos.Select(c => new object[] { cnpj, c.NumeroNotaFiscal }));
        }

        public void RegistraCancelamentosDeRecebimentosDeNotasDeDebito(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> cancelamentos)
        {
            // Only receipts written with origin "ND" are marked, matched on their document number.
            executa(origem, "UPDATE recebimento_cliente SET cancelado = 1 WHERE cnpj = @p0 AND origem = 'ND' AND documento = @p1",
                cancelamentos.Select(c => new object[] { cnpj, c.NumeroNotaFiscal }));
        }

        public void RegistraNotasFiscaisDeFornecedores(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoFornecedorJMKDTO> notas)
        {
            executa(origem, "REPLACE INTO nota_fiscal_fornecedor (cnpj, id_nota, numero_os, numero_nota, data_emissao, valor) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                notas.Select(n => new object[] { cnpj, n.Id, n.NumeroDaOS, n.NumeroDoDocumento, n.Data, n.Valor }));
        }

        public void RegistraPagamentosAFornecedores(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoFornecedorJMKDTO> pagamentos)
        {
            // cancelado is written as 0, so a payment sent again after being cancelled counts as
            // standing again.
            executa(origem, "REPLACE INTO pagamento_fornecedor (cnpj, id_pagamento, numero_os, documento, data, valor, cancelado) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 0)",
                pagamentos.Select(p => new object[] { cnpj, p.Id, p.NumeroDaOS, p.NumeroDoDocumento, p.Data, p.Valor }));
        }

        public void RegistraCancelamentosDePagamentosAFornecedores(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoFornecedorJMKDTO> cancelamentos)
        {
            // A cancelled payment no longer exists here, so its document's payments on the order are
            // marked; the caller then sends again those still standing.
            executa(origem, "UPDATE pagamento_fornecedor SET cancelado = 1 WHERE cnpj = @p0 AND documento = @p1 AND numero_os = @p2",
                cancelamentos.Select(c => new object[] { cnpj, c.NumeroDoDocumento, c.NumeroDaOS }));
        }

        private static void executa(ParametrosDeIntegracaoFrotasDTO.Origem origem, string sql, IEnumerable<object[]> linhas)
        {
            BancoDeDadosDeOrigemFrotas.Executa(origem.NomeDoServidor, origem.Porta, origem.NomeDoBancoDeDados, origem.NomeDoUsuario, origem.Senha, sql, linhas);
        }

        /// <summary>
        /// Queues the order's and its quotes' changes.
        /// </summary>
        public void SalvaOrdem(OrdemDeServicoFrotasBO ordem)
        {
            // Only stored orders can be saved here; new ones go through IncluiOrdens.
            var entity = Db.GetTable<OrdemDeServicoFrotasEntity>().FirstOrDefault(o => o.Id == ordem.Id);
            if (entity == null) throw new Exception("Ordem de serviço não encontrada!");
            Copia(ordem.TimeStamp, entity.TimeStamp);
            adapta(ordem, entity);
            entity.PropertyChanged += ordem.EntityChanged;
            // Quotes go through AtualizaOrcamentos, so a quote with no stored row is skipped
            // rather than inserted.
            AtualizaOrcamentos(ordem.Orcamentos);
        }

        private List<OrdemDeServicoFrotasBO> lista(IQueryable<OrdemDeServicoFrotasEntity> consulta)
        {
            // Sorted by order number and then by medição; a null liquid value reads as 0.
            var ordens = consulta.OrderBy(o => o.Numero).ThenBy(o => o.Medicao).Select(o => new OrdemDeServicoFrotasBO
            {
                Id = o.Id,
                TimeStamp = o.TimeStamp,
                IdCliente = o.IdCliente,
                CnpjDoCliente = o.CnpjDoCliente,
                CnpjDoOrgaoDoEmpenho = o.CnpjDoOrgaoDoEmpenho,
                NumeroDaNotaDeEmpenho = o.NumeroDaNotaDeEmpenho,
                NumeroDaDotacao = o.NumeroDaDotacao,
                NumeroDaOS = o.Numero,
                Medicao = o.Medicao,
                NumeroDoOrcamento = o.NumeroDoOrcamento,
                DataDeFaturamento = o.DataDeFaturamento,
                ValorTotal = o.ValorTotal,
                ValorDasPecas = o.ValorLiquidoPecas ?? 0m,
                ValorDosServicos = o.ValorLiquidoServicos ?? 0m,
                SituacaoOS = o.Situacao,
                NomeOrgao = o.NomeOrgao,
                NomeDepartamento = o.NomeDepartamento,
                NomeUnidade = o.NomeUnidade,
                NomeCentroDeCusto = o.NomeCentroDeCusto,
                PlacaOuIdentificacao = o.PlacaOuIdentificacao,
                Sequencia = o.Sequencia,
                ValorDescontoContratualPecas = o.ValorDescontoContratualPecas,
                ValorDescontoContratualServicos = o.ValorDescontoContratualServicos,
                PercentagemDeRebatePecas = o.PercentagemDeRebatePecas,
                PercentagemDeRebateServicos = o.PercentagemDeRebateServicos,
                FormaDePagamento = o.FormaDePagamento
            }).ToList();

            var ids = ordens.Select(o => o.Id).ToList();
            // Quotes are loaded for all listed orders at once, in sequence order, and grouped in
            // memory; an order without quotes gets an empty sequence.
            var orcamentos = Db.GetTable<OrcamentoDeOrdemDeServicoFrotasEntity>().Where(o => ids.Contains(o.IdOrdem)).OrderBy(o => o.Sequencia).Select(o => new OrdemDeServicoFrotasBO.Orcamento
            {
                Id = o.Id,
                TimeStamp = o.TimeStamp,
                IdOrdem = o.IdOrdem,
                IdCliente = o.IdCliente,
                NumeroDaOS = o.NumeroDaOS,
                Medicao = o.Medicao,
                NumeroDoOrcamento = o.NumeroDoOrcamento,
                IdFornecedor = o.IdFornecedor,
                CnpjDoFornecedor = o.CnpjDoFornecedor,
                ValorDasPecas = o.ValorDasPecas,
                ValorDosServicos = o.ValorDosServicos,
                ValorTotal = o.ValorTotal,
                Sequencia = o.Sequencia,
                UrlNotaFiscalPecas = o.UrlNotaFiscalPecas,
                UrlNotaFiscalServicos = o.UrlNotaFiscalServicos
            }).ToList().ToLookup(o => o.IdOrdem);

            foreach (var ordem in ordens) ordem.AdicionaOrcamentos(orcamentos[ordem.Id]);
            return ordens;
        }

        private static void adapta(OrdemDeServicoFrotasBO ordem, OrdemDeServicoFrotasEntity entity)
        {
            entity.IdCliente = ordem.IdCliente;
            entity.CnpjDoCliente = ordem.CnpjDoCliente;
            entity.CnpjDoOrgaoDoEmpenho = ordem.CnpjDoOrgaoDoEmpenho;
            entity.NumeroDaNotaDeEmpenho = ordem.NumeroDaNotaDeEmpenho;
            entity.NumeroDaDotacao = ordem.NumeroDaDotacao;
            entity.Numero = ordem.NumeroDaOS;
            entity.Medicao = ordem.Medicao;
            entity.NumeroDoOrcamento = ordem.NumeroDoOrcamento;
            entity.DataDeFaturamento = ordem.DataDeFaturamento;
            entity.ValorTotal = ordem.ValorTotal;
            entity.ValorLiquidoPecas = ordem.ValorDasPecas;
            entity.ValorLiquidoServicos = ordem.ValorDosServicos;
            // The stored gross value is the liquid value plus the contractual discount. Parts of
            // 900 with a discount of 100 are stored as 1000 gross, while ValorLiquidoPecas keeps
            // 900.
            entity.ValorBrutoPecas = ordem.ValorDasPecas + ordem.ValorDescontoContratualPecas;
            entity.ValorBrutoServicos = ordem.ValorDosServicos + ordem.ValorDescontoContratualServicos;
            entity.Situacao = ordem.SituacaoOS;
            entity.NomeOrgao = ordem.NomeOrgao;
            entity.NomeDepartamento = ordem.NomeDepartamento;
            entity.NomeUnidade = ordem.NomeUnidade;
            entity.NomeCentroDeCusto = ordem.NomeCentroDeCusto;
            entity.PlacaOuIdentificacao = ordem.PlacaOuIdentificacao;
            entity.Sequencia = ordem.Sequencia;
            entity.ValorDescontoContratualPecas = ordem.ValorDescontoContratualPecas;
            entity.ValorDescontoContratualServicos = ordem.ValorDescontoContratualServicos;
            entity.PercentagemDeRebatePecas = ordem.PercentagemDeRebatePecas;
            entity.PercentagemDeRebateServicos = ordem.PercentagemDeRebateServicos;
            entity.FormaDePagamento = ordem.FormaDePagamento;
            // Only the first quote's supplier counts. When there are no quotes, or the first quote
            // has no supplier, the stored supplier stays, so quotes with suppliers (null, 7) keep
            // the old supplier rather than taking 7.
            entity.IdFornecedor = ordem.Orcamentos.Select(o => o.IdFornecedor).FirstOrDefault() ?? entity.IdFornecedor;
        }

        private static void adapta(OrdemDeServicoFrotasBO.Orcamento orcamento, OrcamentoDeOrdemDeServicoFrotasEntity entity)
        {
            // Copies every mapped field, so the caller must have set IdOrdem; IncluiOrdens does so
            // just before calling this.
            entity.IdOrdem = orcamento.IdOrdem;
            entity.IdCliente = orcamento.IdCliente;
            entity.NumeroDaOS = orcamento.NumeroDaOS;
            entity.Medicao = orcamento.Medicao;
            entity.NumeroDoOrcamento = orcamento.NumeroDoOrcamento;
            entity.IdFornecedor = orcamento.IdFornecedor;
            entity.CnpjDoFornecedor = orcamento.CnpjDoFornecedor;
            entity.ValorDasPecas = orcamento.ValorDasPecas;
            entity.ValorDosServicos = orcamento.ValorDosServicos;
            entity.ValorTotal = orcamento.ValorTotal;
            entity.Sequencia = orcamento.Sequencia;
            entity.UrlNotaFiscalPecas = orcamento.UrlNotaFiscalPecas;
            entity.UrlNotaFiscalServicos = orcamento.UrlNotaFiscalServicos;
        }

        private static string texto(System.Data.IDataRecord r, int i)
        {
            // A NULL column becomes null; otherwise the column must hold text for GetString.
            return r.IsDBNull(i) ? null : r.GetString(i);
        }
    }
}
