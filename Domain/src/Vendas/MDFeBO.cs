/*
 * Holds one transport manifest's header data, a status string and its child records, and keeps
 * those children in step with it. Atualiza rebuilds the whole object from an MDFeDTO: it copies
 * the scalar fields, then empties each child collection and refills it with new objects through
 * the Adiciona methods. Each Adiciona method stamps the parent's Id and repository on the child
 * and subscribes the child's handler to the parent's PropertyChanged, so a later "Id" or
 * "Repositorio" change reaches the child. NotaFiscal does the same for its UnidadesDeTransporte.
 * The Registra methods move SituacaoMDFe between fixed strings, and the Is properties read those
 * strings back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.Vendas
{
    /// <summary>
    /// Aggregate root: the four child lists and the two optional parts are reached and changed only
    /// through this class's Adiciona and Remove methods, which keep the event subscriptions paired
    /// with list membership.
    /// </summary>
    public class MDFeBO : BasicBO
    {
        /// <summary>
        /// Backing id for the lazily loaded state registration; 0 means none is set.
        /// </summary>
        private int    idInscricaoEstadual;
        /// <summary>
        /// Cache for the InscricaoEstadual getter. It is null until first read and is reset
        /// whenever the id changes.
        /// </summary>
        private InscricaoEstadualBO inscricaoEstadual;

        public int  IdEmpresa                     { get; set; }
        public int  IdInscricaoEstadual           { get { return idInscricaoEstadual; }
                                                    // Assigning the same id returns early, so the cached
                                                    // registration survives and no notification fires;
                                                    // for example, setting 5 while it is already 5 does
                                                    // nothing.
                                                    set { if (idInscricaoEstadual == value) return;
                                                          idInscricaoEstadual = value;
                                                          // Clearing the cache makes the next
                                                          // InscricaoEstadual read load the registration for
                                                          // the new id, not the old one; for example, changing
                                                          // 5 to 7 drops the cached object for 5.
                                                          inscricaoEstadual = null;
                                                          Notifica(x => x.InscricaoEstadual);
                                                          Notifica(x => x.IdInscricaoEstadual); } }
        public string Ambiente                    { get; set; }
        public string SituacaoMDFe                { get; set; }
        public string NumeroReciboSefaz           { get; set; }
        public string ChaveDeAcesso               { get; set; }
        public string NumeroProtocoloAutorizacao  { get; set; }
        public string CodigoDaUFDoEmitente        { get; set; }
        public int    TipoDoEmitente              { get; set; }
        public int    TipoDoTransportador         { get; set; }
        public int    ModeloDoManifesto           { get; set; }
        public string SerieDoManifesto            { get; set; }
        public string NumeroDoManifesto           { get; set; }
        public string CodigoDoManifesto           { get; set; }
        public string DigitoVerificadorDoManifesto{ get; set; }
        public int    Modal                       { get; set; }
        public DateTime DataDeEmissao             { get; set; }
        public int    TipoDeEmissao               { get; set; }
        public int    ProcessoDeEmissao           { get; set; }
        public string VersaoDoProcessoDeEmissao   { get; set; }
        public int    IdMunicipioOrigem           { get; set; }
        public int    idMunicipioDestino          { get; set; }
        public string SiglasDasUFsDoPercurso      { get; set; }
        public string VersaoModal                 { get; set; }
        public bool   IsTransportadorTerceirizado { get; set; }
        public string Ciot                        { get; set; }
        public string CpfResponsavelCiot          { get; set; }
        public string CnpjResponsavelCiot         { get; set; }
        public string CpfContratante              { get; set; }
        public string CnpjContratante             { get; set; }
        public string CodigoAgendamentoPorto      { get; set; }
        public string InfoAdicionaisFisco         { get; set; }
        public string InfoComplementaresContribuinte { get; set; }
        public string ArquivoXml                  { get; set; }
        /// <summary>
        /// These child lists are get-only, so the list instances never change; Atualiza empties and
        /// refills them in place.
        /// </summary>
        public List<NotaFiscal>  NotasFiscais { get; } = new List<NotaFiscal>();
        public List<CTe>         CTes         { get; } = new List<CTe>();
        public List<Condutor>    Condutores   { get; } = new List<Condutor>();
        public List<Veiculo>     Veiculos     { get; } = new List<Veiculo>();
        public Seguro            InfoSeguro              { get; set; }
        public ProdutoPredominante InfoProdutoPredominante { get; set; }

        /// <summary>
        /// Exact, case-sensitive match on the accented word, so "Producao" or "produção" gives
        /// false.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public bool IsAmbienteProducao => Ambiente == "Produção";
        /// <summary>
        /// Each status check compares SituacaoMDFe with one literal. After RegistraAutorizacaoDeUso
        /// this is true; after a later RegistraCancelamento it turns false and IsCancelado turns
        /// true.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public bool IsAutorizado       => SituacaoMDFe == "Autorizado";
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public bool IsEncerrado        => SituacaoMDFe == "Encerrado";
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public bool IsCancelado        => SituacaoMDFe == "Cancelado";

        /// <summary>
        /// Lazy load: an id of 0 gives null, a cached object is returned as is, and otherwise the
        /// repository is queried once and the result is cached.
        /// </summary>
        public InscricaoEstadualBO InscricaoEstadual    { get {
                                                                if (idInscricaoEstadual == 0)   return null;
                                                                if (inscricaoEstadual != null) return inscricaoEstadual;
                                                                inscricaoEstadual = repositorio.InscricoesEstaduais.Consulta(idInscricaoEstadual);
                                                                // A non-zero id that the repository cannot resolve
                                                                // throws instead of returning null, so callers can
                                                                // tell "none set" (null) apart from "set but
                                                                // missing" (exception).
                                                                if (inscricaoEstadual == null)        throw new Exception("Inscrição estadual não encontrada!");
                                                                // Keeps any repository the loaded object already
                                                                // carries and gives it this one only when it has
                                                                // none.
                                                                inscricaoEstadual.Repositorio = inscricaoEstadual.Repositorio ?? repositorio;
                                                                return inscricaoEstadual; } }

        /// <summary>
        /// Adds the invoice, then ties it to this manifest: it copies the current Id (0 on an
        /// unsaved manifest), shares the repository, and subscribes its handler so a later Id
        /// change updates IdMDFe.
        /// </summary>
        public void AdicionaNotaFiscal(NotaFiscal notaFiscal)
        {
            NotasFiscais.Add(notaFiscal);
            notaFiscal.IdMDFe      = Id;
            notaFiscal.Repositorio = repositorio;
            // Without this subscription, an invoice added before the manifest receives its Id
            // would keep the stale IdMDFe.
            PropertyChanged       += notaFiscal.MDFeChanged;
        }
        public void AdicionaNotasFiscais(IEnumerable<NotaFiscal> notasFiscais)
        {
            foreach (var notaFiscal in notasFiscais)
            {
                AdicionaNotaFiscal(notaFiscal);
            }
        }
        /// <summary>
        /// Detaches the invoice by removing it from the list and unsubscribing its handler. Any
        /// exception is caught and discarded, so the loops in RemoveNotasFiscais and Atualiza keep
        /// going.
        /// </summary>
        public void RemoveNotaFiscal(NotaFiscal notaFiscal)
        {
            try
            {
                NotasFiscais.Remove(notaFiscal);
                PropertyChanged -= notaFiscal.MDFeChanged;
            }
            catch
            {
                // ignored
            }
        }
        public void RemoveNotasFiscais(IEnumerable<NotaFiscal> notasFiscais)
        {
            foreach (var notaFiscal in notasFiscais)
            {
                RemoveNotaFiscal(notaFiscal);
            }
        }
        public void AdicionaCondutor(Condutor condutor)
        {
            Condutores.Add(condutor);
            condutor.IdMDFe   = Id;
            condutor.Repositorio = repositorio;
            PropertyChanged += condutor.MDFeChanged;
        }
        public void AdicionaCondutores(IEnumerable<Condutor> condutores)
        {
            foreach (var condutor in condutores)
            {
                AdicionaCondutor(condutor);
            }
        }
        public void AdicionaVeiculo(Veiculo veiculo)
        {
            Veiculos.Add(veiculo);
            veiculo.IdMDFe   = Id;
            veiculo.Repositorio = repositorio;
            PropertyChanged += veiculo.MDFeChanged;
        }
        public void AdicionaVeiculos(IEnumerable<Veiculo> veiculos)
        {
            foreach (var veiculo in veiculos)
            {
                AdicionaVeiculo(veiculo);
            }
        }
        /// <summary>
        /// Unlike the list children, this replaces the single predominant-product slot. A null
        /// argument changes nothing, so the existing product stays.
        /// </summary>
        public void AdicionaProdutoPredominante(ProdutoPredominante produtoPredominante)
        {
            if (produtoPredominante == null) return;
            InfoProdutoPredominante       = produtoPredominante;
            produtoPredominante.IdMDFe    = Id;
            produtoPredominante.Repositorio = repositorio;
            PropertyChanged               += produtoPredominante.MDFeChanged;
        }
        public void RemoveVeiculo(Veiculo veiculo)
        {
            try
            {
                Veiculos.Remove(veiculo);
                PropertyChanged -= veiculo.MDFeChanged;
            }
            catch
            {
                // ignored
            }
        }
        public void RemoveVeiculos(IEnumerable<Veiculo> veiculos)
        {
            foreach (var veiculo in veiculos)
            {
                RemoveVeiculo(veiculo);
            }
        }
        public void RemoveCondutor(Condutor condutor)
        {
            try
            {
                Condutores.Remove(condutor);
                PropertyChanged -= condutor.MDFeChanged;
            }
            catch
            {
                // ignored
            }
        }
        public void RemoveCondutores(IEnumerable<Condutor> condutores)
        {
            foreach (var condutor in condutores)
            {
                RemoveCondutor(condutor);
            }
        }
        /// <summary>
        /// The handler is unsubscribed before the reference is cleared, because once the property
        /// is null there is no object left to detach.
        /// </summary>
        public void RemoveProdutoPredominante()
        {
            try
            {
                if (InfoProdutoPredominante == null) return;
                PropertyChanged -= InfoProdutoPredominante.MDFeChanged;
                InfoProdutoPredominante = null;
            }
            catch
            {
                // ignored
            }
        }
        /// <summary>
        /// CTe has no MDFeChanged handler, so nothing is subscribed here. IdMDFe is copied only
        /// once, at add time, and does not follow later changes to the manifest's Id.
        /// </summary>
        public void AdicionaCTe(CTe cte)
        {
            CTes.Add(cte);
            cte.IdMDFe      = Id;
            cte.Repositorio = repositorio;
        }
        public void AdicionaCTes(IEnumerable<CTe> ctes)
        {
            foreach (var cte in ctes)
            {
                AdicionaCTe(cte);
            }
        }
        public void RemoveCTe(CTe cte)
        {
            try
            {
                CTes.Remove(cte);
            }
            catch
            {
                // ignored
            }
        }
        public void RemoveCTes(IEnumerable<CTe> ctes)
        {
            foreach (var cte in ctes)
            {
                RemoveCTe(cte);
            }
        }
        /// <summary>
        /// Replaces the manifest's whole state with the DTO's. Scalars are overwritten first, then
        /// each child group is cleared and rebuilt as new objects, so no child instance from before
        /// the call stays attached.
        /// </summary>
        public  void Atualiza(MDFeDTO mdfeDTO)
        {
            Ambiente                         = mdfeDTO.Ambiente;
            ArquivoXml                       = mdfeDTO.ArquivoXml;
            ChaveDeAcesso                    = mdfeDTO.ChaveDeAcesso;
            CodigoAgendamentoPorto           = mdfeDTO.CodigoAgendamentoPorto;
            CodigoDaUFDoEmitente             = mdfeDTO.CodigoDaUFDoEmitente;
            CodigoDoManifesto                = mdfeDTO.CodigoDoManifesto;
            DataDeEmissao                    = mdfeDTO.DataDeEmissao;
            DigitoVerificadorDoManifesto     = mdfeDTO.DigitoVerificadorDoManifesto;
            IdEmpresa                        = mdfeDTO.IdEmpresa;
            // Goes through the property setter, so a changed id also drops the cached
            // registration.
            IdInscricaoEstadual              = mdfeDTO.IdInscricaoEstadual;
            // MunicipioDeOrigem and MunicipioDeDestino must be non-null in the DTO, since only
            // their Id is read here.
            IdMunicipioOrigem                = mdfeDTO.MunicipioDeOrigem.Id;
            idMunicipioDestino               = mdfeDTO.MunicipioDeDestino.Id;
            InfoAdicionaisFisco              = mdfeDTO.InfoAdicionaisFisco;
            InfoComplementaresContribuinte   = mdfeDTO.InfoComplementaresContribuinte;
            Modal                            = mdfeDTO.Modal;
            ModeloDoManifesto                = mdfeDTO.ModeloDoManifesto;
            NumeroDoManifesto                = mdfeDTO.NumeroDoManifesto;
            NumeroProtocoloAutorizacao       = mdfeDTO.NumeroProtocoloAutorizacao;
            NumeroReciboSefaz                = mdfeDTO.NumeroReciboSefaz;
            ProcessoDeEmissao                = mdfeDTO.ProcessoDeEmissao;
            SerieDoManifesto                 = mdfeDTO.SerieDoManifesto;
            SiglasDasUFsDoPercurso           = mdfeDTO.SiglasDasUFsDoPercurso;
            SituacaoMDFe                     = mdfeDTO.SituacaoMDFe;
            TimeStamp                        = mdfeDTO.TimeStamp;
            TipoDeEmissao                    = mdfeDTO.TipoDeEmissao;
            TipoDoEmitente                   = mdfeDTO.TipoDoEmitente;
            TipoDoTransportador              = mdfeDTO.TipoDoTransportador;
            VersaoDoProcessoDeEmissao        = mdfeDTO.VersaoDoProcessoDeEmissao;
            VersaoModal                      = mdfeDTO.VersaoModal;
            IsTransportadorTerceirizado      = mdfeDTO.IsTransportadorTerceirizado;
            Ciot                             = mdfeDTO.Ciot;
            CpfResponsavelCiot               = mdfeDTO.CpfResponsavelCiot;
            CnpjResponsavelCiot              = mdfeDTO.CnpjResponsavelCiot;
            CpfContratante                   = mdfeDTO.CpfContratante;
            CnpjContratante                  = mdfeDTO.CnpjContratante;
            // ToList takes a snapshot first, because removing items from NotasFiscais while
            // enumerating that same list would throw InvalidOperationException.
            RemoveNotasFiscais(NotasFiscais.ToList());
            foreach (var notaFiscal in mdfeDTO.NotasFiscais)
            {
                // Each DTO invoice becomes a new NotaFiscal. CepCarregamento and
                // CepDescarregamento come from the manifest-level predominant product and are null
                // when the DTO has none. MunicipioDeDescarga must be non-null.
                var notaFiscalBO = new NotaFiscal
                {
                    CepCarregamento            = mdfeDTO.InfoProdutoPredominante?.CepCarregamento,
                    CepDescarregamento         = mdfeDTO.InfoProdutoPredominante?.CepDescarregamento,
                    ChaveDeAcesso              = notaFiscal.ChaveDeAcesso,
                    CodigoDoMunicipioDescarga  = notaFiscal.MunicipioDeDescarga.CodigoIbge,
                    DescricaoProdutoPredominante = notaFiscal.DescricaoProdutoPredominante,
                    GtinProdutoPredominante    = notaFiscal.GtinProdutoPredominante,
                    Id                         = notaFiscal.Id,
                    IdMDFe                     = notaFiscal.IdMDFe,
                    NcmProdutoPredominante     = notaFiscal.NcmProdutoPredominante,
                    NomeDoMunicipioDescarga    = notaFiscal.MunicipioDeDescarga.Nome,
                    DataDeEmissao              = notaFiscal.DataDeEmissao,
                    IdNotaFiscalDeEntrada      = notaFiscal.IdNotaFiscalDeEntrada,
                    IdNotaFiscalDeSaida        = notaFiscal.IdNotaFiscalDeSaida,
                    NumeroNotaFiscal           = notaFiscal.NumeroNotaFiscal,
                    Quantidade                 = notaFiscal.Quantidade,
                    QuantidadeProdutoPredominante = notaFiscal.QuantidadeProdutoPredominante,
                    SerieNotaFiscal            = notaFiscal.SerieNotaFiscal,
                    Valor                      = notaFiscal.Valor
                };
                // AdicionaNotaFiscal overwrites the IdMDFe copied from the DTO with this
                // manifest's Id; for example, a DTO value of 12 on a manifest with Id 15 ends up
                // as 15.
                AdicionaNotaFiscal(notaFiscalBO);
                notaFiscalBO.RemoveUnidadesDeTransporte(notaFiscalBO.UnidadesDeTransporte.ToList());
                foreach (var unidadeDeTransporte in notaFiscal.UnidadesDeTransporte)
                {
                    var unidadeDeTransporteBO = new UnidadeDeTransporte
                    {
                        Id                   = unidadeDeTransporte.Id,
                        IdMdfe               = unidadeDeTransporte.IdMdfe,
                        IdNotaFiscal         = unidadeDeTransporte.IdNotaFiscal,
                        IdentificacaoDaUnidade = unidadeDeTransporte.IdentificacaoDaUnidade,
                        QuantidadeRateada    = unidadeDeTransporte.QuantidadeRateada,
                        TipoDeUnidade        = unidadeDeTransporte.TipoDeUnidade
                    };
                    // The invoice's Id is already set from the DTO, so each unit's IdNotaFiscal is
                    // set to that Id. Its IdMdfe keeps the DTO value.
                    notaFiscalBO.AdicionaUnidadeDeTransporte(unidadeDeTransporteBO);
                }
            }
            RemoveCTes(CTes.ToList());
            foreach (var cte in mdfeDTO.CTes)
            {
                var cteBO = new CTe
                {
                    IdCTe = cte.IdCTe,
                    IdMDFe = cte.IdMDFe
                };
                AdicionaCTe(cteBO);
            }
            // Drivers and vehicles follow the same clear-and-refill pattern, each through its
            // Adiciona method so handlers are subscribed.
            RemoveCondutores(Condutores.ToList());
            foreach (var condutor in mdfeDTO.Condutores)
            {
                var condutorBO = new Condutor
                {
                    Id = condutor.Id,
                    IdMDFe = condutor.IdMDFe,
                    IdCondutor = condutor.IdCondutor,
                };
                AdicionaCondutor(condutorBO);
            }
            RemoveVeiculos(Veiculos.ToList());
            foreach (var veiculo in mdfeDTO.Veiculos)
            {
                // A null owner id in the DTO becomes 0 here, because Veiculo.IdProprietario is a
                // non-nullable int.
                var veiculoBO = new Veiculo
                {
                    Id = veiculo.Id,
                    IdMDFe = veiculo.IdMDFe,
                    IdProprietario = veiculo.IdProprietario.GetValueOrDefault(),
                    IdVeiculo = veiculo.IdVeiculo
                };
                AdicionaVeiculo(veiculoBO);
            }
            RemoveVeiculos(Veiculos.ToList());
            foreach (var veiculo in mdfeDTO.Veiculos)
            {
                var veiculoBO = new Veiculo
                {
                    Id = veiculo.Id,
                    IdMDFe = veiculo.IdMDFe,
                    IdProprietario = veiculo.IdProprietario.GetValueOrDefault(),
                    IdVeiculo = veiculo.IdVeiculo
                };
                AdicionaVeiculo(veiculoBO);
            }
            // A null DTO insurance gives a null InfoSeguro. When it is present, both
            // InfoResponsavel and InfoSeguradora must be non-null, since their fields are read
            // without checks.
            InfoSeguro = mdfeDTO.InfoSeguro != null ? new Seguro
            {
                Averbacoes = mdfeDTO.InfoSeguro.Averbacoes,
                NumeroDaApolice = mdfeDTO.InfoSeguro.NumeroDaApolice,
                InfoResponsavel = new ResponsavelSeguro
                {
                    Cnpj = mdfeDTO.InfoSeguro.InfoResponsavel.Cnpj,
                    Cpf = mdfeDTO.InfoSeguro.InfoResponsavel.Cpf,
                    TipoDeResponsavel = mdfeDTO.InfoSeguro.InfoResponsavel.TipoDeResponsavel
                },
                InfoSeguradora = new Seguradora
                {
                    Cnpj = mdfeDTO.InfoSeguro.InfoSeguradora.Cnpj,
                    IdSeguradora = mdfeDTO.InfoSeguro.InfoSeguradora.IdSeguradora,
                    Nome = mdfeDTO.InfoSeguro.InfoSeguradora.Nome,
                }
            } : null;
            // The old product is always detached first, so a DTO without a predominant product
            // leaves InfoProdutoPredominante null.
            RemoveProdutoPredominante();
            if (mdfeDTO.InfoProdutoPredominante != null)
            {
                var produtoPredominanteBO = new ProdutoPredominante
                {
                    CepCarregamento = mdfeDTO.InfoProdutoPredominante.CepCarregamento,
                    CepDescarregamento = mdfeDTO.InfoProdutoPredominante.CepDescarregamento,
                    Descricao = mdfeDTO.InfoProdutoPredominante.Descricao,
                    Gtin = mdfeDTO.InfoProdutoPredominante.Gtin,
                    Ncm = mdfeDTO.InfoProdutoPredominante.Ncm,
                    TipoDeCarga = mdfeDTO.InfoProdutoPredominante.TipoDeCarga
                };
                AdicionaProdutoPredominante(produtoPredominanteBO);
            }
        }
        /// <summary>
        /// Records the submission receipt and sets the status to "Transmitido", which no Is
        /// property checks. The Registra methods do not look at the current status before changing
        /// it.
        /// </summary>
        public  void RegistraTransmissao(string numeroDoReciboSefaz)
        {
            SituacaoMDFe      = "Transmitido";
            NumeroReciboSefaz = numeroDoReciboSefaz;
        } 
        public  void RegistraRejeicao()
        {
            SituacaoMDFe = "Rejeitado";
        }
        /// <summary>
        /// Sets the authorized status together with the emission date, access key, protocol number
        /// and XML, so IsAutorizado becomes true at the same moment these values are stored.
        /// </summary>
        public  void RegistraAutorizacaoDeUso(DateTime dataDeEmissao, string chaveDeAcesso, string numeroProtocoloAutorizacao, string arquivoXml)
        {
            SituacaoMDFe              = "Autorizado";
            DataDeEmissao             = dataDeEmissao;
            ChaveDeAcesso             = chaveDeAcesso;
            NumeroProtocoloAutorizacao= numeroProtocoloAutorizacao;
            ArquivoXml                = arquivoXml;
        }
        public  void RegistraCancelamento()
        {
            SituacaoMDFe = "Cancelado";
        }
        public  void RegistraEncerramento()
        {
            SituacaoMDFe = "Encerrado";
        }

        /// <summary>
        /// Invoice line of the manifest. It mirrors the parent's pattern for its own transport
        /// units: adding a unit stamps the invoice Id and repository on it and subscribes
        /// NotaFiscalChanged.
        /// </summary>
        public class NotaFiscal : BasicBO
        {
            public int                IdMDFe                         { get; set; }
            public int?               IdNotaFiscalDeSaida            { get; set; }
            public int?               IdNotaFiscalDeEntrada          { get; set; }
            public string             CodigoDoMunicipioDescarga      { get; set; }
            public string             NomeDoMunicipioDescarga        { get; set; }
            public string             ChaveDeAcesso                  { get; set; }
            public string             NumeroNotaFiscal               { get; set; }
            public string             SerieNotaFiscal                { get; set; }
            public DateTime           DataDeEmissao                  { get; set; }
            public decimal            Quantidade                     { get; set; }
            public decimal            Valor                          { get; set; }
            public string             DescricaoProdutoPredominante   { get; set; }
            public decimal            QuantidadeProdutoPredominante  { get; set; }
            public string             GtinProdutoPredominante        { get; set; }
            public string             NcmProdutoPredominante         { get; set; }
            public string             CepCarregamento                { get; set; }
            public string             CepDescarregamento             { get; set; }
            /// <summary>
            /// Get-only list, changed only through the Adiciona and Remove methods below so that
            /// subscriptions stay paired with membership.
            /// </summary>
            public List<UnidadeDeTransporte>  UnidadesDeTransporte { get; } = new List<UnidadeDeTransporte>();
            public void AdicionaUnidadeDeTransporte(UnidadeDeTransporte unidade)
            {
                UnidadesDeTransporte.Add(unidade);
                unidade.IdNotaFiscal = Id;
                unidade.Repositorio  = repositorio;
                PropertyChanged     += unidade.NotaFiscalChanged;
            }
            public void AdicionaUnidadesDeTransporte(IEnumerable<UnidadeDeTransporte> unidades)
            {
                foreach (var unidade in unidades)
                {
                    AdicionaUnidadeDeTransporte(unidade);
                }
            }
            public void RemoveUnidadeDeTransporte(UnidadeDeTransporte unidade)
            {
                try
                {
                    UnidadesDeTransporte.Remove(unidade);
                    PropertyChanged -= unidade.NotaFiscalChanged;
                }
                catch
                {
                    // ignored
                }
            }
            public void RemoveUnidadesDeTransporte(IEnumerable<UnidadeDeTransporte> unidades)
            {
                foreach (var unidade in unidades)
                {
                    RemoveUnidadeDeTransporte(unidade);
                }
            }
            /// <summary>
            /// Runs when the parent manifest raises PropertyChanged. Only "Id" and "Repositorio"
            /// are handled, and other property names are ignored. The sender must be an MDFeBO,
            /// because the cast gives null otherwise and the member access throws.
            /// </summary>
            public void MDFeChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id": IdMDFe = (sender as MDFeBO).Id;
                               break;
                    case "Repositorio": repositorio = (sender as MDFeBO).Repositorio;
                               break;
                }
            }
        }
        /// <summary>
        /// Manifest link to a CTe by IdCTe. IdMDFe is nullable here, unlike the other children, and
        /// has no change handler.
        /// </summary>
        public class CTe : BasicBO
        {
            public int  IdCTe  { get; set; }
            public int? IdMDFe { get; set; }
        }
        /// <summary>
        /// Transport unit of one invoice; QuantidadeRateada holds the share of the invoice's
        /// quantity assigned to this unit.
        /// </summary>
        public class UnidadeDeTransporte : BasicBO
        {
            public int     IdMdfe                 { get; set; }
            public int     IdNotaFiscal           { get; set; }
            public int     TipoDeUnidade          { get; set; }
            public string  IdentificacaoDaUnidade { get; set; }
            public decimal QuantidadeRateada      { get; set; }
            /// <summary>
            /// Same pattern as MDFeChanged, one level down: the sender must be the owning
            /// NotaFiscal, and its new Id or repository is copied into this unit.
            /// </summary>
            public void NotaFiscalChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id": IdNotaFiscal = (sender as NotaFiscal).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as NotaFiscal).Repositorio;
                        break;
                }
            }
        }
        /// <summary>
        /// Driver link, by IdCondutor, that follows the manifest's Id and repository through
        /// MDFeChanged.
        /// </summary>
        public class Condutor : BasicBO
        {
            public int IdMDFe     { get; set; }
            public int IdCondutor { get; set; }
            public void MDFeChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id": IdMDFe = (sender as MDFeBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as MDFeBO).Repositorio;
                        break;
                }
            }
        }
        /// <summary>
        /// Vehicle link; IdProprietario is 0 when the source had no owner, as set in Atualiza.
        /// </summary>
        public class Veiculo : BasicBO
        {
            public int IdMDFe       { get; set; }
            public int IdVeiculo    { get; set; }
            public int IdProprietario { get; set; }
            public void MDFeChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdMDFe = (sender as MDFeBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as MDFeBO).Repositorio;
                        break;
                }
            }
        }
        /// <summary>
        /// Insurance data. It has no link to the manifest's Id and no change handler, and Atualiza
        /// replaces it as a new object each time.
        /// </summary>
        public class Seguro : BasicBO
        {
            public ResponsavelSeguro InfoResponsavel { get; set; }
            public Seguradora        InfoSeguradora { get; set; }
            public string NumeroDaApolice { get; set; }
            public string Averbacoes { get; set; }
        }
        public class ResponsavelSeguro : BasicBO
        {
            public int    TipoDeResponsavel { get; set; }
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
        }
        public class Seguradora : BasicBO
        {
            public int?   IdSeguradora { get; set; }
            public string Cnpj { get; set; }
            public string Nome { get; set; }
        }
        /// <summary>
        /// Single predominant product of the manifest. It is attached by
        /// AdicionaProdutoPredominante, detached by RemoveProdutoPredominante, and follows the
        /// manifest's Id and repository through MDFeChanged.
        /// </summary>
        public class ProdutoPredominante: BasicBO
        {
            public int IdMDFe       { get; set; }
            public int    TipoDeCarga { get; set; }
            public string Descricao { get; set; }
            public string Gtin { get; set; }
            public string Ncm { get; set; }
            public string CepCarregamento { get; set; }
            public string CepDescarregamento { get; set; }
            
            public void MDFeChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdMDFe = (sender as MDFeBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as MDFeBO).Repositorio;
                        break;
                }
            }
        }
    }
}
