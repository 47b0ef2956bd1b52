/*
 * Holds three composable queries for service contracts, their items and their instalments. Each
 * query projects straight into DTOs and left-joins the named lookup tables, so a missing customer,
 * service, unit or payer leaves the corresponding name null instead of dropping the row. The
 * totals and the situation are correlated subqueries, so they are computed by the database
 * together with the rows. Callers can add filters to these IQueryables before executing them.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    public partial class ContratoDeServicosReader
    {
        /// <summary>
        /// Contracts with the names of their customer, business unit, representative and company;
        /// billed is the net value of the invoice items that bill the contract, received is what
        /// was received on the receivables of those invoices.
        /// </summary>
        private IQueryable<ContratoDeServicosDTO> QueryContratos
        {
            // Each read builds a new, unexecuted query; nothing runs until the caller enumerates
            // it.
            get
            {
                // These are table handles, not data; the database evaluates them inside the query
                // below.
                var itensDeFaturas = Db.GetTable<ItemDeFaturaEntity>();
                var contas = Db.GetTable<ContaAReceber>();
                var recebimentos = Db.GetTable<RecebimentoDeTitulo>();
                // All four joins are left joins, so a contract with no customer, unit,
                // representative or company row still appears, with that name null. The faturas
                // subquery lists the ids of the invoices that have any item for this contract.
                return from contrato in Db.GetTable<ContratoDeServicosEntity>()
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCliente equals cliente.Id into clientes
                       from cliente in clientes.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on contrato.IdUnidadeDeNegocio equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       join representante in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdRepresentante equals representante.Id into representantes
                       from representante in representantes.DefaultIfEmpty()
                       join empresa in Db.GetTable<EmpresaEntity>() on contrato.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       let faturas = itensDeFaturas.Where(i => i.IdContrato == contrato.Id).Select(i => (int?)i.IdFatura)
                       select new ContratoDeServicosDTO
                       {
                           // Casting the sums to decimal? makes an empty set give null, which ??
                           // turns into 0. ValorRecebido counts every receipt on any receivable of
                           // those invoices, so an invoice that also bills other contracts has all
                           // of its receipts counted for this contract too.
                           Id = contrato.Id,
                           TimeStamp = contrato.TimeStamp,
                           DataContratacao = contrato.DataContratacao,
                           IdEmpresa = contrato.IdEmpresa,
                           IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio,
                           IdCliente = contrato.IdCliente,
                           IdRepresentante = contrato.IdRepresentante,
                           NumeroContrato = contrato.NumeroContrato,
                           DataInicio = contrato.DataInicio,
                           DataTermino = contrato.DataTermino,
                           Ativo = contrato.Ativo,
                           NomeDoProjeto = contrato.NomeDoProjeto,
                           SituacaoDoProjeto = contrato.SituacaoDoProjeto,
                           NomeDoIndiceDeReajuste = contrato.NomeDoIndiceDeReajuste,
                           DataDoUltimoReajuste = contrato.DataDoUltimoReajuste,
                           FormaDeCobranca = contrato.FormaDeCobranca,
                           Observacao = contrato.Observacao,
                           NomeDoCliente = cliente.Nome,
                           NomeDaUnidadeDeNegocio = unidade.Nome,
                           NomeDoRepresentante = representante.Nome,
                           NomeDaEmpresa = empresa.Nome,
                           ValorFaturado = itensDeFaturas.Where(i => i.IdContrato == contrato.Id).Sum(i => (decimal?)i.ValorLiquido) ?? 0,
                           ValorRecebido = (from recebimento in recebimentos
                                            join conta in contas on recebimento.IdContaAReceber equals conta.Id
                                            where faturas.Contains(conta.IdFatura)
                                            select (decimal?)recebimento.ValorRecebido).Sum() ?? 0
                       };
            }
        }

        /// <summary>
        /// Items in the order they were entered, with the names of their service, payer, revenue
        /// account and unit, and their contract's project and number. The payer's name is set
        /// before its id, as the item requires.
        /// </summary>
        private IQueryable<ContratoDeServicosDTO.ItemDTO> QueryItens
        {
            // Each read returns a new, unexecuted query.
            get
            {
                // The contract join is an inner join, so an item whose contract row is missing is
                // left out. Service, payer, revenue account and unit of measure are left joins.
                // Sorting by item.Id keeps the entry order.
                return from item in Db.GetTable<ItemDeContratoDeServicosEntity>()
                       join contrato in Db.GetTable<ContratoDeServicosEntity>() on item.IdContrato equals contrato.Id
                       join servico in Db.GetTable<Servico>() on item.IdServico equals servico.Id into servicos
                       from servico in servicos.DefaultIfEmpty()
                       join sacado in Db.GetTable<ClienteFornecedorEntity>() on item.IdSacado equals sacado.Id into sacados
                       from sacado in sacados.DefaultIfEmpty()
                       join conta in Db.GetTable<ContaContabilEntity>() on item.IdContaDeReceita equals conta.Id into contas
                       from conta in contas.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       orderby item.Id
                       select new ContratoDeServicosDTO.ItemDTO
                       {
                           // Names taken from the left-joined rows are null when no row matched.
                           Id = item.Id,
                           TimeStamp = item.TimeStamp,
                           IdContrato = item.IdContrato,
                           IdServico = item.IdServico,
                           NomeDoServico = servico.Nome,
                           DescricaoParaNF = item.DescricaoParaNF,
                           FormaDeRemuneracao = item.FormaDeRemuneracao,
                           ValorTotal = item.ValorTotal,
                           DiaDeVencimento = item.DiaDeVencimento,
                           VencimentoPrimeiraFatura = item.VencimentoPrimeiraFatura,
                           Comissao = item.Comissao,
                           NomeDoSacado = sacado.Nome,
                           IdSacado = item.IdSacado,
                           IdContaDeReceita = item.IdContaDeReceita,
                           NomeDaContaDeReceita = conta.Nome,
                           IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                           AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                           NomeDoProjeto = contrato.NomeDoProjeto,
                           NumeroContrato = contrato.NumeroContrato
                       };
            }
        }

        /// <summary>
        /// Instalments by due date, each in the situation of its billable item when it has one,
        /// with its payer's name.
        /// </summary>
        private IQueryable<ContratoDeServicosDTO.ParcelaDTO> QueryParcelas
        {
            // Each read returns a new, unexecuted query.
            get
            {
                // Table handle used by the correlated situation subquery below.
                var faturaveis = Db.GetTable<FaturavelEntity>();
                // Instalments are ordered by due date, with the id breaking ties between
                // instalments due on the same date.
                return from parcela in Db.GetTable<ParcelaDeContratoDeServicosEntity>()
                       join sacado in Db.GetTable<ClienteFornecedorEntity>() on parcela.IdSacado equals sacado.Id into sacados
                       from sacado in sacados.DefaultIfEmpty()
                       orderby parcela.DataDeVencimento, parcela.Id
                       select new ContratoDeServicosDTO.ParcelaDTO
                       {
                           // The billable rows considered are those with Origem "Item de contrato
                           // de serviços" and IdOrigem equal to this instalment's Id. When several
                           // match, the highest situation string in the database's ordering wins.
                           // When none match, Max gives null and the instalment's own Situacao is
                           // used.
                           Id = parcela.Id,
                           TimeStamp = parcela.TimeStamp,
                           IdItem = parcela.IdItem,
                           DataDeVencimento = parcela.DataDeVencimento,
                           Situacao = faturaveis.Where(f => f.Origem == "Item de contrato de serviços" && f.IdOrigem == parcela.Id).Select(f => f.Situacao).Max() ?? parcela.Situacao,
                           NumeroDaNotaFiscal = parcela.NumeroDaNotaFiscal,
                           Valor = parcela.Valor,
                           IdSacado = parcela.IdSacado,
                           NomeDoSacado = sacado.Nome
                       };
            }
        }
    }
}
