/*
 * Assembles the IRPF journal. It asks LancamentoIRPFReader for the entries between both dates of
 * the filter, then fills in each posting's account code and name from one in-memory dictionary of
 * all IRPF accounts.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The IRPF journal of a period: the entries of the chosen companies (all when none) in date
    /// order, each with its postings and their accounts.
    /// </summary>
    public class LivroDiarioIRPFReader : BasicReader
    {
        public LivroDiarioIRPFDTO MontaLivroDiario(FiltroDoLivroDiarioIRPFDTO filtro)
        {
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            // Both flags are set, so both the start date and the end date bound the search.
            var lancamentos = new LancamentoIRPFReader().ListaLancamentos(new FiltroDeLancamentosIRPFDTO
            {
                IsConsiderarDataInicial = true,
                DataInicial = filtro.DataInicial,
                IsConsiderarDataFinal = true,
                DataFinal = filtro.DataFinal,
                IdsEmpresas = idsEmpresas
            });
            // The whole account table is loaded once, so each posting needs no query of its own.
            var contas = Db.GetTable<ContaIRPFEntity>().ToDictionary(c => c.Id);
            foreach (var partida in lancamentos.SelectMany(l => l.Partidas))
            {
                // A posting whose account id is not in the table keeps its code and name unset.
                if (!contas.ContainsKey(partida.IdContaIRPF)) continue;
                var conta = contas[partida.IdContaIRPF];
                partida.CodigoReduzidoDaConta = conta.CodigoReduzido;
                partida.NomeDaConta = conta.Nome;
            }
            return new LivroDiarioIRPFDTO
            {
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                Lancamentos = lancamentos
            };
        }
    }
}
