/*
 * Lists budgets, and loads one budget with its companies, business units, month columns and one
 * amount line per chart account. ConsultaBudget fills the DTO in steps: header, companies, units,
 * columns from the agricultural year, the account tree, then the stored amounts laid over that
 * tree. CarregaContas has to run before the overlay loop, because the loop walks the budget.Verbas
 * it builds.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class BudgetReader : BasicReader
    {
        /// <summary>
        /// Every budget with its year, latest number and version first.
        /// </summary>
        public List<BudgetProxy> ListaBudgets()
        {
            // The year is a left join, so a budget without a year row is still listed, with a null
            // AnoFormatado.
            return (from budget in Db.GetTable<BudgetEntity>()
                    join ano in Db.GetTable<AnoAgricolaEntity>() on budget.IdAnoAgricola equals ano.Id into anos
                    from ano in anos.DefaultIfEmpty()
                    orderby budget.Numero descending, budget.Versao descending
                    select new BudgetProxy
                    {
                        Id = budget.Id,
                        Numero = budget.Numero,
                        Versao = budget.Versao,
                        Titulo = budget.Titulo,
                        AnoFormatado = ano.AnoFormatado
                    }).ToList();
        }

        /// <summary>
        /// The budget with its companies, business units, the year's twelve month columns and one
        /// amount line per account of the budget chart (zero where the budget has no amount), or
        /// null when there is no such budget.
        /// </summary>
        public BudgetDTO ConsultaBudget(int idBudget)
        {
            // The same left join is used here; with no such budget, the function returns null
            // below.
            var budget = (from b in Db.GetTable<BudgetEntity>()
                          join ano in Db.GetTable<AnoAgricolaEntity>() on b.IdAnoAgricola equals ano.Id into anos
                          from ano in anos.DefaultIfEmpty()
                          where b.Id == idBudget
                          select new BudgetDTO
                          {
                              Id = b.Id,
                              TimeStamp = b.TimeStamp,
                              Numero = b.Numero,
                              Versao = b.Versao,
                              Titulo = b.Titulo,
                              IdAnoAgricola = b.IdAnoAgricola,
                              AnoFormatado = ano.AnoFormatado
                          }).FirstOrDefault();
            if (budget == null) return null;

            // Sorting by name keeps IdsEmpresas and NomesDasEmpresas in the same order. A budget
            // with no companies gets an empty list and an empty name string.
            var empresas = (from e in Db.GetTable<EmpresaDoBudgetEntity>()
                            join empresa in Db.GetTable<EmpresaEntity>() on e.IdEmpresa equals empresa.Id
                            where e.IdBudget == idBudget
                            orderby empresa.Nome
                            select new { empresa.Id, empresa.Nome }).ToList();
            budget.IdsEmpresas = empresas.Select(e => e.Id).ToList();
            budget.NomesDasEmpresas = string.Join(", ", empresas.Select(e => e.Nome));

            // Same pattern as the companies, for business units.
            var unidades = (from u in Db.GetTable<UnidadeDeNegocioDoBudgetEntity>()
                            join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on u.IdUnidadeDeNegocio equals unidade.Id
                            where u.IdBudget == idBudget
                            orderby unidade.Nome
                            select new { unidade.Id, unidade.Nome }).ToList();
            budget.IdsUnidadesDeNegocio = unidades.Select(u => u.Id).ToList();
            budget.NomesDasUnidadesDeNegocio = string.Join(", ", unidades.Select(u => u.Nome));

            // When the agricultural year is not found, no columns are created.
            var anoAgricola = new AnoAgricolaReader().Consulta(budget.IdAnoAgricola);
            if (anoAgricola != null) budget.CriaColunas(anoAgricola);

            // Builds the amount lines from the full chart hierarchy before any stored amounts are
            // applied.
            budget.CarregaContas(new ContaDoBudgetReader().ConsultaHierarquia());
            // A lookup returns an empty sequence for a missing key, so FirstOrDefault gives null
            // for an account with no stored row. If an account has several rows, the first one is
            // used.
            var valores = Db.GetTable<VerbaDoBudgetEntity>().Where(v => v.IdBudget == idBudget).ToList().ToLookup(v => v.IdConta);
            // The stack visits every level of the tree. Each line gets IdBudget even when it has
            // no stored row.
            var pendentes = new Stack<BudgetDTO.Verba>(budget.Verbas);
            while (pendentes.Any())
            {
                var verba = pendentes.Pop();
                verba.IdBudget = idBudget;
                var valor = valores[verba.IdConta].FirstOrDefault();
                // Lines without a stored row keep the Id, TimeStamp and amounts that CarregaContas
                // gave them.
                if (valor != null)
                {
                    verba.Id = valor.Id;
                    verba.TimeStamp = valor.TimeStamp;
                    verba.ValorInicial = valor.ValorInicial;
                    verba.Valor01 = valor.Valor01;
                    verba.Valor02 = valor.Valor02;
                    verba.Valor03 = valor.Valor03;
                    verba.Valor04 = valor.Valor04;
                    verba.Valor05 = valor.Valor05;
                    verba.Valor06 = valor.Valor06;
                    verba.Valor07 = valor.Valor07;
                    verba.Valor08 = valor.Valor08;
                    verba.Valor09 = valor.Valor09;
                    verba.Valor10 = valor.Valor10;
                    verba.Valor11 = valor.Valor11;
                    verba.Valor12 = valor.Valor12;
                    verba.ValorTotal = valor.ValorTotal;
                }
                // Subordinate lines are pushed so the walk reaches the whole tree, not just its
                // roots.
                if (verba.VerbasSubordinadas != null)
                    foreach (var subordinada in verba.VerbasSubordinadas) pendentes.Push(subordinada);
            }
            return budget;
        }
    }
}
