/*
 * One grouped query covers each employee who holds an advance account and has an advance up to the
 * end date. For each it yields the opening balance and the period's debits and credits, and the
 * rows are then sorted by name in memory.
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
    /// The advances to employees in a period: per employee holding advance accounts, the balance
    /// before the period and the debits (advances) and credits (settlements) within it.
    /// </summary>
    public class BalancoDeAdiantamentosAFuncionariosReader : BasicReader
    {
        public BalancoDeAdiantamentosAFuncionariosDTO ConsultaBalanco(FiltroDoBalancoDeAdiantamentosAFuncionariosDTO filtro)
        {
            // Without a period the start falls back to 1753-01-01 and the end to 9999-12-31, so no
            // bound applies. The end is compared with <=, so advances on the final date but later
            // than its time of day are excluded.
            var inicio = filtro.Periodo?.DataInicial ?? new DateTime(1753, 1, 1);
            var fim = filtro.Periodo != null && filtro.Periodo.IsDataFinalInformada ? filtro.Periodo.DataFinal : new DateTime(9999, 12, 31);
            // Companies are filtered only when this flag is off, whereas employees are filtered
            // whenever their id list is non-empty.
            var qualquerEmpresa = filtro.IsIncluirQualquerEmpresa;
            var idsEmpresas = (filtro.IdsEmpresas ?? new List<int>()).ToList();
            var idsFuncionarios = (filtro.IdsFornecedores ?? new List<int>()).ToList();
            var qualquerFuncionario = !idsFuncionarios.Any();

            var movimentos = (from adiantamento in Db.GetTable<Adiantamento>()
                              join conta in Db.GetTable<ContaDeAdiantamentoEntity>() on adiantamento.IdContaDeAdiantamento equals conta.Id
                              join funcionario in Db.GetTable<ClienteFornecedorEntity>() on conta.IdTitular equals funcionario.Id
                              where funcionario.IsFuncionario && adiantamento.Data <= fim
                                    && (qualquerEmpresa || idsEmpresas.Contains(conta.IdEmpresa))
                                    && (qualquerFuncionario || idsFuncionarios.Contains(funcionario.Id))
                              group adiantamento by new { funcionario.Id, funcionario.Nome, funcionario.Cpf } into g
                              select new BalancoDeAdiantamentosAFuncionariosDTO.Item
                              {
                                  // Natureza DEBITO counts as an advance and any other nature as a
                                  // settlement. E.g. debits of 500 and credits of 200 before the
                                  // period give SaldoInicial 300.
                                  IdFuncionario = g.Key.Id,
                                  NomeDoFuncionario = g.Key.Nome,
                                  CpfDoFuncionario = g.Key.Cpf,
                                  SaldoInicial = g.Where(a => a.Data < inicio).Sum(a => (decimal?)(a.Natureza == "DEBITO" ? a.Valor : -a.Valor)) ?? 0m,
                                  Debitos = g.Where(a => a.Data >= inicio && a.Natureza == "DEBITO").Sum(a => (decimal?)a.Valor) ?? 0m,
                                  Creditos = g.Where(a => a.Data >= inicio && a.Natureza != "DEBITO").Sum(a => (decimal?)a.Valor) ?? 0m
                              }).ToList();

            return new BalancoDeAdiantamentosAFuncionariosDTO { Itens = movimentos.OrderBy(i => i.NomeDoFuncionario).ToList() };
        }
    }
}
