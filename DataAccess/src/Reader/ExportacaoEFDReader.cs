/*
 * Supplies the data for EFD tax bookkeeping files: the list of files already made for a company,
 * and the invoices of one state registration in a period. Issued and received invoices come from
 * separate tables through two queries that project into the same Documento shape, with indicators
 * giving their direction. The two lists are then merged and sorted in memory. The list of exports
 * passes through the DTO's Normaliza before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The digital tax bookkeeping (EFD) files made for a company.
    /// </summary>
    public class ExportacaoEFDReader : BasicReader
    {
        /// <summary>
        /// The company's EFD files, newest first, with the state registrations and company they
        /// name.
        /// </summary>
        public ExportacoesEFDDTO ListaExportacoes(int idEmpresa)
        {
            // Inner joins leave out any export whose company or state registration row is missing.
            // Rows are read with ToList first and shaped into items in memory, where the
            // PeriodoDTO is built from the export's dates.
            var itens = (from exportacao in Db.GetTable<ExportacaoEFDEntity>()
                         join empresa in Db.GetTable<EmpresaEntity>() on exportacao.IdEmpresa equals empresa.Id
                         join inscricao in Db.GetTable<InscricaoEstadualEntity>() on exportacao.IdInscricaoEstadual equals inscricao.Id
                         where exportacao.IdEmpresa == idEmpresa
                         orderby exportacao.DataDeRealizacao descending, exportacao.Id descending
                         select new { exportacao, empresa.RazaoSocial, inscricao.Numero }).ToList()
                        .Select(e => new ExportacoesEFDDTO.Item
                        {
                            Id = e.exportacao.Id,
                            DataDeRealizacao = e.exportacao.DataDeRealizacao,
                            CodigoFinalidade = e.exportacao.CodigoFinalidade,
                            IdInscricaoEstadual = e.exportacao.IdInscricaoEstadual,
                            IdEmpresa = e.exportacao.IdEmpresa,
                            Periodo = new PeriodoDTO(e.exportacao.DataInicial, e.exportacao.DataFinal),
                            NumeroInscricaoEstadual = e.Numero,
                            RazaoSocialEmpresa = e.RazaoSocial
                        }).ToList();
            var exportacoes = new ExportacoesEFDDTO { Itens = itens };
            exportacoes.Normaliza();
            return exportacoes;
        }

        /// <summary>
        /// The invoices the registration issued (by issue date) and received (by entry date) in the
        /// period, in date order.
        /// </summary>
        public List<ExportacaoEFDDTO.Documento> ListaDocumentos(int idInscricaoEstadual, DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            // The upper bound is an exclusive midnight after the last day, so invoices stamped at
            // any hour of the final day are included: a final date of day D at 18:00 yields D+1 at
            // 00:00.
            var fimExclusivo = dataFinal.Date.AddDays(1);
            // Issued invoices are chosen by issue date, with operation indicator 1, emitter
            // indicator 0, the client as participant, and model always 55. The municipality is a
            // left join, so a client without one still appears with no IBGE code, while a missing
            // client row drops the invoice. A legal-entity client gives a CNPJ and no CPF, and any
            // other client the reverse.
            var saidas = (from nota in Db.GetTable<NotaFiscalDeSaidaEntity>()
                          join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                          join municipio in Db.GetTable<MunicipioEntity>() on cliente.IdMunicipio equals municipio.Id into municipios
                          from municipio in municipios.DefaultIfEmpty()
                          where nota.IdInscricaoEstadual == idInscricaoEstadual && nota.DataDeEmissao >= inicio && nota.DataDeEmissao < fimExclusivo
                          select new ExportacaoEFDDTO.Documento
                          {
                              IndicadorDeOperacao = 1,
                              IndicadorDeEmitente = 0,
                              IdParticipante = cliente.Id,
                              NomeDoParticipante = cliente.Nome,
                              CnpjDoParticipante = cliente.Juridica ? cliente.Cnpj : null,
                              CpfDoParticipante = cliente.Juridica ? null : cliente.Cpf,
                              InscricaoEstadualDoParticipante = cliente.InscricaoEstadual,
                              CodigoIbgeDoParticipante = municipio.CodigoIBGE,
                              Modelo = "55",
                              Serie = nota.SerieNotaFiscal,
                              Numero = nota.NumeroNotaFiscal,
                              ChaveDeAcesso = nota.ChaveDeAcesso,
                              DataDeEmissao = nota.DataDeEmissao,
                              DataDeEntradaSaida = nota.DataDeSaida,
                              ValorDoDocumento = nota.ValorLiquido,
                              ValorDoDesconto = nota.ValorAcrescimosEDescontos < 0 ? -nota.ValorAcrescimosEDescontos : 0,
                              ValorDasMercadorias = nota.ValorTotalDosProdutos
                          }).ToList();
            // Received invoices are chosen by entry date, with operation 0, emitter 1, the
            // supplier as participant, and the same CNPJ/CPF rule. The model comes from the
            // invoice's ICMS document code and falls back to 55 when that is null. The number is
            // turned into text to fit the shared Numero field.
            var entradas = (from nota in Db.GetTable<NotaFiscalDeCompraEntity>()
                            join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on nota.IdFornecedor equals fornecedor.Id
                            join municipio in Db.GetTable<MunicipioEntity>() on fornecedor.IdMunicipio equals municipio.Id into municipios
                            from municipio in municipios.DefaultIfEmpty()
                            where nota.IdInscricaoEstadual == idInscricaoEstadual && nota.DataDeEntrada >= inicio && nota.DataDeEntrada < fimExclusivo
                            select new ExportacaoEFDDTO.Documento
                            {
                                IndicadorDeOperacao = 0,
                                IndicadorDeEmitente = 1,
                                IdParticipante = fornecedor.Id,
                                NomeDoParticipante = fornecedor.Nome,
                                CnpjDoParticipante = fornecedor.Juridica ? fornecedor.Cnpj : null,
                                CpfDoParticipante = fornecedor.Juridica ? null : fornecedor.Cpf,
                                InscricaoEstadualDoParticipante = fornecedor.InscricaoEstadual,
                                CodigoIbgeDoParticipante = municipio.CodigoIBGE,
                                Modelo = nota.CodigoDocumentoFiscalIcms ?? "55",
                                Serie = nota.SerieNotaFiscal,
                                Numero = nota.NumeroNotaFiscal.ToString(),
                                ChaveDeAcesso = nota.ChaveDeAcesso,
                                DataDeEmissao = nota.DataDeEmissao,
                                DataDeEntradaSaida = nota.DataDeEntrada,
                                ValorDoDocumento = nota.ValorLiquido,
                                ValorDoDesconto = nota.ValorDoDesconto,
                                ValorDasMercadorias = nota.ValorTotalDosProdutos
                            }).ToList();
            // Issued invoices sort by their exit date and received ones by their entry date, both
            // held in DataDeEntradaSaida. Ties fall to Numero compared as text, so 10 comes before
            // 9.
            return saidas.Concat(entradas).OrderBy(d => d.DataDeEntradaSaida).ThenBy(d => d.Numero).ToList();
        }
    }
}
