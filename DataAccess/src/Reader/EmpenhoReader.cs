/*
 * Lists a company's commitments (empenhos) that are in force today, in number order. After the
 * list query, each commitment is given the totals of the orders and invoices charged to it. These
 * totals come from a separate EmpenhoRepository call made once per commitment.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class EmpenhoReader : BasicReader
    {
        /// <summary>
        /// The company's commitments in force today, by number, each with the orders and invoices
        /// charged to it (EmpenhoRepository.ConsultaSumarioDeCompras).
        /// </summary>
        public List<EmpenhoDTO> ListaEmpenhosVigentes(int idEmpresa)
        {
            // Today has a zero time part, and both bounds below are inclusive. A commitment whose
            // term starts or ends today is therefore in force.
            var hoje = DateTime.Today;
            // Left join to the company only supplies NomeDaEmpresa, which is null if the company
            // row is missing. The company filter uses the commitment's own IdEmpresa.
            var empenhos = (from empenho in Db.GetTable<EmpenhoEntity>()
                            join empresa in Db.GetTable<EmpresaEntity>() on empenho.IdEmpresa equals empresa.Id into empresas
                            from empresa in empresas.DefaultIfEmpty()
                            where empenho.IdEmpresa == idEmpresa && empenho.DataInicioVigencia <= hoje && empenho.DataTerminoVigencia >= hoje
                            orderby empenho.NumeroEmpenho
                            select new EmpenhoDTO
                            {
                                Id = empenho.Id,
                                TimeStamp = empenho.TimeStamp,
                                IdEmpresa = empenho.IdEmpresa,
                                NumeroEmpenho = empenho.NumeroEmpenho,
                                NumeroDotacao = empenho.NumeroDotacao,
                                DataInicioVigencia = empenho.DataInicioVigencia,
                                DataTerminoVigencia = empenho.DataTerminoVigencia,
                                ValorPecas = empenho.ValorPecas,
                                ValorServicos = empenho.ValorServicos,
                                NomeDaEmpresa = empresa.Nome
                            }).ToList();
            // One repository instance serves every commitment in the loop.
            var repositorio = new EmpenhoRepository();
            // Each commitment costs one more ConsultaSumarioDeCompras call, so 20 commitments mean
            // 20 calls after the list query.
            foreach (var empenho in empenhos)
            {
                var sumario = repositorio.ConsultaSumarioDeCompras(empenho.Id);
                // Copies the four order and invoice totals. ValorPecas and ValorServicos stay the
                // commitment's own amounts, so the two sets can be compared side by side.
                empenho.ValorOrdensPecas = sumario.ValorOrdensPecas;
                empenho.ValorOrdensServicos = sumario.ValorOrdensServicos;
                empenho.ValorNotasPecas = sumario.ValorNotasPecas;
                empenho.ValorNotasServicos = sumario.ValorNotasServicos;
            }
            return empenhos;
        }
    }
}
