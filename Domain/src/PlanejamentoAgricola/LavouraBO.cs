/*
 * Models one planting (lavoura) in a farming year: the ids of farm, plot, crop, variety, cost
 * centre, year and company, plus planting and seed figures. Each setter stores a new value and
 * reports the property name to AdicionaPropriedadeModificada. It also reports the derived
 * properties that depend on that value, such as Descricao or ProducaoEstimada, and an id setter
 * clears the matching cached object. Related objects are loaded lazily through repositorio on
 * first read and kept until their id changes. Atualiza copies an edit DTO through the setters and
 * then fills the linked cost centre, creating a new one when the DTO has no lavoura id.
 */
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using System;
using System.Diagnostics;

namespace Domain.PlanejamentoAgricola
{
    public class LavouraBO : BasicBO
    {
        #region Propriedades Primárias

        /// <summary>
        /// Ids of the related records. Their setters are below, and each change clears the cached
        /// object loaded from that id.
        /// </summary>
        private int idFazenda;
        private int idTalhao;
        private int idCultura;
        private int? idVariedade;
        private int idCentroDeCusto;
        private int idAnoAgricola;
        private int idEmpresa;

        public int IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                if (idAnoAgricola == value)
                    return;
                idAnoAgricola = value;
                this.AdicionaPropriedadeModificada(PropertyNames.AnoAgricola);
                this.AdicionaPropriedadeModificada(PropertyNames.IdAnoAgricola);
                // Clearing the cache makes the next read of AnoAgricola query the repository for
                // the new id instead of returning the old year.
                anoAgricola = null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string safra;
        public string Safra
        {
            get { return safra; }
            set
            {
                // Ordinal comparison: a value that differs only in letter case, such as "a" versus
                // "A", counts as a change and is reported.
                if (String.Equals(safra, value, StringComparison.Ordinal))
                    return;
                safra = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Safra);
            }
        }

        public int IdFazenda
        {
            get { return idFazenda; }
            set
            {
                if (idFazenda == value)
                    return;
                idFazenda = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Fazenda);
                this.AdicionaPropriedadeModificada(PropertyNames.IdFazenda);
                fazenda = null;
            }
        }

        public int IdTalhao
        {
            get { return idTalhao; }
            set
            {
                if (idTalhao == value)
                    return;
                idTalhao = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Talhao);
                // Descricao is built from the plot's code, name and farm, so a new plot also
                // reports it.
                this.AdicionaPropriedadeModificada(PropertyNames.Descricao);
                this.AdicionaPropriedadeModificada(PropertyNames.IdTalhao);
                talhao = null;
            }
        }

        public int IdCentroDeCusto
        {
            get { return idCentroDeCusto; }
            set
            {
                if (idCentroDeCusto == value)
                    return;
                idCentroDeCusto = value;
                this.AdicionaPropriedadeModificada(PropertyNames.CentroDeCusto);
                this.AdicionaPropriedadeModificada(PropertyNames.IdCentroDeCusto);
                centroDeCusto = null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal area;
        public decimal Area
        {
            get { return area; }
            set
            {
                if (area == value)
                    return;
                area = value;
                // Both ProducaoEstimada (Area times Produtividade) and Descricao read Area, so
                // both are reported with it.
                this.AdicionaPropriedadeModificada(PropertyNames.ProducaoEstimada);
                this.AdicionaPropriedadeModificada(PropertyNames.Descricao);
                this.AdicionaPropriedadeModificada(PropertyNames.Area);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int ordemDePlantio;
        public int OrdemDePlantio
        {
            get { return ordemDePlantio; }
            set
            {
                if (ordemDePlantio == value)
                    return;
                ordemDePlantio = value;
                this.AdicionaPropriedadeModificada(PropertyNames.OrdemDePlantio);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipoDeCultura;
        public string TipoDeCultura
        {
            get { return tipoDeCultura; }
            set
            {
                if (String.Equals(tipoDeCultura, value, StringComparison.Ordinal))
                    return;
                tipoDeCultura = value;
                this.AdicionaPropriedadeModificada(PropertyNames.TipoDeCultura);
            }
        }

        public int IdCultura
        {
            get { return idCultura; }
            set
            {
                if (idCultura == value)
                    return;
                idCultura = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Cultura);
                // The crop name appears in Descricao and NomeDaCulturaEVariedade, so both are
                // reported besides Cultura.
                this.AdicionaPropriedadeModificada(PropertyNames.Descricao);
                this.AdicionaPropriedadeModificada(PropertyNames.NomeDaCulturaEVariedade);
                this.AdicionaPropriedadeModificada(PropertyNames.IdCultura);
                cultura = null;
            }
        }

        public int? IdVariedade
        {
            get { return idVariedade; }
            set
            {
                // Nullable comparison: going from null to a variety, or back, counts as a change.
                // Atualiza maps a DTO value of 0 to null before it reaches this setter.
                if (idVariedade == value)
                    return; 
                idVariedade = value;
                this.AdicionaPropriedadeModificada(PropertyNames.NomeDaCulturaEVariedade);
                this.AdicionaPropriedadeModificada(PropertyNames.Variedade);
                this.AdicionaPropriedadeModificada(PropertyNames.Descricao);
                this.AdicionaPropriedadeModificada(PropertyNames.IdVariedade);
                // With the cache cleared, Variedade returns null without a lookup when the id is
                // now null.
                variedade = null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int populacao;
        public int Populacao
        {
            get { return populacao; }
            set
            {
                if (populacao == value)
                    return;
                populacao = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Populacao);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pms;
        public int Pms
        {
            get { return pms; }
            set
            {
                if (pms == value)
                    return;
                pms = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Pms);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? germinacao;
        public int? Germinacao
        {
            get { return germinacao; }
            set
            {
                if (germinacao == value)
                    return;
                germinacao = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Germinacao);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal coeficienteDeAjuste;
        public decimal CoeficienteDeAjuste
        {
            get { return coeficienteDeAjuste; }
            set
            {
                if (coeficienteDeAjuste == value)
                    return;
                coeficienteDeAjuste = value;
                this.AdicionaPropriedadeModificada(PropertyNames.CoeficienteDeAjuste);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal quantidadeUnitariaDeSementes;
        public decimal QuantidadeUnitariaDeSementes
        {
            get { return quantidadeUnitariaDeSementes; }
            set
            {
                if (quantidadeUnitariaDeSementes == value)
                    return;
                quantidadeUnitariaDeSementes = value;
                this.AdicionaPropriedadeModificada(PropertyNames.QuantidadeUnitariaDeSementes);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal quantidadeTotalDeSementes;
        public decimal QuantidadeTotalDeSementes
        {
            get { return quantidadeTotalDeSementes; }
            set
            {
                if (quantidadeTotalDeSementes == value)
                    return;
                quantidadeTotalDeSementes = value;
                this.AdicionaPropriedadeModificada(PropertyNames.QuantidadeTotalDeSementes);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal produtividade;
        public decimal Produtividade
        {
            get { return produtividade; }
            set
            {
                if (produtividade == value)
                    return;
                produtividade = value;
                // Produtividade is a factor of ProducaoEstimada, so that property is reported too.
                this.AdicionaPropriedadeModificada(PropertyNames.ProducaoEstimada);
                this.AdicionaPropriedadeModificada(PropertyNames.Produtividade);
            }
        }

        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value)
                    return;
                idEmpresa = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Empresa);
                this.AdicionaPropriedadeModificada(PropertyNames.IdEmpresa);
                empresa = null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool situacao;
        public bool Situacao
        {
            get { return situacao; }
            set
            {
                if (situacao == value)
                    return;
                situacao = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Situacao);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal percentagemColhida;
        public decimal PercentagemColhida
        {
            get { return percentagemColhida; }
            set
            {
                if (percentagemColhida == value)
                    return;
                percentagemColhida = value;
                this.AdicionaPropriedadeModificada(PropertyNames.PercentagemColhida);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataDePlantioInicial;
        public DateTime? DataDePlantioInicial
        {
            get { return dataDePlantioInicial; }
            set
            {
                // When both values are set, DateTime? equality compares ticks, so only a different
                // instant or a change to or from null is reported.
                if (dataDePlantioInicial == value)
                    return;
                dataDePlantioInicial = value;
                this.AdicionaPropriedadeModificada(PropertyNames.DataDePlantioInicial);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataDePlantioFinal;
        public DateTime? DataDePlantioFinal
        {
            get { return dataDePlantioFinal; }
            set
            {
                if (dataDePlantioFinal == value)
                    return;
                dataDePlantioFinal = value;
                this.AdicionaPropriedadeModificada(PropertyNames.DataDePlantioFinal);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataMedia;
        public DateTime? DataMedia
        {
            get { return dataMedia; }
            set
            {
                if (dataMedia == value)
                    return;
                dataMedia = value;
                this.AdicionaPropriedadeModificada(PropertyNames.DataMedia);
            }
        }

        #endregion

        #region Propriedades Secundárias

        public decimal ProducaoEstimada
        {
            // Area times Produtividade, rounded to two decimals with midpoints away from zero. For
            // example, area 10.5 and productivity 3.25 give 34.125, returned as 34.13; banker's
            // rounding would give 34.12. Nothing is stored, so the value is computed on every
            // read.
            get { return Decimal.Round(this.Area * this.Produtividade, 2, MidpointRounding.AwayFromZero); }
        }
        public string Descricao
        {
            get
            {
                // The farm name is reached through the plot, not through this object's Fazenda, so
                // it follows IdTalhao. A null or empty name yields an empty string.
                var nomeFazenda = string.IsNullOrEmpty(this.Talhao.Fazenda.Nome) ? string.Empty : this.Talhao.Fazenda.Nome.Trim().ToUpper();
                if (!string.IsNullOrEmpty(nomeFazenda))
                {
                    // Removes these prefixes anywhere in the upper-cased name. For example,
                    // "Fazenda Boa Vista" becomes "FAZENDA BOA VISTA", then " BOA VISTA", then
                    // "BOA VISTA" after the trim.
                    nomeFazenda = nomeFazenda.Replace("FAZENDA", string.Empty);
                    nomeFazenda = nomeFazenda.Replace("FAZ.", string.Empty);
                    nomeFazenda = nomeFazenda.Replace("FAZ ", string.Empty);
                    nomeFazenda = nomeFazenda.Trim();
                }
                var codigoTalhao = string.IsNullOrEmpty(this.Talhao.Codigo) ? string.Empty : this.Talhao.Codigo.Trim().ToUpper();
                var nomeTalhao = string.IsNullOrEmpty(this.Talhao.Nome) ? string.Empty : this.Talhao.Nome.Trim().ToUpper();
                if (!string.IsNullOrEmpty(nomeTalhao))
                {
                    // Drops the plot code and hyphens from the name so the code is not shown
                    // twice. For example, code "T01" and name "T01 - Norte" leave "NORTE", and
                    // talhaoNome becomes "T01 NORTE".
                    if (!string.IsNullOrEmpty(codigoTalhao))
                        nomeTalhao = nomeTalhao.Replace(codigoTalhao, string.Empty);
                    nomeTalhao = nomeTalhao.Replace("-", string.Empty);
                    nomeTalhao = nomeTalhao.Trim();
                }
                var talhaoNome = string.IsNullOrEmpty(nomeTalhao) ? codigoTalhao : codigoTalhao + " " + nomeTalhao;
                // Zero area gives an empty description, but the plot and farm lookups above have
                // already run and may throw. Otherwise the result reads like "BOA VISTA - T01
                // NORTE - crop variety - 12,5 ha", and with no variety a space remains before the
                // last dash. Area.ToString uses the current culture, and only a dot in the area
                // text is swapped for a comma.
                return this.Area == 0 ? string.Empty : nomeFazenda + " - " + talhaoNome + 
                    " - " + Cultura.Nome + " " + (this.Variedade == null ? string.Empty : this.Variedade.Nome) + 
                    " - " + (this.Area.ToString() + " ha").Replace(".", ",");
            }
        }
        public string NomeDaCulturaEVariedade
        {
            // Tests IdVariedade, not the cached object, so a set id whose variety cannot be loaded
            // makes the Variedade read throw here.
            get { return !this.IdVariedade.HasValue ? this.Cultura.Nome : this.Cultura.Nome + " " + this.Variedade.Nome; }
        }

        FazendaBO fazenda;
        public FazendaBO Fazenda
        {
            get
            {
                // Returns the cached farm, which stays until IdFazenda changes.
                if (fazenda != null)
                    return fazenda;
                try
                {
                    // A null result makes the next line throw. That failure, or any exception from
                    // the lookup itself, is replaced by a plain exception with the message below
                    // and the original is not kept. The cache stays empty, so a later read
                    // retries.
                    fazenda = this.repositorio.Fazendas.ConsultaFazenda(this.idFazenda);
                    fazenda.Repositorio = this.repositorio;
                    return fazenda;
                }
                catch (Exception)
                {
                    throw new Exception("Fazenda não encontrada!");
                }
            }
        }
        TalhaoBO talhao;
        public TalhaoBO Talhao
        {
            get
            {
                if (talhao != null)
                    return talhao;
                try
                {
                    // Same loading pattern as Fazenda, keyed on IdTalhao. The loaded plot gets
                    // this object's repository so its own lazy lookups can run, such as
                    // Talhao.Fazenda used by Descricao.
                    talhao = this.repositorio.Talhoes.ConsultaTalhao(this.IdTalhao);
                    talhao.Repositorio = this.repositorio;
                    return talhao;
                }
                catch (Exception)
                {
                    throw new Exception("Talhao não encontrado!");
                }
            }
        }
        CulturaBO cultura;
        public CulturaBO Cultura
        {
            get
            {
                if (cultura != null)
                    return cultura;
                try
                {
                    // Same pattern, keyed on IdCultura. Descricao and NomeDaCulturaEVariedade both
                    // read it, so a missing crop makes them throw.
                    cultura = this.repositorio.Culturas.Consulta(this.IdCultura);
                    cultura.Repositorio = this.repositorio;
                    return cultura;
                }
                catch (Exception)
                {
                    throw new Exception("Cultura não encontrada!");
                }
            }
        }
        VariedadeBO variedade;
        public VariedadeBO Variedade
        {
            get
            {
                if (variedade != null)
                    return variedade;
                // No variety id means no variety: null is returned without touching the
                // repository, which Descricao relies on when it tests Variedade for null.
                if (!this.IdVariedade.HasValue)
                    return null;
                try
                {
                    variedade = this.repositorio.Variedades.ConsultaVariedade(this.IdVariedade.Value);
                    variedade.Repositorio = this.repositorio;
                    return variedade;
                }
                catch (Exception)
                {
                    throw new Exception("Variedade não encontrada!");
                }
            }
        }
        CentroDeCustoBO centroDeCusto;
        public CentroDeCustoBO CentroDeCusto
        {
            get
            {
                if (centroDeCusto != null)
                    return centroDeCusto;
                // Unlike the lookups above, a null result is checked directly and the exception
                // names the id, e.g. "Centro de custo 15 não encontrado!". Exceptions thrown by
                // Consulta itself pass through unchanged.
                centroDeCusto = this.repositorio.CentrosDeCustos.Consulta(this.IdCentroDeCusto);
                if (centroDeCusto == null)
                    throw new Exception(string.Format("Centro de custo {0} não encontrado!", this.idCentroDeCusto));
                    // Runs only for a found cost centre, because the null case has already thrown.
                    centroDeCusto.Repositorio = this.repositorio;
                return centroDeCusto;
            }
        }
        AnoAgricolaBO anoAgricola;
        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola != null)
                    return anoAgricola;
                // Same null check as CentroDeCusto, keyed on idAnoAgricola. Atualiza reads
                // AnoFormatado from here to name the cost centre.
                anoAgricola = this.repositorio.AnosAgricolas.ConsultaAno(this.idAnoAgricola);
                if (anoAgricola == null)
                    throw new Exception(string.Format("Ano agrícola {0} não encontrado!", this.idAnoAgricola));
                anoAgricola.Repositorio = this.repositorio;
                return anoAgricola;
            }
        }
        EmpresaBO empresa;
        public EmpresaBO Empresa
        {
            get
            {
                if (empresa != null)
                    return empresa;
                empresa = this.repositorio.Empresas.ConsultaEmpresa(this.idEmpresa);
                if (empresa == null)
                    throw new Exception(string.Format("Empresa {0} não encontrada!", this.idEmpresa));
                // Keeps a repository the loaded company already has, and assigns this object's
                // repository only when it has none.
                empresa.Repositorio =  empresa.Repositorio ?? this.repositorio;
                return empresa;
            }
        }
        #endregion
        
        #region Métodos
        /// <summary>
        /// Copies every editable field from the DTO through the setters, so only real changes are
        /// reported and caches of changed ids are cleared. It then fills the cost centre from the
        /// updated values. The ids must be set before the cost centre block, because that block
        /// reads Fazenda, Talhao, AnoAgricola and the crop names for the new ids.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.EditaLavouraDTO.LavouraDTO lavouraDTO)
        {
            this.Area = lavouraDTO.Area;
            this.DataDePlantioFinal = lavouraDTO.DataDePlantioFinal;
            this.DataDePlantioInicial = lavouraDTO.DataDePlantioInicial;
            this.DataMedia = lavouraDTO.DataMedia;
            this.Germinacao = lavouraDTO.Germinacao;
            // Goes through the setter, so a change of year is recorded and the cached
            // AnoAgricola is cleared when the id changes.
            this.IdAnoAgricola = lavouraDTO.IdAnoAgricola;
            this.IdCultura = lavouraDTO.IdCultura;
            this.IdEmpresa = lavouraDTO.IdEmpresa;
            this.IdFazenda = lavouraDTO.IdFazenda;
            this.IdTalhao = lavouraDTO.IdTalhao;
            // A DTO variety of 0 means none and is stored as null, so NomeDaCulturaEVariedade then
            // shows only the crop. A value such as 7 is kept as 7.
            this.IdVariedade = lavouraDTO.IdVariedade == 0 ? default(int?) : lavouraDTO.IdVariedade;
            this.OrdemDePlantio = lavouraDTO.Ordem;
            this.PercentagemColhida = lavouraDTO.PercentagemColhida;
            this.Pms = lavouraDTO.Pms;
            this.Populacao = lavouraDTO.Populacao;
            this.Produtividade = lavouraDTO.Produtividade;
            this.QuantidadeTotalDeSementes = lavouraDTO.SementesTotal;
            this.QuantidadeUnitariaDeSementes = lavouraDTO.Sementes;
            this.Safra = lavouraDTO.Safra;
            this.Situacao = lavouraDTO.Situacao;
            this.TipoDeCultura = lavouraDTO.TipoDeCultura;
            // A DTO with IdLavoura 0 is a new planting, so a fresh cost centre is placed straight
            // into the cache and the repository lookup is skipped. Otherwise the getter loads the
            // cost centre at IdCentroDeCusto and throws when none exists.
            if(lavouraDTO.IdLavoura == 0)
                this.centroDeCusto = new CentroDeCustoBO() { Repositorio = this.repositorio };
            // Mirrors the planting on its cost centre: active flag from Situacao, capacity from
            // Area, business unit from the farm, and unit of measure from the system parameter.
            this.CentroDeCusto.Ativo = this.Situacao;
            this.CentroDeCusto.Capacidade = this.Area;
            this.CentroDeCusto.IdUnidade = this.Fazenda.IdUnidadeDeNegocio;
            this.CentroDeCusto.IdUnidadeDeMedida = this.repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_UNIDADE_DE_MEDIDA_DE_LAVOURA");
            // The name joins the year, plot code and name, crop and variety, and the area with
            // group separators and up to two decimals, followed by the area unit parameter. For
            // example, area 1234.5 prints as 1,234.5 under a culture with comma grouping and dot
            // decimals.
            this.CentroDeCusto.Nome = string.Format("{0} - {1} - {2} - {3:#,##0.##} {4}", this.AnoAgricola.AnoFormatado, this.Talhao.CodigoENome, 
                this.NomeDaCulturaEVariedade, this.Area, this.repositorio.ParametrosDeSistema.ValorDeParametro("UNIDADE_DE_AREA"));
            this.CentroDeCusto.Tipo = "Produtivo";
        }
        #endregion
    }
}
