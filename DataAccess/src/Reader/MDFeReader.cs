/*
 * Builds the full detail of one manifest, or null when no manifest has the given id. The manifest
 * row is read first, and every related part is then read with its own query: invoices, CT-e,
 * drivers, vehicles and the two municipalities. Municipalities are resolved by ConsultaMunicipio,
 * which runs one query per call. It is called for origin and destination, and once per CT-e after
 * the CT-e rows are already in memory, so a manifest with n CT-e costs n extra municipality
 * queries. Each child list comes back empty, never null, when the manifest has no rows of that
 * kind.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads an electronic cargo manifest (MDF-e) with its municipalities of origin and destination,
    /// the invoices and transport bills (CT-e) it carries, its drivers and its vehicles.
    /// </summary>
    public class MDFeReader : BasicReader
    {
        /// <summary>
        /// Reads the manifest row and its related rows by id. The child queries are only built and
        /// run after the null check, so an unknown id costs a single query.
        /// </summary>
        public MDFeDTO ConsultaMDFe(int idMDFe)
        {
            // FirstOrDefault yields null when no row has this id, which the next check turns into
            // a null result.
            var mdfe = Db.GetTable<MDFeEntity>().FirstOrDefault(m => m.Id == idMDFe);
            if (mdfe == null)
                return null;

            // Each child list has its own ordering so that repeated reads list rows the same way:
            // invoices by Id, CT-e by NumeroDoCTe, drivers and vehicles by the Id of their link
            // row. Each invoice's MunicipioDeDescarga is built only from the name and IBGE code
            // stored on the invoice row, so it has no Id or state, unlike the municipalities from
            // ConsultaMunicipio. UnidadesDeTransporte is always an empty list here. The CT-e rows
            // are materialised by ToList before Select, so ConsultaMunicipio runs in memory once
            // per CT-e. Drivers use an inner join, so a link whose driver row is missing is left
            // out.
            return new MDFeDTO
            {
                Id = mdfe.Id,
                TimeStamp = mdfe.TimeStamp,
                IdEmpresa = mdfe.IdEmpresa,
                IdInscricaoEstadual = mdfe.IdInscricaoEstadual,
                Ambiente = mdfe.Ambiente,
                SituacaoMDFe = mdfe.SituacaoMDFe,
                NumeroReciboSefaz = mdfe.NumeroReciboSefaz,
                ChaveDeAcesso = mdfe.ChaveDeAcesso,
                NumeroProtocoloAutorizacao = mdfe.NumeroProtocoloAutorizacao,
                CodigoDaUFDoEmitente = mdfe.CodigoDaUFDoEmitente,
                TipoDoEmitente = mdfe.TipoDoEmitente,
                TipoDoTransportador = mdfe.TipoDoTransportador,
                ModeloDoManifesto = mdfe.ModeloDoManifesto,
                SerieDoManifesto = mdfe.SerieDoManifesto,
                NumeroDoManifesto = mdfe.NumeroDoManifesto,
                CodigoDoManifesto = mdfe.CodigoDoManifesto,
                DigitoVerificadorDoManifesto = mdfe.DigitoVerificadorDoManifesto,
                Modal = mdfe.Modal,
                DataDeEmissao = mdfe.DataDeEmissao,
                TipoDeEmissao = mdfe.TipoDeEmissao,
                ProcessoDeEmissao = mdfe.ProcessoDeEmissao,
                VersaoDoProcessoDeEmissao = mdfe.VersaoDoProcessoDeEmissao,
                VersaoModal = mdfe.VersaoModal,
                IsTransportadorTerceirizado = mdfe.IsTransportadorTerceirizado,
                Ciot = mdfe.Ciot,
                CpfResponsavelCiot = mdfe.CpfResponsavelCiot,
                CnpjResponsavelCiot = mdfe.CnpjResponsavelCiot,
                CpfContratante = mdfe.CpfContratante,
                CnpjContratante = mdfe.CnpjContratante,
                CodigoAgendamentoPorto = mdfe.CodigoAgendamentoPorto,
                SiglasDasUFsDoPercurso = mdfe.SiglasDasUFsDoPercurso,
                InfoAdicionaisFisco = mdfe.InfoAdicionaisFisco,
                InfoComplementaresContribuinte = mdfe.InfoComplementaresContribuinte,
                ArquivoXml = mdfe.ArquivoXml,
                MunicipioDeOrigem = ConsultaMunicipio(mdfe.IdMunicipioDeOrigem),
                MunicipioDeDestino = ConsultaMunicipio(mdfe.IdMunicipioDeDestino),
                NotasFiscais = Db.GetTable<NotaFiscalDeMDFeEntity>().Where(n => n.IdMDFe == mdfe.Id).OrderBy(n => n.Id).ToList()
                    .Select(n => new MDFeDTO.NotaFiscal
                    {
                        Id = n.Id,
                        IdMDFe = n.IdMDFe,
                        IdNotaFiscalDeSaida = n.IdNotaFiscalDeSaida,
                        IdNotaFiscalDeEntrada = n.IdNotaFiscalDeEntrada,
                        ChaveDeAcesso = n.ChaveDeAcesso,
                        NumeroNotaFiscal = n.NumeroNotaFiscal,
                        SerieNotaFiscal = n.SerieNotaFiscal,
                        DataDeEmissao = n.DataDeEmissao,
                        Quantidade = n.Quantidade,
                        Valor = n.Valor,
                        DescricaoProdutoPredominante = n.DescricaoProdutoPredominante,
                        QuantidadeProdutoPredominante = n.QuantidadeProdutoPredominante,
                        GtinProdutoPredominante = n.GtinProdutoPredominante,
                        NcmProdutoPredominante = n.NcmProdutoPredominante,
                        CepCarregamento = n.CepCarregamento,
                        CepDescarregamento = n.CepDescarregamento,
                        MunicipioDeDescarga = new MDFeDTO.MunicipioDTO { Nome = n.NomeDoMunicipioDescarga, CodigoIbge = n.CodigoDoMunicipioDescarga },
                        UnidadesDeTransporte = new List<MDFeDTO.UnidadeDeTransporte>()
                    }).ToList(),
                CTes = Db.GetTable<CTeEntity>().Where(c => c.IdMDFe == mdfe.Id).OrderBy(c => c.NumeroDoCTe).ToList()
                    .Select(c => new MDFeDTO.CTe
                    {
                        IdCTe = c.Id,
                        IdMDFe = c.IdMDFe,
                        DataDeEmissao = c.DataDeEmissao,
                        Numero = c.NumeroDoCTe,
                        ChaveDeAcesso = c.ChaveDeAcesso,
                        MunicipioDeDescarga = ConsultaMunicipio(c.IdMunicipioFim),
                        QuantidadeDeCarga = 0,
                        ValorDaCarga = c.ValorTotalDaCarga
                    }).ToList(),
                Condutores = (from c in Db.GetTable<CondutorDeMDFeEntity>()
                              join condutor in Db.GetTable<CondutorEntity>() on c.IdCondutor equals condutor.Id
                              where c.IdMDFe == mdfe.Id
                              orderby c.Id
                              select new MDFeDTO.Condutor { Id = c.Id, IdMDFe = c.IdMDFe, IdCondutor = c.IdCondutor, Cpf = condutor.Cpf, Nome = condutor.Nome }).ToList(),
                Veiculos = (from v in Db.GetTable<VeiculoDeMDFeEntity>()
                            join veiculo in Db.GetTable<VeiculoEntity>() on v.IdVeiculo equals veiculo.Id
                            join uf in Db.GetTable<UnidadeDaFederacaoEntity>() on veiculo.IdUnidadeDaFederacao equals uf.Id into ufs
                            from uf in ufs.DefaultIfEmpty()
                            join proprietario in Db.GetTable<ProprietarioDeVeiculoEntity>() on v.IdProprietario equals proprietario.Id into proprietarios
                            from proprietario in proprietarios.DefaultIfEmpty()
                            where v.IdMDFe == mdfe.Id
                            orderby v.Id
                            select new MDFeDTO.Veiculo
                            {
                                // The vehicle row itself is an inner join, so a link with no
                                // vehicle is dropped. The state and the owner are left joins, so a
                                // vehicle stays in the list without them, and SiglaDaUF or
                                // NomeDoProprietario come back null.
                                Id = v.Id,
                                IdMDFe = v.IdMDFe,
                                IdVeiculo = v.IdVeiculo,
                                IdProprietario = v.IdProprietario,
                                IdUnidadeDaFederacao = veiculo.IdUnidadeDaFederacao,
                                IsVeiculoDeTracao = veiculo.IsVeiculoDeTracao,
                                Placa = veiculo.Placa,
                                Renavam = veiculo.Renavam,
                                Tara = veiculo.Tara,
                                CapacidadeKg = veiculo.CapacidadeKg,
                                CapacidadeM3 = veiculo.CapacidadeM3,
                                TipoDeRodado = veiculo.TipoDeRodado,
                                TipoDeCarroceria = veiculo.TipoDeCarroceria,
                                NomeDoProprietario = proprietario.Nome,
                                SiglaDaUF = uf.Sigla
                            }).ToList()
            };
        }

        /// <summary>
        /// Resolves a municipality with its state. Returns null for a null id, for an id with no
        /// municipality, or for a municipality whose IdEstado has no state row, because of the
        /// inner join.
        /// </summary>
        private MDFeDTO.MunicipioDTO ConsultaMunicipio(int? idMunicipio)
        {
            // A null id returns early without touching the database, which is the case for a
            // manifest or CT-e with no municipality set.
            if (!idMunicipio.HasValue)
                return null;
            // FirstOrDefault turns "no match" into null instead of throwing.
            return (from municipio in Db.GetTable<MunicipioEntity>()
                    join uf in Db.GetTable<UnidadeDaFederacaoEntity>() on municipio.IdEstado equals uf.Id
                    where municipio.Id == idMunicipio.Value
                    select new MDFeDTO.MunicipioDTO
                    {
                        Id = municipio.Id,
                        Nome = municipio.Nome,
                        CodigoIbge = municipio.CodigoIBGE,
                        UnidadeDaFederacao = new MDFeDTO.UnidadeDaFederacaoDTO { Id = uf.Id, Sigla = uf.Sigla }
                    }).FirstOrDefault();
        }
    }
}
