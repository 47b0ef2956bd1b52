/*
 * Reports what is left to receive per company and client, overdue and falling due apart. The
 * database query filters, joins the names and keeps receivables with a positive balance; the rows
 * are then grouped and summed in memory, and a company dictionary is built from the items.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What is still to receive (principal and exchange variation less what was received) per
    /// company and client, overdue and falling due apart at the reference date (today unless the
    /// filter gives one); forecasts are left out when only titles are asked for.
    /// </summary>
    public class ContasAReceberPorDepartamentoReader : BasicReader
    {
        public ContasAReceberPorDepartamentoDTO Lista(FiltroDeContasAReceberPorDepartamentoDTO filtro)
        {
            // The reference date is cut to its date part; with none asked for, today is used.
            var referencia = filtro.IsFiltrarDataDeReferencia ? filtro.DataDeReferencia.Date : DateTime.Today;
            var filtrarEmpresas = filtro.IsFiltrarEmpresas;
            // A null Id list with its flag set becomes empty and matches nothing.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var filtrarSacados = filtro.IsFiltrarSacados;
            var idsSacados = filtro.IdsSacados ?? new List<int>();
            // When this flag is set, forecasts are excluded.
            var somenteTitulos = filtro.IsConsiderarTitulos;

            var saldos = (from conta in Db.GetTable<ContaAReceber>()
                          where (!filtrarEmpresas || idsEmpresas.Contains(conta.IdEmpresa))
                                && (!filtrarSacados || idsSacados.Contains(conta.IdCliente))
                                && (!somenteTitulos || conta.Tipo != "Previsao")
                          join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                          join cliente in Db.GetTable<ClienteFornecedorEntity>() on conta.IdCliente equals cliente.Id
                          let recebido = Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == conta.Id).Sum(r => (decimal?)(r.ValorPrincipal + r.ValorDaVariacaoCambial)) ?? 0m
                          let saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - recebido
                          where saldo > 0m
                          select new { conta.IdEmpresa, NomeDaEmpresa = empresa.Nome, conta.IdCliente, cliente.Nome, cliente.Cnpj, cliente.Cpf, conta.DataVencimento, Saldo = saldo }).ToList();

            var itens = saldos
                .GroupBy(s => new { s.IdEmpresa, s.NomeDaEmpresa, s.IdCliente, s.Nome, s.Cnpj, s.Cpf })
                .OrderBy(g => g.Key.NomeDaEmpresa).ThenBy(g => g.Key.Nome)
                .Select(g => new ContasAReceberPorDepartamentoDTO.Item
                {
                    IdEmpresa = g.Key.IdEmpresa,
                    NomeDaEmpresa = g.Key.NomeDaEmpresa,
                    IdCliente = g.Key.IdCliente,
                    NomeDoCliente = g.Key.Nome,
                    CnpjDoCliente = g.Key.Cnpj,
                    CpfDoCliente = g.Key.Cpf,
                    ValorTotal = g.Sum(s => s.Saldo),
                    ValorVencido = g.Where(s => s.DataVencimento.Date < referencia).Sum(s => s.Saldo),
                    ValorAVencer = g.Where(s => s.DataVencimento.Date >= referencia).Sum(s => s.Saldo)
                }).ToList();

            return new ContasAReceberPorDepartamentoDTO
            {
                Itens = itens,
                Empresas = itens.GroupBy(i => i.IdEmpresa).ToDictionary(g => g.Key, g => new ContasAReceberPorDepartamentoDTO.Empresa { Id = g.Key, Nome = g.First().NomeDaEmpresa }),
                ClientesDORNEVO = new Dictionary<int, ContasAReceberPorDepartamentoDTO.ClienteDORNEVO>(),
                Departamentos = new Dictionary<int, ContasAReceberPorDepartamentoDTO.Departamento>()
            };
        }
    }
}
