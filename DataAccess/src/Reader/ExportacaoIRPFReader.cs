/*
 * Reads a company's IRPF entry exports: a list of all of them for display, and the latest one with
 * the lines of its stored file. Both use the same inner join to the company and the same
 * newest-first order, with Id breaking ties. So the latest export is the one that heads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The exports of IRPF entries made for a company.
    /// </summary>
    public class ExportacaoIRPFReader : BasicReader
    {
        /// <summary>
        /// The company's exports, newest first, normalised for the client.
        /// </summary>
        public ExportacoesIRPFDTO ListaExportacoes(int idEmpresa)
        {
            // An export whose company row is missing is left out. Rows are loaded first and shaped
            // in memory, where a null accounting system name becomes an empty string and the
            // period is built from the two dates.
            var itens = (from exportacao in Db.GetTable<ExportacaoIRPFEntity>()
                         join empresa in Db.GetTable<EmpresaEntity>() on exportacao.IdEmpresa equals empresa.Id
                         where exportacao.IdEmpresa == idEmpresa
                         orderby exportacao.DataDeRealizacao descending, exportacao.Id descending
                         select new { exportacao, empresa.Nome }).ToList()
                        .Select(e => new ExportacoesIRPFDTO.Item
                        {
                            Id = e.exportacao.Id,
                            DataDeRealizacao = e.exportacao.DataDeRealizacao,
                            IdEmpresa = e.exportacao.IdEmpresa,
                            NomeDaEmpresa = e.Nome,
                            NomeDoSistemaDeContabilidade = e.exportacao.SistemaDeContabilidade ?? "",
                            Periodo = new PeriodoDTO(e.exportacao.DataInicial, e.exportacao.DataFinal),
                            NumeroDeLancamentos = e.exportacao.NumeroDeLancamentos,
                            ValorTotal = e.exportacao.ValorTotal
                        }).ToList();
            var exportacoes = new ExportacoesIRPFDTO { Itens = itens };
            exportacoes.Normaliza();
            return exportacoes;
        }

        /// <summary>
        /// The company's latest export with its file's lines, or null.
        /// </summary>
        public ExportacaoIRPFDTO ConsultaUltimaExportacao(int idEmpresa)
        {
            // Takes the first row of that order inside the database, so only one export is read.
            var ultima = (from exportacao in Db.GetTable<ExportacaoIRPFEntity>()
                          join empresa in Db.GetTable<EmpresaEntity>() on exportacao.IdEmpresa equals empresa.Id
                          where exportacao.IdEmpresa == idEmpresa
                          orderby exportacao.DataDeRealizacao descending, exportacao.Id descending
                          select new { exportacao, empresa.Nome }).FirstOrDefault();
            if (ultima == null) return null;
            return new ExportacaoIRPFDTO
            {
                Id = ultima.exportacao.Id,
                IdEmpresa = ultima.exportacao.IdEmpresa,
                NomeDaEmpresa = ultima.Nome,
                DataDeRealizacao = ultima.exportacao.DataDeRealizacao,
                DataInicial = ultima.exportacao.DataInicial,
                DataFinal = ultima.exportacao.DataFinal,
                SistemaDeContabilidade = ultima.exportacao.SistemaDeContabilidade,
                NumeroDeLancamentos = ultima.exportacao.NumeroDeLancamentos,
                ValorTotal = ultima.exportacao.ValorTotal,
                NomeDoUsuario = ultima.exportacao.NomeDoUsuario,
                Lancamentos = string.IsNullOrEmpty(ultima.exportacao.Arquivo) ? new List<string>() : ultima.exportacao.Arquivo.Split(new[] { "\r\n" }, StringSplitOptions.None).ToList()
            };
        }
    }
}
