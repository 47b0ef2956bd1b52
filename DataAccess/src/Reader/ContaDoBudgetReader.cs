/*
 * Reads the budget chart either as one account with its mother's name or as a tree built in
 * memory. The tree loads every account in one query, gives each one an empty child list and
 * indexes them all by id. It then hangs each account on its mother and returns only the accounts
 * without a mother as roots.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ContaDoBudgetReader : BasicReader
    {
        /// <summary>
        /// Null when there is no such account.
        /// </summary>
        public ContaDoBudgetDTO ConsultaConta(int idConta)
        {
            // The left join keeps a root account, whose mother name is null.
            return (from conta in Db.GetTable<ContaDoBudgetEntity>()
                    join mae in Db.GetTable<ContaDoBudgetEntity>() on conta.IdContaMae equals mae.Id into maes
                    from mae in maes.DefaultIfEmpty()
                    where conta.Id == idConta
                    select new ContaDoBudgetDTO
                    {
                        Id = conta.Id,
                        TimeStamp = conta.TimeStamp,
                        Nome = conta.Nome,
                        IdContaMae = conta.IdContaMae,
                        NomeDaContaMae = mae.Nome,
                        Grau = conta.Grau,
                        Ordem = conta.Ordem,
                        Natureza = conta.Natureza
                    }).FirstOrDefault();
        }

        /// <summary>
        /// The budget chart as a tree: each level by order, under its mother account. An account
        /// whose mother is missing is left out.
        /// </summary>
        public HierarquiaDeContasDoBudgetDTO ConsultaHierarquia()
        {
            var contas = Db.GetTable<ContaDoBudgetEntity>().OrderBy(c => c.Grau).ThenBy(c => c.Ordem).ThenBy(c => c.Nome)
                .Select(c => new HierarquiaDeContasDoBudgetDTO.Conta
                {
                    Id = c.Id,
                    Nome = c.Nome,
                    IdContaMae = c.IdContaMae,
                    Grau = c.Grau,
                    Ordem = c.Ordem,
                    Natureza = c.Natureza,
                    BaseDeCalculo = c.BaseDeCalculo,
                    Competencia = c.Competencia
                }).ToList();
            // Child lists are created before any account is attached, so a leaf ends with an empty
            // list rather than null.
            foreach (var conta in contas) conta.Contas = new List<HierarquiaDeContasDoBudgetDTO.Conta>();
            var porId = contas.ToDictionary(c => c.Id);
            // Accounts are attached in loaded order, so each child list is sorted by grade, order
            // and name. An account with mother 2 joins account 2's list, while one whose mother id
            // was not loaded is never attached and, since it has a mother id, is not a root
            // either.
            foreach (var conta in contas.Where(c => c.IdContaMae.HasValue && porId.ContainsKey(c.IdContaMae.Value)))
                porId[conta.IdContaMae.Value].Contas.Add(conta);
            return new HierarquiaDeContasDoBudgetDTO { Contas = contas.Where(c => !c.IdContaMae.HasValue).ToList() };
        }
    }
}
