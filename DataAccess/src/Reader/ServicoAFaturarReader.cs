/*
 * Lists the service documents still to be billed, either for all clients or for one. These are
 * service invoices with no fatura id, not cited by any invoice item and not cancelled; service
 * receipts with no fatura id and not cited; and debit notes not cited by any invoice item. Each
 * kind is read with its company and client names in its own query and mapped through novo under
 * its origin name. The three lists are then concatenated and sorted by client name, due date and
 * document number.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The service documents that no invoice (fatura) bills yet: service invoices not cancelled,
    /// service receipts and debit notes, each under the origin name an invoice item gives it.
    /// </summary>
    public class ServicoAFaturarReader : BasicReader
    {
        public List<ServicoAFaturarDTO> Lista()
        {
            return lista(null);
        }

        public List<ServicoAFaturarDTO> Lista(int idCliente)
        {
            return lista(idCliente);
        }

        /// <summary>
        /// A null client id switches off the client condition in all three queries.
        /// </summary>
        private List<ServicoAFaturarDTO> lista(int? idCliente)
        {
            var empresas = Db.GetTable<EmpresaEntity>();
            var clientes = Db.GetTable<ClienteFornecedorEntity>();

            var itensDeFaturas = Db.GetTable<ItemDeFaturaEntity>();
            // These are deferred queries that are not run here; they are composed into the
            // document queries below, so a document counts as billed once any invoice item cites
            // its id under this origin name.
            var notasFaturadas = itensDeFaturas.Where(i => i.TipoDeOrigem == "NOTA FISCAL DE SERVIÇOS").Select(i => i.IdOrigem);
            var recibosFaturados = itensDeFaturas.Where(i => i.TipoDeOrigem == "RECIBO DE SERVIÇOS").Select(i => i.IdOrigem);

            // The inner joins leave out an invoice whose company or client row is missing. A
            // missing due date falls back to the issue date.
            var notasFiscais = (from nota in Db.GetTable<NotaFiscalDeServicosEntity>()
                                join empresa in empresas on nota.IdEmpresa equals empresa.Id
                                join cliente in clientes on nota.IdCliente equals cliente.Id
                                where nota.IdFatura == null && !notasFaturadas.Contains(nota.Id) && nota.DataDoCancelamento == null && (idCliente == null || nota.IdCliente == idCliente)
                                select new
                                {
                                    Id = nota.Id, nota.IdEmpresa, nota.IdCliente, nota.DataDeEmissao,
                                    DataDeVencimento = nota.DataDeVencimento ?? nota.DataDeEmissao,
                                    Numero = nota.NumeroDaNota, NomeDaEmpresa = empresa.Nome, NomeDoCliente = cliente.Nome,
                                    Valor = nota.ValorTotalLiquido
                                }).ToList()
                .Select(n => novo("NOTA FISCAL DE SERVIÇOS", n.Id, n.IdEmpresa, n.IdCliente, n.DataDeEmissao, n.DataDeVencimento, n.Numero, n.NomeDaEmpresa, n.NomeDoCliente, n.Valor));

            // The value is the sum of the receipt's items, 0 when it has none, less the receipt's
            // discount; e.g. items of 300 and 200 with 50 off give 450. The receipt id is also
            // passed as the document number.
            var recibos = (from recibo in Db.GetTable<ReciboDeServicosEntity>()
                           join empresa in empresas on recibo.IdEmpresa equals empresa.Id
                           join cliente in clientes on recibo.IdCliente equals cliente.Id
                           where recibo.IdFatura == null && !recibosFaturados.Contains(recibo.Id) && (idCliente == null || recibo.IdCliente == idCliente)
                           select new
                           {
                               recibo.Id, recibo.IdEmpresa, recibo.IdCliente, recibo.DataDeEmissao, recibo.DataDeVencimento,
                               NomeDaEmpresa = empresa.Nome, NomeDoCliente = cliente.Nome,
                               Valor = (Db.GetTable<ItemDeReciboDeServicosEntity>().Where(i => i.IdRecibo == recibo.Id).Sum(i => (decimal?)i.Valor) ?? 0) - recibo.ValorDoDesconto
                           }).ToList()
                .Select(r => novo("RECIBO DE SERVIÇOS", r.Id, r.IdEmpresa, r.IdCliente, r.DataDeEmissao, r.DataDeVencimento, r.Id, r.NomeDaEmpresa, r.NomeDoCliente, r.Valor));

            // Debit notes count as billed only through invoice items with this origin name. Their
            // issue date is used as the due date, their id as the document number, and their value
            // is the total less the discount.
            var faturadas = itensDeFaturas.Where(i => i.TipoDeOrigem == "NOTA DE DÉBITO").Select(i => i.IdOrigem);
            var notasDeDebito = (from nota in Db.GetTable<NotaDeDebitoEntity>()
                                 join empresa in empresas on nota.IdEmpresa equals empresa.Id
                                 join cliente in clientes on nota.IdCliente equals cliente.Id
                                 where !faturadas.Contains(nota.Id) && (idCliente == null || nota.IdCliente == idCliente)
                                 select new
                                 {
                                     nota.Id, nota.IdEmpresa, nota.IdCliente, nota.DataDeEmissao,
                                     NomeDaEmpresa = empresa.Nome, NomeDoCliente = cliente.Nome,
                                     Valor = nota.ValorTotal - nota.ValorDoDesconto
                                 }).ToList()
                .Select(n => novo("NOTA DE DÉBITO", n.Id, n.IdEmpresa, n.IdCliente, n.DataDeEmissao, n.DataDeEmissao, n.Id, n.NomeDaEmpresa, n.NomeDoCliente, n.Valor));

            // Ties on client name and due date are broken by document number, which mixes invoice
            // numbers with receipt and debit note ids.
            return notasFiscais.Concat(recibos).Concat(notasDeDebito)
                .OrderBy(s => s.NomeDoCliente).ThenBy(s => s.DataDeVencimento).ThenBy(s => s.NumeroDoDocumento)
                .ToList();
        }

        /// <summary>
        /// Builds one output line; the same shape holds all three document kinds.
        /// </summary>
        private static ServicoAFaturarDTO novo(string origem, int idOrigem, int idEmpresa, int idCliente, DateTime dataDeEmissao, DateTime dataDeVencimento,
            int numeroDoDocumento, string nomeDaEmpresa, string nomeDoCliente, decimal valorAFaturar)
        {
            return new ServicoAFaturarDTO
            {
                Origem = origem,
                IdOrigem = idOrigem,
                IdEmpresa = idEmpresa,
                IdCliente = idCliente,
                DataDeEmissao = dataDeEmissao,
                DataDeVencimento = dataDeVencimento,
                NumeroDoDocumento = numeroDoDocumento,
                NomeDaEmpresa = nomeDaEmpresa,
                NomeDoCliente = nomeDoCliente,
                ValorAFaturar = valorAFaturar
            };
        }
    }
}
