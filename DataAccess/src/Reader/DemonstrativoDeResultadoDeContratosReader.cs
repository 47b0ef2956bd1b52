/*
 * Reports the realised result of service contracts for a period in two queries and an in-memory
 * join. The first query sums the postings linked to contracts per contract and DRE group. The
 * second loads the contracts that had any such postings, with their client. Each contract's groups
 * and its result are then both taken from that same summed list by contract id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DemonstrativoDeResultadoDeContratosReader : BasicReader
    {
        /// <summary>
        /// The realised postings tied to service contracts (vínculo "Contrato de serviços") dated in
        /// the period, in the chosen companies and contracts (each list limits only when it has ids),
        /// summed per contract by the DRE group of their accounts (shown by the group's nature:
        /// revenues as credits less debits, the rest as debits less credits); the result is credits
        /// less debits of them all.
        /// </summary>
        public DemonstrativoDeResultadoDeContratosDTO MontaDemonstrativo(FiltroDoDemonstrativoDeResultadoDeContratosDTO filtro)
        {
            // A null id list becomes empty, and an empty list turns its filter off through the
            // flags below rather than excluding every row.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var idsContratos = filtro.IdsContratos ?? new List<int>();
            bool todasEmpresas = !idsEmpresas.Any(), todosContratos = !idsContratos.Any();
            var inicio = filtro.DataInicial.Date;
            // The end is exclusive and set to the next midnight, so a final date of 31/03 at any
            // hour still takes every posting dated 31/03.
            var fim = filtro.DataFinal.Date.AddDays(1);

            // A posting adds its value when its nature is CREDITO and subtracts it otherwise.
            // Entries or postings flagged as forecasts are left out. The IdVinculo null check is
            // what makes the later .Value reads valid.
            var valores = (from partida in Db.GetTable<PartidaContabilEntity>()
                           join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                           join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                           where partida.TipoDeVinculo == "Contrato de serviços" && partida.IdVinculo != null
                                 && lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fim
                                 && !lancamento.IsPrevisao && !partida.IsPrevisao
                                 && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                                 && (todosContratos || idsContratos.Contains(partida.IdVinculo.Value))
                           group partida by new { IdContrato = partida.IdVinculo.Value, conta.GrupoDoDRE } into g
                           select new { g.Key.IdContrato, g.Key.GrupoDoDRE, CreditoMenosDebito = g.Sum(p => p.Natureza == "CREDITO" ? p.Valor : -p.Valor) }).ToList();

            // Only contracts with at least one summed row are loaded, so a contract without
            // postings in the period never appears.
            var idsComValores = valores.Select(v => v.IdContrato).Distinct().ToList();
            // The left join keeps a contract whose client is not found, with no client name.
            var contratos = (from contrato in Db.GetTable<ContratoDeServicosEntity>()
                             join cliente in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdCliente equals cliente.Id into clientes
                             from cliente in clientes.DefaultIfEmpty()
                             where idsComValores.Contains(contrato.Id)
                             orderby contrato.NumeroContrato
                             select new { contrato.Id, contrato.NumeroContrato, contrato.NomeDoProjeto, NomeDoCliente = cliente.Nome }).ToList();
            // Groups in this list keep credits less debits and every other group is negated. A
            // cost group summing -300 is therefore shown as 300, while the contract's Resultado
            // still adds -300.
            var receitas = new List<string> { "RECEITA BRUTA", "RECEITAS NÃO OPERACIONAIS" };

            return new DemonstrativoDeResultadoDeContratosDTO
            {
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                Contratos = contratos.Select(c => new DemonstrativoDeResultadoDeContratosDTO.Contrato
                {
                    IdContrato = c.Id,
                    NumeroContrato = c.NumeroContrato,
                    NomeDoProjeto = c.NomeDoProjeto,
                    NomeDoCliente = c.NomeDoCliente,
                    Grupos = valores.Where(v => v.IdContrato == c.Id).OrderBy(v => v.GrupoDoDRE)
                        .Select(v => new DemonstrativoDeResultadoDeContratosDTO.Grupo
                        {
                            GrupoDoDRE = v.GrupoDoDRE,
                            Valor = receitas.Contains(v.GrupoDoDRE) ? v.CreditoMenosDebito : -v.CreditoMenosDebito
                        }).ToList(),
                    Resultado = valores.Where(v => v.IdContrato == c.Id).Sum(v => v.CreditoMenosDebito)
                }).ToList()
            };
        }
    }
}
