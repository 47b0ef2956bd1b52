/*
 * Lists the receivables still open of the chosen clients with the origin each came from, ordered
 * by client, due date and Id. One database query filters, joins the client name and computes the
 * balance; client entries for the DTO are then built from the items in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The open receivables (principal and exchange variation less what was received) of the
    /// chosen clients, each with the origin it came from, by client and due date.
    /// </summary>
    public class ContasAReceberPorOrigemReader : BasicReader
    {
        public ContasAReceberPorOrigemDTO Lista(FiltroDeContasAReceberPorOrigemDTO filtro)
        {
            var filtrarClientes = filtro.IsFiltrarClientes;
            // A null Id list with the flag set becomes empty and matches no receivable.
            var idsClientes = filtro.IdsClientes ?? new List<int>();

            var itens = (from conta in Db.GetTable<ContaAReceber>()
                         where !filtrarClientes || idsClientes.Contains(conta.IdCliente)
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on conta.IdCliente equals cliente.Id
                         let recebido = Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == conta.Id).Sum(r => (decimal?)(r.ValorPrincipal + r.ValorDaVariacaoCambial)) ?? 0m
                         let valor = conta.ValorPrincipal + conta.ValorDaVariacaoCambial
                         where valor - recebido > 0m
                         orderby cliente.Nome, conta.DataVencimento, conta.Id
                         select new ContasAReceberPorOrigemDTO.Item
                         {
                             IdContaAReceber = conta.Id,
                             DataVencimento = conta.DataVencimento,
                             DataEmissao = conta.DataEmissao ?? conta.DataVencimento,
                             IdCliente = conta.IdCliente,
                             NomeDoCliente = cliente.Nome,
                             NumeroDocumento = conta.NumeroDocumento,
                             DescricaoDaOrigem = conta.Origem,
                             NumeroDaDotacao = conta.NumeroDaDotacao,
                             ValorDaOrigem = valor,
                             ValorPrincipal = conta.ValorPrincipal,
                             Valor = valor,
                             ValorRecebido = recebido,
                             SaldoAReceber = valor - recebido
                         }).ToList();

            return new ContasAReceberPorOrigemDTO
            {
                Itens = itens,
                ClientesDORNEVO = new Dictionary<int, ContasAReceberPorOrigemDTO.ClienteDORNEVO>(),
                Clientes = itens.GroupBy(i => i.IdCliente).ToDictionary(g => g.Key, g => new ContasAReceberPorOrigemDTO.Cliente { Id = g.Key, Nome = g.First().NomeDoCliente }),
                NotasDeEmpenho = new Dictionary<int, ContasAReceberPorOrigemDTO.NotaDeEmpenho>(),
                Dotacoes = new Dictionary<int, ContasAReceberPorOrigemDTO.Dotacao>(),
                Departamentos = new Dictionary<int, ContasAReceberPorOrigemDTO.Departamento>(),
                Unidades = new Dictionary<int, ContasAReceberPorOrigemDTO.Unidade>(),
                CentrosDeCustos = new Dictionary<int, ContasAReceberPorOrigemDTO.CentroDeCustos>()
            };
        }
    }
}
