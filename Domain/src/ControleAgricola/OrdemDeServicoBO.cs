/*
 * Models an agricultural service order as a change-notifying business object, with nested
 * aggregate classes for its target fields, inputs, machines, operators and work logs. Related
 * records such as the operation, crop, agricultural year, purchase order, field, stock item,
 * machine, fuel and operator record are loaded lazily through the shared repository and cached
 * until their id changes. Atualiza rebuilds the child lists from a DTO, and Cancela,
 * DesfazCancelamento, Encerra and Reabre move Situacao between "Em Aberto", "Encerrada" and
 * "Cancelada". The stock methods build withdrawal (SAIDA) and return (ENTRADA) movements without
 * saving them. The Contabiliza methods turn those movements, or an approved purchase-order
 * measurement, into accounting entries whose debits or credits are split across the fields by
 * area. Children are wired to the order through PropertyChanged, so changes to the order's Id and
 * Repositorio reach them.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Text;
using Domain.ContabilidadeGerencial;
using DataTransfer.DTO;
using Domain.Estoques;
using Infra.TypeExtension;
using System.Collections.Generic;
using Domain.Imobilizado;
using Domain.Compras;
using Domain.PlanejamentoAgricola;
using Domain.Administracao;

namespace Domain.ControleAgricola
{
    /// <summary>
    /// Header data lives in private backing fields behind notifying properties. Each setter returns
    /// early when the new value equals the stored one, so assigning an unchanged value raises no
    /// notification and clears no cache.
    /// </summary>
    public class OrdemDeServicoBO : BasicBO
    {
        #region Properties and Fields

        /// <summary>
        /// These four ids pair with the four cached navigation fields below. Each id setter nulls
        /// its cache, so the matching lazy getter queries the repository again on its next read.
        /// </summary>
        private System.Nullable<int> idOrdemDeCompra;
        private int idOperacaoAgricola;
        private int idCultura;
        private int idAnoAgricola;
        /// <summary>
        /// Caches filled on first read by OrdemDeCompra, Operacao, Cultura and AnoAgricola. A null
        /// here means "not loaded yet", and the getter then goes to the repository.
        /// </summary>
        private Domain.Compras.OrdemDeCompraBO ordemDeCompra;
        private OperacaoAgricolaBO operacao;
        private CulturaBO cultura;
        private Domain.ContabilidadeGerencial.AnoAgricolaBO anoAgricola;

        /// <summary>
        /// Backing fields for the plain properties. Each one is read and written through the public
        /// property whose name lacks the trailing 0, which is where the change check and the
        /// notification happen.
        /// </summary>
        private string Safra0;
        private DateTime DataDeEmissao0;
        private DateTime DataExecucaoInicial0;
        private DateTime DataExecucaoFinal0;
        private int IdUsuario0;
        private int IdFazenda0;
        private int? IdFaseDaCultura0;
        private string Situacao0;
        private int QuantidadeDeLavouras0;
        private decimal AreaTotal0;
        private string Observacao0;
        private string Numero0;
        private decimal? ValorPorHa0;
        private DateTime? DataLiquidacao0;
        private DateTime? DataCancelamento0;
        private string MotivoCancelamento0;
        private int? IdRequisicaoDeMaterial0;
        private int? IdAutorizacaoDePagamento0;
        private decimal Vazao0;
        private int CapacidadeDoTanque0;
        private decimal NumeroDeTanques0;
        private int? QuantidadeDeAgua0;
        private string MarchaDoTrator0;
        private int? RotacaoDoMotor0;
        private int? PressaoNoPulverizador0;
        private string TipoDeBico0;
        private int? IdCoordenadorDeCampo0;
        private int? IdResponsavelTecnico0;
        private decimal? Medicao0;
        private decimal? PrecoUnitario0;
        private decimal? ValorTotal0;
        private string UnidadeDePressao0;

        public int IdAnoAgricola
        {
          get { return idAnoAgricola; }
          set
          {
            // Changing the year clears the cached AnoAgricola, so the next read reloads it.
            if(idAnoAgricola == value)
              return;
            this.idAnoAgricola = value;
            // The notifications go out before the cache is cleared. A handler that reads
            // AnoAgricola synchronously while handling them still gets the previously cached year,
            // not the one for the new id.
            RaisePropertyChanged(() => this.AnoAgricola);
            RaisePropertyChanged(() => this.IdAnoAgricola);
            this.anoAgricola = null;
          }
        }
    
        public System.String Safra
        {
          get { return this.Safra0; }
          set
          {
            // Ordinal comparison means a change in letter case alone counts as a new value and
            // raises the notification.
            if(string.Equals(this.Safra0, value, StringComparison.Ordinal))
              return;
            this.Safra0 = value;
            RaisePropertyChanged(() => this.Safra);
          }
        }
    
        public System.DateTime DataDeEmissao
        {
          get { return this.DataDeEmissao0; }
          set
          {
            // DateTime.Equals compares ticks only. Two values with the same ticks but a different
            // DateTimeKind count as equal, so nothing is stored or raised.
            if(DateTime.Equals(this.DataDeEmissao0, value))
              return;
            this.DataDeEmissao0 = value;
            RaisePropertyChanged(() => this.DataDeEmissao);
          }
        }
    
        public System.DateTime DataExecucaoInicial
        {
          get { return this.DataExecucaoInicial0; }
          set
          {
            if(DateTime.Equals(this.DataExecucaoInicial0, value))
              return;
            this.DataExecucaoInicial0 = value;
            RaisePropertyChanged(() => this.DataExecucaoInicial);
          }
        }
    
        public System.DateTime DataExecucaoFinal
        {
          get { return this.DataExecucaoFinal0; }
          set
          {
            if(DateTime.Equals(this.DataExecucaoFinal0, value))
              return;
            this.DataExecucaoFinal0 = value;
            RaisePropertyChanged(() => this.DataExecucaoFinal);
          }
        }
    
        /// <summary>
        /// Atualiza fills this from its own idUsuario argument rather than from the DTO, so it
        /// records whoever performed the last update.
        /// </summary>
        public System.Int32 IdUsuario
        {
          get { return this.IdUsuario0; }
          set
          {
            if(this.IdUsuario0 == value)
              return;
            this.IdUsuario0 = value;
            RaisePropertyChanged(() => this.IdUsuario);
          }
        }
    
        public System.Int32 IdFazenda
        {
          get { return this.IdFazenda0; }
          set
          {
            if(this.IdFazenda0 == value)
              return;
            this.IdFazenda0 = value;
            RaisePropertyChanged(() => this.IdFazenda);
          }
        }
    
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public int IdOperacaoAgricola
        {
          get { return idOperacaoAgricola; }
          set
          {
            // The same early-return and cache-clearing pattern as IdAnoAgricola.
            // ContabilizaPrestacaoDeServicosInterna also uses this id to pick the matching
            // purchase-order item.
            if(idOperacaoAgricola == value)
              return;
            this.idOperacaoAgricola = value;
            RaisePropertyChanged(() => this.Operacao);
            RaisePropertyChanged(() => this.IdOperacaoAgricola);
            // The cache is cleared after the notifications. A synchronous reader of Operacao
            // during them still sees the operation for the old id.
            this.operacao = null;
          }
        }

        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public int IdCultura
        {
          get { return idCultura; }
          set
          {
            if(idCultura == value)
              return;
            this.idCultura = value;
            RaisePropertyChanged(() => this.Cultura);
            RaisePropertyChanged(() => this.IdCultura);
            this.cultura = null;
          }
        }
    
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.Nullable<System.Int32> IdFaseDaCultura
        {
          get { return this.IdFaseDaCultura0; }
          set
          {
            // Nullable.Equals treats two nulls as equal, and a null against any value as
            // different. Clearing the phase therefore notifies once, and clearing it again does
            // nothing.
            if(System.Nullable.Equals(this.IdFaseDaCultura0, value))
              return;
            this.IdFaseDaCultura0 = value;
            RaisePropertyChanged(() => this.IdFaseDaCultura);
          }
        }
    
        /// <summary>
        /// Holds the status text that the transition methods test: "Em Aberto", "Encerrada" and
        /// "Cancelada". The tests are exact ordinal matches, so a value differing only in case or
        /// spacing falls through to the default branches of Cancela, Encerra and Reabre.
        /// </summary>
        public System.String Situacao
        {
          get { return this.Situacao0; }
          set
          {
            if(string.Equals(this.Situacao0, value, StringComparison.Ordinal))
              return;
            this.Situacao0 = value;
            RaisePropertyChanged(() => this.Situacao);
          }
        }
    
        /// <summary>
        /// Atualiza does not assign this count, and nothing here derives it from the Lavouras list.
        /// It can therefore differ from Lavouras.Count.
        /// </summary>
        public Int32 QuantidadeDeLavouras
        {
          get { return this.QuantidadeDeLavouras0; }
          set
          {
            if(this.QuantidadeDeLavouras0 == value)
              return;
            this.QuantidadeDeLavouras0 = value;
            RaisePropertyChanged(() => this.QuantidadeDeLavouras);
          }
        }
      
        /// <summary>
        /// Stored total area, separate from the computed Area property. Atualiza sets it from the
        /// DTO's fields. The devolução entries, the internal-service entry and the fuel entry
        /// divide by this value, while the withdrawal entries divide by Area.
        /// </summary>
        public System.Decimal AreaTotal
        {
          get { return this.AreaTotal0; }
          set
          {
            if(decimal.Equals(this.AreaTotal0, value))
              return;
            this.AreaTotal0 = value;
            // Balanco copies AreaTotal into its DTO, so listeners bound to Balanco are told to
            // refresh as well.
            RaisePropertyChanged(() => this.Balanco);
            RaisePropertyChanged(() => this.AreaTotal);
          }
        }
    
        public System.String Observacao
        {
          get { return this.Observacao0; }
          set
          {
            if(string.Equals(this.Observacao0, value, StringComparison.Ordinal))
              return;
            this.Observacao0 = value;
            RaisePropertyChanged(() => this.Observacao);
          }
        }
    
        public System.String Numero
        {
          get { return this.Numero0; }
          set
          {
            if(string.Equals(this.Numero0, value, StringComparison.Ordinal))
              return;
            this.Numero0 = value;
            RaisePropertyChanged(() => this.Numero);
          }
        }
    
        public System.Nullable<System.Decimal> ValorPorHa
        {
          get { return this.ValorPorHa0; }
          set
          {
            if(System.Nullable.Equals(this.ValorPorHa0, value))
              return;
            this.ValorPorHa0 = value;
            RaisePropertyChanged(() => this.ValorPorHa);
          }
        }
    
        public System.Nullable<System.DateTime> DataLiquidacao
        {
          get { return this.DataLiquidacao0; }
          set
          {
            if(System.Nullable.Equals(this.DataLiquidacao0, value))
              return;
            this.DataLiquidacao0 = value;
            RaisePropertyChanged(() => this.DataLiquidacao);
          }
        }

        /// <summary>
        /// Cancela sets this to the cancellation date and DesfazCancelamento sets it back to null.
        /// Atualiza also copies it straight from the DTO.
        /// </summary>
        public System.Nullable<System.DateTime> DataCancelamento
        {
          get { return this.DataCancelamento0; }
          set
          {
            if(System.Nullable.Equals(this.DataCancelamento0, value))
              return;
            this.DataCancelamento0 = value;
            RaisePropertyChanged(() => this.DataCancelamento);
          }
        }
    
        public System.String MotivoCancelamento
        {
          get { return this.MotivoCancelamento0; }
          set
          {
            if(string.Equals(this.MotivoCancelamento0, value, StringComparison.Ordinal))
              return;
            this.MotivoCancelamento0 = value;
            RaisePropertyChanged(() => this.MotivoCancelamento);
          }
        }
   
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.Nullable<int> IdOrdemDeCompra
        {
          get { return idOrdemDeCompra; }
          set
          {
            if(System.Nullable.Equals(idOrdemDeCompra, value))
              return;
            this.idOrdemDeCompra = value;
            // The cache is cleared after the notifications, so a synchronous reader of
            // OrdemDeCompra during them still gets the previously loaded purchase order.
            RaisePropertyChanged(() => this.OrdemDeCompra);
            RaisePropertyChanged(() => this.IdOrdemDeCompra);
            this.ordemDeCompra = null;
          }
        }
    
        /// <summary>
        /// Não pode ser alterada pelo usuário!
        /// </summary>
        public System.Nullable<int> IdRequisicaoDeMaterial
        {
          get { return IdRequisicaoDeMaterial0; }
          set
          {
            // Atualiza copies this from the DTO in the same way as the editable fields.
            if(System.Nullable.Equals(this.IdRequisicaoDeMaterial0, value))
              return;
            this.IdRequisicaoDeMaterial0 = value;
            RaisePropertyChanged(() => this.IdRequisicaoDeMaterial);
          }
        }
    
        /// <summary>
        /// Não pode ser alterada pelo usuário!
        /// </summary>
        public System.Nullable<int> IdAutorizacaoDePagamento
        {
          get { return this.IdAutorizacaoDePagamento0; }
          set
          {
            // Reabre refuses to reopen the order while this holds a value. Atualiza does not copy
            // it, so an update from a DTO leaves it as it was.
            if(System.Nullable.Equals(this.IdAutorizacaoDePagamento0, value))
              return;
            this.IdAutorizacaoDePagamento0 = value;
            RaisePropertyChanged(() => this.IdAutorizacaoDePagamento);
          }
        }
 
        public System.Decimal Vazao
        {
          get { return this.Vazao0; }
          set
          {
            if(decimal.Equals(this.Vazao0, value))
              return;
            this.Vazao0 = value;
            RaisePropertyChanged(() => this.Vazao);
          }
        }
    
        public System.Int32 CapacidadeDoTanque
        {
          get { return this.CapacidadeDoTanque0; }
          set
          {
            if(this.CapacidadeDoTanque0 == value)
              return;
            this.CapacidadeDoTanque0 = value;
            RaisePropertyChanged(() => this.CapacidadeDoTanque);
          }
        }
    
        /// <summary>
        /// Stored as a decimal, so a fractional number of tanks can be held, unlike
        /// CapacidadeDoTanque, which is an int.
        /// </summary>
        public System.Decimal NumeroDeTanques
        {
          get { return this.NumeroDeTanques0; }
          set
          {
            if(decimal.Equals(this.NumeroDeTanques0, value))
              return;
            this.NumeroDeTanques0 = value;
            RaisePropertyChanged(() => this.NumeroDeTanques);
          }
        }
    
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.Nullable<Int32> QuantidadeDeAgua
        {
          get { return this.QuantidadeDeAgua0; }
          set
          {
            if(System.Nullable.Equals(this.QuantidadeDeAgua0, value))
              return;
            this.QuantidadeDeAgua0 = value;
            RaisePropertyChanged(() => this.QuantidadeDeAgua);
          }
        }
    
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.String MarchaDoTrator
        {
          get { return this.MarchaDoTrator0; }
          set
          {
            if(string.Equals(this.MarchaDoTrator0, value, StringComparison.Ordinal))
              return;
            this.MarchaDoTrator0 = value;
            RaisePropertyChanged(() => this.MarchaDoTrator);
          }
        }
    
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.Nullable<Int32> RotacaoDoMotor
        {
          get { return this.RotacaoDoMotor0; }
          set
          {
            if(System.Nullable.Equals(this.RotacaoDoMotor0, value))
              return;
            this.RotacaoDoMotor0 = value;
            RaisePropertyChanged(() => this.RotacaoDoMotor);
          }
        }
    
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.Nullable<Int32> PressaoNoPulverizador
        {
          get { return this.PressaoNoPulverizador0; }
          set
          {
            if(System.Nullable.Equals(this.PressaoNoPulverizador0, value))
              return;
            this.PressaoNoPulverizador0 = value;
            RaisePropertyChanged(() => this.PressaoNoPulverizador);
          }
        }
   
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.String TipoDeBico
        {
          get { return this.TipoDeBico0; }
          set
          {
            if(string.Equals(this.TipoDeBico0, value, StringComparison.Ordinal))
              return;
            this.TipoDeBico0 = value;
            RaisePropertyChanged(() => this.TipoDeBico);
          }
        }
    
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.Nullable<Int32> IdCoordenadorDeCampo
        {
          get { return this.IdCoordenadorDeCampo0; }
          set
          {
            if(System.Nullable.Equals(this.IdCoordenadorDeCampo0, value))
              return;
            this.IdCoordenadorDeCampo0 = value;
            RaisePropertyChanged(() => this.IdCoordenadorDeCampo);
          }
        }
    
        /// <summary>
        /// Pode ser alterada apenas com a OS em aberto!
        /// </summary>
        public System.Nullable<Int32> IdResponsavelTecnico
        {
          get { return this.IdResponsavelTecnico0; }
          set
          {
            if(System.Nullable.Equals(this.IdResponsavelTecnico0, value))
              return;
            this.IdResponsavelTecnico0 = value;
            RaisePropertyChanged(() => this.IdResponsavelTecnico);
          }
        }
    
        /// <summary>
        /// Medição efetuada pelo usuário no encerramento da OS.
        /// </summary>
        public System.Nullable<System.Decimal> Medicao
        {
          get { return this.Medicao0; }
          set
          {
            // Encerra fills this, together with PrecoUnitario and ValorTotal, when the closure DTO
            // carries a measurement. Otherwise the three keep their previous values.
            if(System.Nullable.Equals(this.Medicao0, value))
              return;
            this.Medicao0 = value;
            RaisePropertyChanged(() => this.Medicao);
          }
        }
    
        /// <summary>
        /// Preço unitário para efeitos de faturamento. É proveniente do item da ordem de compra.
        /// </summary>
        public System.Nullable<System.Decimal> PrecoUnitario
        {
          get { return this.PrecoUnitario0; }
          set
          {
            if(System.Nullable.Equals(this.PrecoUnitario0, value))
              return;
            this.PrecoUnitario0 = value;
            RaisePropertyChanged(() => this.PrecoUnitario);
          }
        }
    
        /// <summary>
        /// Valor total para efeitos de faturamento.
        /// </summary>
        public System.Nullable<System.Decimal> ValorTotal
        {
          get { return this.ValorTotal0; }
          set
          {
            if(System.Nullable.Equals(this.ValorTotal0, value))
              return;
            this.ValorTotal0 = value;
            RaisePropertyChanged(() => this.ValorTotal);
          }
        }
    
        public System.String UnidadeDePressao
        {
          get { return this.UnidadeDePressao0; }
          set
          {
            if(string.Equals(this.UnidadeDePressao0, value, StringComparison.Ordinal))
              return;
            this.UnidadeDePressao0 = value;
            RaisePropertyChanged(() => this.UnidadeDePressao);
          }
        }
    
        public OperacaoAgricolaBO Operacao
        {
          get
          {
            // Lazy loader. The first read queries OperacoesAgricolas by the current id and throws
            // if nothing comes back. The result is cached until IdOperacaoAgricola changes.
            if(operacao != null)
              return operacao;
            operacao = repositorio.OperacoesAgricolas.Consulta(idOperacaoAgricola);
            if (operacao == null)
                throw new Exception(string.Format("Operação {0} não encontrada!", idOperacaoAgricola));
            // The loaded operation gets this order's repository, so its own lazy loads go through
            // the same repository.
            operacao.Repositorio = repositorio;
            return operacao;
          }
        }

        public CulturaBO Cultura
        {
          get
          {
            if(cultura != null)
                return cultura;
            // Same lazy pattern for the crop. Historico texts in the stock and accounting methods
            // read Cultura.Nome, so those methods throw here when the crop id does not resolve.
            cultura = repositorio.Culturas.Consulta(idCultura);
            if (cultura == null)
                throw new Exception(string.Format("Cultura {0} não encontrada!", idCultura));
            cultura.Repositorio = repositorio;
            return cultura;
          }
        }
    
        public Domain.ContabilidadeGerencial.AnoAgricolaBO AnoAgricola
        {
          get
          {
            if(anoAgricola != null)
                return anoAgricola;
            // Loaded through ConsultaAno rather than Consulta. A missing year throws, which also
            // stops ContabilizaPrestacaoDeServicosInterna, since its Historico reads
            // AnoAgricola.AnoFormatado.
            anoAgricola = repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola);
            if (anoAgricola == null)
                throw new Exception(string.Format("Ano agrícola {0} não encontrado!", idAnoAgricola));
            anoAgricola.Repositorio = repositorio;
            return anoAgricola;
          }
        }
    
        public Domain.Compras.OrdemDeCompraBO OrdemDeCompra
        {
          get
          {
            if (ordemDeCompra != null)
                return ordemDeCompra;
            // Unlike the other loaders, a missing id returns null instead of throwing.
            if (!idOrdemDeCompra.HasValue) 
                return null;
            ordemDeCompra = repositorio.OrdensDeCompras.Consulta(this.idOrdemDeCompra.Value);
            // A purchase order that is not found is returned as null and is not cached, so each
            // later read queries the repository again.
            if(ordemDeCompra != null)
                this.ordemDeCompra.Repositorio = this.repositorio;
            return ordemDeCompra;
          }
        }
    
        public BalancoDeOrdemDeServicoDTO Balanco
        {
          // Nothing is cached. Each read rebuilds the DTO through consultaBalanco, which reads
          // every input's stock item and lists the order's movements.
          get { return consultaBalanco(); }
        }

        /// <summary>
        /// Created once with the object and never replaced. Atualiza empties and refills it in
        /// place. Entries added through AdicionaLavoura get this order's Id and repository and
        /// subscribe to its changes, while adding straight to the list skips that wiring.
        /// </summary>
        public List<LavouraAlvoBO> Lavouras { get; } = new List<LavouraAlvoBO>();

        public List<InsumoBO> Insumos { get; } = new List<InsumoBO>();

        public List<MaquinaBO> Maquinas { get; } = new List<MaquinaBO>();

        public List<OperadorBO> Operadores { get; } = new List<OperadorBO>();

        public List<ApontamentoBO> Apontamentos { get; } = new List<ApontamentoBO>();


        public String NomesDosTalhoes
        {
          get
          {
              if (Lavouras == null || !Lavouras.Any())
                  return String.Empty;
              // Reads each field's Lavoura and then its Talhao, so a field whose Lavoura is not
              // cached costs a repository query. Duplicate names are removed and the rest are
              // passed to FromList with a bare comma, while NomesDosOperadores uses a comma
              // followed by a space.
              var nomes = Lavouras.Select(l => l.Lavoura.Talhao.Nome).Distinct().ToList();
              return nomes.FromList(",");
          }
        }


        public String CodigosDosTalhoes
        {
          get
          {
              if (Lavouras == null || !Lavouras.Any())
                  return String.Empty;
              // The codes built here appear in the Historico of withdrawal movements and
              // withdrawal entries after the word TALHÃO.
              var nomes = Lavouras.Select(l => l.Lavoura.Talhao.Codigo).Distinct().ToList();
              return nomes.FromList(",");
          }
        }

        public String NomesDosOperadores
        {
          get
          {
              if (Operadores == null || !Operadores.Any())
                  return String.Empty;
              // Each operator's CadastroDoOperador is loaded on demand, and a missing record
              // throws from inside this getter.
              var nomes = Operadores.Select(o => o.CadastroDoOperador.Nome).Distinct().ToList();
              return nomes.FromList(", ");
          }
        }
    
        public bool ContemMovimentacoes
        {
          // True as soon as any input has a positive withdrawn or returned quantity. An empty
          // Insumos list gives false.
          get { return this.Insumos.Any(i => i.QuantidadeRetirada > 0 || i.QuantidadeDevolvida > 0); }
        }
    
        public decimal Area
        {
          // Summed from the current fields on each read, so it follows the live list. Example:
          // fields of 30 and 70 give 100, and no fields give 0. The withdrawal entries divide by
          // this value, not by the stored AreaTotal.
          get { return Lavouras == null ? 0 : Lavouras.Sum(l => l.Area); }
        }
    
        public List<int> IdsItensDeEstoque
        {
          // One entry per input, with duplicates kept when two inputs share a stock item.
          // BaixaEstoques passes this list to fetch balances.
          get { return Insumos == null ? new List<int>() : Insumos.Select(i => i.IdItemDeEstoque).ToList(); }
        }

        #endregion

        #region Methods

        public void AdicionaLavoura(LavouraAlvoBO lavoura)
        {
            // Takes this order's Id as it is now, which may still be 0 for an unsaved order.
            // Calling this twice with the same object adds it twice and attaches its handler
            // twice.
            lavoura.IdOrdemDeServico = Id;
            lavoura.Repositorio = repositorio;
            // The child subscribes to this order's PropertyChanged, so later Id or Repositorio
            // changes are pushed to it. Children dropped by Atualiza stay subscribed.
            PropertyChanged += lavoura.OrdemChanged;
            Lavouras.Add(lavoura);
        }

        public void AdicionaInsumo(InsumoBO insumo)
        {
            insumo.IdOrdemDeServico = Id;
            // The repository handed over here is the one ItemDeEstoque later uses to load the
            // stock item, so a child added before the order has a repository cannot load its
            // navigations.
            insumo.Repositorio = repositorio;
            PropertyChanged += insumo.OrdemChanged;
            Insumos.Add(insumo);
        }

        public void AdicionaMaquina(MaquinaBO maquina)
        {
            maquina.IdOrdemDeServico = Id;
            maquina.Repositorio = repositorio;
            PropertyChanged += maquina.OrdemChanged;
            Maquinas.Add(maquina);
        }

        public void AdicionaOperador(OperadorBO operador)
        {
            operador.IdOrdemDeServico = Id;
            operador.Repositorio = repositorio;
            PropertyChanged += operador.OrdemChanged;
            Operadores.Add(operador);
        }

        public void AdicionaApontamento(ApontamentoBO apontamento)
        {
            // Work logs go through the same wiring. Atualiza never calls this, so logs change only
            // through these adders and ExcluiApontamentos.
            apontamento.IdOrdemDeServico = Id;
            apontamento.Repositorio = repositorio;
            PropertyChanged += apontamento.OrdemChanged;
            Apontamentos.Add(apontamento);
        }

        public void AdicionaLavouras(IEnumerable<LavouraAlvoBO> lavouras)
        {
            // Adds in enumeration order through AdicionaLavoura. A null sequence throws as soon as
            // the foreach starts.
            foreach (var lavoura in lavouras)
            {
                AdicionaLavoura(lavoura);
            }
        }

        public void AdicionaInsumos(IEnumerable<InsumoBO> insumos)
        {
            foreach (var insumo in insumos)
            {
                AdicionaInsumo(insumo);
            }
        }

        public void AdicionaMaquinas(IEnumerable<MaquinaBO> maquinas)
        {
            foreach (var maquina in maquinas)
            {
                AdicionaMaquina(maquina);
            }
        }

        public void AdicionaOperadores(IEnumerable<OperadorBO> operadores)
        {
            foreach (var operador in operadores)
            {
                AdicionaOperador(operador);
            }
        }

        public void AdicionaApontamentos(IEnumerable<ApontamentoBO> apontamentos)
        {
            foreach (var apontamento in apontamentos)
            {
                AdicionaApontamento(apontamento);
            }
        }

        /// <summary>
        /// Apenas uma ordem aberta pode ser atualizada!
        /// </summary>
        /// <param name="ordemDTO">DTO com os dados atualizados da OS.</param>
        public void Atualiza(OrdemDeServicoDTO ordemDTO, int idUsuario)
        {
            // AreaTotal comes from the DTO's fields, not from the BO's Area. Example: DTO fields
            // of 12.5 and 7.5 set AreaTotal to 20 before the Lavouras list is rebuilt below.
            this.AreaTotal = ordemDTO.Lavouras == null ? 0 : ordemDTO.Lavouras.Sum(l => l.Area);
            this.CapacidadeDoTanque = ordemDTO.CapacidadeDoTanque;
            this.DataCancelamento = ordemDTO.DataCancelamento;
            this.DataDeEmissao = ordemDTO.DataDeEmissao;
            this.DataExecucaoFinal = ordemDTO.DataExecucaoFinal;
            this.DataExecucaoInicial = ordemDTO.DataExecucaoInicial;
            this.DataLiquidacao = ordemDTO.DataLiquidacao;
            // Id is assigned before the child lists are rebuilt. The new children then pick it up
            // through the Adiciona methods.
            this.Id = ordemDTO.Id;
            this.IdAnoAgricola = ordemDTO.IdAnoAgricola;
            this.IdOrdemDeCompra = ordemDTO.IdOrdemDeCompra;
            this.IdCoordenadorDeCampo = ordemDTO.IdCoordenadorDeCampo;
            this.IdCultura = ordemDTO.IdCultura;
            this.IdFaseDaCultura = ordemDTO.IdFaseDaCultura;
            this.IdFazenda = ordemDTO.IdFazenda;
            this.IdOperacaoAgricola = ordemDTO.IdOperacaoAgricola;
            this.IdRequisicaoDeMaterial = ordemDTO.IdRequisicaoDeMaterial;
            this.IdResponsavelTecnico = ordemDTO.IdResponsavelTecnico;
            this.IdUsuario = idUsuario;
            this.MotivoCancelamento = ordemDTO.MotivoCancelamento;
            this.Numero = ordemDTO.Numero;
            this.NumeroDeTanques = ordemDTO.NumeroDeTanques;
            this.Observacao = ordemDTO.Observacao;
            this.QuantidadeDeAgua = ordemDTO.QuantidadeDeAgua;
            this.Safra = ordemDTO.Safra;
            this.Situacao = ordemDTO.Situacao;
            this.TimeStamp = ordemDTO.TimeStamp;
            this.ValorPorHa = ordemDTO.ValorPorHa;
            this.Vazao = ordemDTO.Vazao;
            this.MarchaDoTrator = ordemDTO.MarchaDoTrator;
            this.RotacaoDoMotor = ordemDTO.RotacaoDoMotor;
            this.PressaoNoPulverizador = ordemDTO.PressaoNoPulverizador;
            this.TipoDeBico = ordemDTO.TipoDeBico;
            this.UnidadeDePressao = ordemDTO.UnidadeDePressao;
            // Existing children are reused by key, so their loaded navigations survive the update.
            // Fields and inputs are keyed by Id, machines by IdItemDeImobilizado, operators by
            // IdOperador. Duplicate keys among the current children make ToDictionary throw.
            var lavourasAntigas = this.Lavouras.ToDictionary(l => l.Id);
            this.Lavouras.Clear();
            // ordemDTO.Lavouras is enumerated without a null check, even though AreaTotal above
            // allows null.
            foreach (var lavouraDTO in ordemDTO.Lavouras)
            {
                // A DTO entry whose Id matches a current field reuses that object, and any other
                // Id, including 0 for a new field, gets a fresh one. Example: current ids {5, 8}
                // and DTO ids {5, 0} keep field 5, create one new field and drop 8.
                var lavoura = lavourasAntigas.ContainsKey(lavouraDTO.Id) ? lavourasAntigas[lavouraDTO.Id] : new LavouraAlvoBO();
                lavoura.Area = lavouraDTO.Area;
                lavoura.Id = lavouraDTO.Id;
                lavoura.IdLavoura = lavouraDTO.IdLavoura;
                // AdicionaLavoura overwrites this right away with the order's Id, so the DTO's
                // value survives only when it already equals ordemDTO.Id.
                lavoura.IdOrdemDeServico = lavouraDTO.IdOrdemDeServico;
                lavoura.Sequencia = lavouraDTO.Sequencia;
                lavoura.TimeStamp = lavouraDTO.TimeStamp;
                this.AdicionaLavoura(lavoura);
            }

            var insumosAntigos = this.Insumos.ToDictionary(i => i.Id);
            this.Insumos.Clear();
            foreach (var insumoDTO in ordemDTO.Insumos)
            {
                // Inputs are reused by Id in the same way. ValorRetirado and ValorDevolvido are
                // not copied from the DTO, so a reused input keeps its values and a new one starts
                // from the type's defaults.
                var insumo = insumosAntigos.ContainsKey(insumoDTO.Id) ? insumosAntigos[insumoDTO.Id] : new InsumoBO();
                insumo.Dose = insumoDTO.Dose;
                insumo.DosePorTanque = insumoDTO.DosePorTanque;
                insumo.Id = insumoDTO.Id;
                // Setting a different stock item on a reused input clears its cached
                // ItemDeEstoque, and the next read loads the new item.
                insumo.IdItemDeEstoque = insumoDTO.IdItemDeEstoque;
                insumo.IdOrdemDeServico = insumoDTO.IdOrdemDeServico;
                insumo.NomeDoAlvoBiologico = insumoDTO.NomeDoAlvoBiologico;
                insumo.QuantidadeDevolvida = insumoDTO.QuantidadeDevolvida;
                insumo.QuantidadeRetirada = insumoDTO.QuantidadeRetirada;
                insumo.QuantidadeTotal = insumoDTO.QuantidadeTotal;
                insumo.Sequencia = insumoDTO.Sequencia;
                insumo.TimeStamp = insumoDTO.TimeStamp;
                this.AdicionaInsumo(insumo);
            }

            var maquinasAntigas = this.Maquinas.ToDictionary(i => i.IdItemDeImobilizado);
            this.Maquinas.Clear();
            foreach (var maquinaDTO in ordemDTO.Maquinas)
            {
                // Machines are matched by the asset they point to, not by their own Id. Example: a
                // stored machine for asset 40 with Id 7 and a DTO entry for asset 40 with Id 0
                // yield one machine with Id 7.
                var maquina = maquinasAntigas.ContainsKey(maquinaDTO.IdItemDeImobilizado) ? maquinasAntigas[maquinaDTO.IdItemDeImobilizado] : new MaquinaBO();
                // A reused machine keeps its stored Id; a new one takes the DTO's Id.
                maquina.Id = maquina.Id > 0 ? maquina.Id : maquinaDTO.Id;
                maquina.IdItemDeImobilizado = maquinaDTO.IdItemDeImobilizado;
                maquina.IdOrdemDeServico = maquinaDTO.IdOrdemDeServico;
                maquina.TimeStamp = maquinaDTO.TimeStamp;
                this.AdicionaMaquina(maquina);
            }

            // Operators are matched by IdOperador, with the same Id-keeping rule as machines.
            var operadoresAntigos = this.Operadores.ToDictionary(i => i.IdOperador);
            this.Operadores.Clear();

            foreach (var operadorDTO in ordemDTO.Operadores)
            {
                var operador = operadoresAntigos.ContainsKey(operadorDTO.IdOperador) ? operadoresAntigos[operadorDTO.IdOperador] : new OperadorBO();
                operador.Id = operador.Id > 0 ? operador.Id : operadorDTO.Id;
                // Assigning the same IdOperador to a reused operator is a no-op, so its cached
                // CadastroDoOperador survives the update.
                operador.IdOperador = operadorDTO.IdOperador;
                operador.IdOrdemDeServico = operadorDTO.IdOrdemDeServico;
                operador.TimeStamp = operadorDTO.TimeStamp;
                this.AdicionaOperador(operador);
            }
        }

        /// <summary>
        /// Exclui da OS os apontamentos informados.
        /// </summary>
        /// <param name="idsApontamentos">Ids dos apontamentos a excluir.</param>
        public void ExcluiApontamentos(IEnumerable<int> idsApontamentos)
        {
            // The matches are copied into a separate list first, so removing inside the loop does
            // not disturb the enumeration. An empty id list matches nothing, gives equal counts of
            // zero, and removes nothing.
            var apontamentos = Apontamentos.Where(a => idsApontamentos.Contains(a.Id)).ToList();
            // Duplicate ids in idsApontamentos make the counts differ, so they are reported as not
            // found.
            if (apontamentos.Count != idsApontamentos.Count())
                throw new Exception("Apontamento(s) não econtrado(s)!");
            foreach (var apontamento in apontamentos)
            {
                this.Apontamentos.Remove(apontamento);
            }
        }

        /// <summary>
        /// Cancela ordens com a data informada igual ou maior que a data de emissão. Também valida o motivo informado e a situação da OS.
        /// </summary>
        /// <param name="cancelamento"></param>
        public void Cancela(CancelamentoDeOrdemDeServicoDTO cancelamento)
        {
          // Input errors are checked first, then the status, then the stock balance. State changes
          // only after every check passes, so a failed call leaves the order untouched.
          var erros = new StringBuilder();

            // DateTime.MinValue stands for "not informed". When the date is missing, the
            // comparison with the issue date is skipped.
            bool dataInformada = cancelamento.Data > DateTime.MinValue;
          if(!dataInformada)
            erros.AppendLine("Data não informada!");

          if(dataInformada && cancelamento.Data < this.DataDeEmissao)
            erros.AppendLine("Data de cancelamento inferior à data de emissão da OS!");

            // DateTime.Today carries no time part. A cancellation dated today with any time later
            // than midnight counts as future and is rejected.
            if (cancelamento.Data > DateTime.Today)
                erros.AppendLine("Data de cancelamento está no futuro!");

            // Null or empty text is rejected. A motive made only of spaces passes.
            if (string.IsNullOrEmpty(cancelamento.Motivo))
            erros.AppendLine("Motivo não informado!");

          // All input errors are gathered into a single message before the status is checked.
          if(erros.Length > 0)
            throw new Exception(erros.ToString());

          // Any other status, such as "Em Aberto" or an unexpected text, goes on to the stock
          // check.
          switch (this.Situacao)
          {
            case "Encerrada": throw new Exception("Operação não permitida para ordem encerrada!"); 
            case "Cancelada": throw new Exception("A ordem já está cancelada!");
          }

          // Balanco's QuantidadeRetirada is already net of returns, so an order whose withdrawals
          // were fully returned can still be cancelled.
          if(this.Balanco.Itens.Any(i => i.QuantidadeRetirada > 0))
            throw new Exception("A OS possui retiradas!");

          // TimeStamp comes from the DTO, recording the last-change marker the caller supplied
          // along with the new status.
          this.Situacao = "Cancelada";
          this.DataCancelamento = cancelamento.Data;
          this.MotivoCancelamento = cancelamento.Motivo;
          this.TimeStamp = cancelamento.TimeStamp;
        }
        
        /// <summary>
        /// Desfaz o cancelamento, retornando a situação da ordem para "Aberta" caso esteja cancelada.
        /// </summary>
        /// <param name="timeStamp">Marcador de última alteração.</param>
        public void DesfazCancelamento(byte[] timeStamp)
        {
          // Only the status is checked. Stock movements and dates are not looked at, and the date
          // and motive are cleared so a later Cancela starts from empty values.
          if(this.Situacao != "Cancelada")
            throw new Exception("Ordem não cancelada!");

          this.Situacao = "Em Aberto";
          this.DataCancelamento = null;
          this.MotivoCancelamento = null;
          this.TimeStamp = timeStamp;
        }
        
        /// <summary>
        /// Encerra a OS caso esteja aberta e possua ao menos um apontamento.
        /// </summary>
        /// <param name="encerramento">Dados do encerramento, com a medição opcional.</param>
        public void Encerra(EncerramentoDeOrdemDeServicoDTO encerramento)
        {
          // Any status other than the two rejected ones, such as "Em Aberto", reaches the log
          // checks.
          switch (this.Situacao)
          {
            case "Encerrada": throw new Exception("A ordem já está encerrada!"); 
            case "Cancelada": throw new Exception("Operação não permitida para ordem cancelada!"); 
            default:
              if(!this.Apontamentos.Any())
                throw new Exception("A ordem não possui apontamento(s)!");
                  break;
          }
            // At least one log entry needs an end date, and at least one needs non-zero hours.
            // These need not be the same log entry.
            if (this.Apontamentos.All(a => !a.DataEHoraTermino.HasValue))
                throw new Exception("A ordem não possui apontamento com informação da data de término!");
            // Example: log A with an end date and 0 hours and log B with no end date and 2.5 hours
            // together pass both checks, so the order can be closed.
            if (this.Apontamentos.All(a => !a.HorasTrabalhadas.HasValue || a.HorasTrabalhadas == 0))
                throw new Exception("A ordem não possui apontamento com informação de horas trabalhadas!");
            this.Situacao = "Encerrada";
            // Situacao is already set by this point, so an order closes even when no measurement
            // is supplied. Encerra does not touch TimeStamp.
            if (encerramento.Medicao != null)
            {
                this.Medicao = encerramento.Medicao.QuantidadeMedida;
                this.PrecoUnitario = encerramento.Medicao.PrecoUnitario;
                this.ValorTotal = encerramento.Medicao.ValorTotal;
            }
        }

        /// <summary>
        /// Reabre ordens caso estejam encerradas e não autorizadas para pagamento.
        /// </summary>
        public void Reabre()
        {
            // Only Situacao changes. Medicao, PrecoUnitario and ValorTotal from the earlier
            // closure stay in place.
            switch (this.Situacao)
            {
                case "Cancelada": throw new Exception("Operação não permitida para ordem cancelada!");
                case "Em Aberto": throw new Exception("Operação não permitida para ordem em aberto!");
                // Anything that is not cancelled or open, such as "Encerrada", may be reopened
                // unless a payment authorisation exists.
                default:
                    if (this.IdAutorizacaoDePagamento != null)
                        throw new Exception("Ordem com pagamento já autorizado!");
                    break;
            }

            this.Situacao = "Em Aberto";
        }

        /// <summary>
        /// Identifica quais itens de estoque foram excluídos na atualização da OS.
        /// </summary>
        /// <param name="ordemDTO">DTO com os dados atualizados da OS.</param>
        /// <returns>Lista de insumos que foram excluídos.</returns>
        public List<InsumoBO> IdentificaInsumosExcluidos(OrdemDeServicoDTO ordemDTO)
        {
            // A null DTO list counts as empty, so every current input is returned. This must run
            // before Atualiza, because afterwards Insumos already mirrors the DTO and the result
            // is empty. Example: current inputs on items 10 and 20 and DTO inputs on 20 and 30
            // return the input on 10.
            IEnumerable<int> idsInsumos = ordemDTO.Insumos != null ? ordemDTO.Insumos.Select(i => i.IdItemDeEstoque).Distinct() : new List<int>();
            // The comparison is by stock item, not by input Id. An item kept under a new line is
            // not counted as removed.
            return Insumos.Where(insumo => !idsInsumos.Contains(insumo.IdItemDeEstoque)).ToList();
        }

        /// <summary>
        /// Efetua a baixa do estoque dos itens retirados da OS.
        /// </summary>
        /// <param name="retirada">DTO com os itens retirados.</param>
        /// <returns>Lista de movimentos de estoque gerados.</returns>
        public List<MovimentoDeEstoqueBO> BaixaEstoques(MovimentacaoDeInsumosDTO retirada)
        {
            // Builds one SAIDA movement per requested item and saves nothing. The caller later
            // hands this list to ContabilizaRetiradasDeEstoque, which matches it back by stock
            // item.
            var movimentos = new List<MovimentoDeEstoqueBO>();

            // The withdrawal date is compared only with the issue date. No upper bound is checked
            // here.
            if (retirada.Data < this.DataDeEmissao)
                throw new Exception("Data da retirada inferior à data de emissão da ordem de serviço!");

            // Tolerância de retirada em cima do saldo.
            var parametroDeSistema = repositorio.ParametrosDeSistema;
            // The parameter is a percentage, so a value of 5 becomes 0.05.
            decimal tolerancia = parametroDeSistema.ValorDeParametroAsDecimal("PERCENTAGEM_TOLERANCIA_RETIRADAS_ESTOQUE") / 100M;

            // Recupera os saldos atuais de todos os itens de estoque presentes na OS.
            var repositorioDeSaldos = repositorio.SaldosDeEstoque;
            var locais = retirada.IdLocalDeArmazenagem;
            var idsItensDeEstoque = IdsItensDeEstoque;
            // Balances are fetched once, before the loop, for every stock item on the order at the
            // chosen location. Two lines for the same item in one request are therefore both
            // valued against the same starting balance.
            var saldos = repositorioDeSaldos.ListaSaldosAtuaisDoLocal(locais, idsItensDeEstoque);
            // ToDictionary throws if the repository returns two balances for one item.
            var saldosPorItem = saldos.ToDictionary(s => s.IdItem);

            foreach (MovimentacaoDeInsumosDTO.Item item in retirada.Itens)
            {
                // Verifica a existência do item e retirada de quantidade superior ao saldo para o item em questão.
                var insumo = Insumos.FirstOrDefault(i => i.IdItemDeEstoque == item.IdItem);
                if (insumo == null)
                    throw new Exception($"O insumo {item.IdItem} não consta na ordem de serviço!");

                // Não pôde ser colocado na criteria, porque o saldo se altera na medida em que os itens são baixados. Precisaria ser consultado o banco novamente.
                // <= (SaldoARetirar + TolerânciaDaRetirada) <- Coloca um delta de tolerância para lidar com os diferentes arredondamentos da conversão de unidade
                if (item.Quantidade > insumo.SaldoARetirar + insumo.QuantidadeTotal * tolerancia)
                    throw new Exception("A quantidade de " + item.NomeDoItem + " está acima do saldo da ordem!");

                // Em estoques novos (sem saldos em nenhum local de armazenagem), o custo médio será zero, 
                // pois o valor utilizado foi o valor anterior informado no NFe.
                var saldoAtual = saldosPorItem.ContainsKey(item.IdItem) ? saldosPorItem[item.IdItem] : new SaldoDeEstoqueDTO();
                // When the withdrawal takes the whole balance or more, Valor is the entire stock
                // value, leaving no rounding residue. Otherwise it is quantity × average cost,
                // rounded to 2 places. Example: a balance of 40 units worth 1000.00 at 25.00 gives
                // 250.00 for 10 units, and 1000.00 for 40 or 45.
                var movimentoDeEstoque = new MovimentoDeEstoqueBO()
                {
                    CustoMedio = saldoAtual.CustoMedio,
                    DataEHora = DateTime.Now,
                    DataReferencia = retirada.Data,
                    Historico = ("APLICAÇÃO DE " + insumo.ItemDeEstoque.Nome.ToUpper() + " EM " + Cultura.Nome + " TALHÃO " + CodigosDosTalhoes).Truncate(150),
                    IdItem = item.IdItem,
                    IdLocal = retirada.IdLocalDeArmazenagem,
                    IdOrigem = this.Id,
                    IdPesagem = item.IdPesagem,
                    IdUnidadeDeMedida = insumo.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = insumo.ItemDeEstoque.IdUnidade,
                    IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = 1.0M,
                    Natureza = "SAIDA",
                    NumeroDocumento = $"OS { Id }",
                    NumeroDeVolumes = item.Quantidade,
                    Origem = "Ordem de serviço",
                    Quantidade = item.Quantidade,
                    Valor = item.Quantidade >= saldoAtual.Quantidade ? saldoAtual.Valor : decimal.Round(item.Quantidade * saldoAtual.CustoMedio, 2),
                    Repositorio = repositorio
                };
                movimentos.Add(movimentoDeEstoque);
            }

            return movimentos;
        }

        /// <summary>
        /// Single-item version of BaixaEstoques for a mobile withdrawal event. It queries the
        /// balance for just this item and location, after the order checks pass.
        /// </summary>
        public MovimentoDeEstoqueBO BaixaEstoque(MobileDataTransfer.Events.RetiradaDeInsumoIncluida retirada)
        {
            if (retirada.DataReferencia < this.DataDeEmissao)
                throw new Exception("Data da retirada inferior à data de emissão da ordem de serviço!");

            // Tolerância de retirada em cima do saldo.
            var parametroDeSistema = repositorio.ParametrosDeSistema;
            decimal tolerancia = parametroDeSistema.ValorDeParametroAsDecimal("PERCENTAGEM_TOLERANCIA_RETIRADAS_ESTOQUE") / 100M;

            // Verifica a existência do item e retirada de quantidade superior ao saldo para o item em questão.
            var insumo = Insumos.FirstOrDefault(i => i.IdItemDeEstoque == retirada.IdItemDeEstoque);
            if (insumo == null)
                throw new Exception($"O insumo {retirada.IdItemDeEstoque} não consta na ordem de serviço!");

            // Não pôde ser colocado na criteria, porque o saldo se altera na medida em que os itens são baixados. Precisaria ser consultado o banco novamente.
            // <= (SaldoARetirar + TolerânciaDaRetirada) <- Coloca um delta de tolerância para lidar com os diferentes arredondamentos da conversão de unidade
            if (retirada.Quantidade > insumo.SaldoARetirar + retirada.Quantidade * tolerancia)
                throw new Exception("A quantidade retirada está acima do saldo da ordem!");
            
            // Recupera os saldos atuais do item de estoque em questão.
            var saldoAtual = repositorio.SaldosDeEstoque.ConsultaSaldoAtual(retirada.IdLocalDeArmazenagem, retirada.IdItemDeEstoque);

            // Em estoques novos (sem saldos em nenhum local de armazenagem), o custo médio será zero, 
            // pois o valor utilizado foi o valor anterior informado no NFe.
            var movimentoDeEstoque = new MovimentoDeEstoqueBO()
            {
                CustoMedio = saldoAtual.CustoMedio,
                DataEHora = DateTime.Now,
                DataReferencia = retirada.DataReferencia,
                Historico = ("APLICAÇÃO DE " + insumo.ItemDeEstoque.Nome.ToUpper() + " EM " + Cultura.Nome + " TALHÃO " + CodigosDosTalhoes),
                IdItem = retirada.IdItemDeEstoque,
                IdLocal = retirada.IdLocalDeArmazenagem,
                IdOrigem = this.Id,
                IdUnidadeDeMedida = insumo.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = insumo.ItemDeEstoque.IdUnidade,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = 1.0M,
                Natureza = "SAIDA",
                NumeroDocumento = $"OS { Id }",
                NumeroDeVolumes = retirada.Quantidade,
                Origem = "Ordem de serviço",
                Quantidade = retirada.Quantidade,
                Valor = retirada.Quantidade >= saldoAtual.Quantidade ? saldoAtual.Valor : decimal.Round(retirada.Quantidade * saldoAtual.CustoMedio, 2),
                Repositorio = repositorio
            };

            return movimentoDeEstoque;
        }

        /// <summary>
        /// Efetua a devolução para o estoque o uso antecipado de insumos.
        /// </summary>
        /// <param name="devolucao">DTO com as movimentações de devolução.</param>
        /// <returns>Lista de movimentos de entrada geradas.</returns>
        public List<MovimentoDeEstoqueBO> DevolveEstoques(MovimentacaoDeInsumosDTO devolucao)
        {
            // Builds ENTRADA movements valued at the net average cost of what this order withdrew
            // and has not yet returned of the item, not at the current stock cost. Nothing is
            // saved here.
            var movimentos = new List<MovimentoDeEstoqueBO>();

            if (devolucao.Data < this.DataDeEmissao)
                throw new Exception("Data da devolução inferior à data de emissão da ordem de serviço!");

            // The location is loaded only to take its Id for the movements.
            var local = repositorio.LocaisDeArmazenagem.ConsultaLocal(devolucao.IdLocalDeArmazenagem);
            local.Repositorio = repositorio;

            // Recupera os movimentos relativos a essa OS.
            var movimentos2 = repositorio.MovimentosDeEstoque.ListaMovimentos("Ordem de serviço", Id);
            // ToLookup returns an empty group for an item with no stored movements. Its sums are
            // then 0, and the check below throws for that item.
            var movimentosDaOrdem = movimentos2.ToLookup(m => m.IdItem);

            foreach (MovimentacaoDeInsumosDTO.Item item in devolucao.Itens)
            {
                // Verifica a existência do item e devolução de quantidade superior ao que foi retirado.
                var insumo = Insumos.FirstOrDefault(i => i.IdItemDeEstoque == item.IdItem);
                if (insumo == null)
                    throw new Exception($"O insumo {item.IdItem} não consta na ordem de serviço!");

                // Recupera retiradas e devoluções anteriores.
                var movimentosDotalItem = movimentosDaOrdem[item.IdItem];
                // Example: withdrawals of 30 worth 300.00 and 20 worth 220.00, with one return of
                // 10 worth 104.00, give a net quantity of 40 and a net value of 416.00. The
                // average cost is then 10.40.
                var saldoDaQuantidade = movimentosDotalItem.Sum(m => m.Natureza == "SAIDA" ? m.Quantidade : -m.Quantidade);
                var saldoDoValor = movimentosDotalItem.Sum(m => m.Natureza == "SAIDA" ? m.Valor : -m.Valor);

                // Valida a existência de algum saldo para devolução. 
                // Obs.: A validação de quantidade é executada no estoque em si, através da valericação de custo médio.
                if (saldoDaQuantidade <= 0)
                    throw new Exception("Devolução do material " + item.NomeDoItem + " excede a quantidade retirada!");

                // Em estoques novos (sem saldos em nenhum local de armazenagem), o custo médio será zero, 
                // pois o valor utilizado foi o valor anterior informado no NFe.
                var custoMedio = saldoDoValor / saldoDaQuantidade;
                // Valor uses the unrounded cost, while the stored CustoMedio is rounded to 4
                // places. Example: a net value of 100.00 over 3 units gives 33.3333…, and
                // returning 2 units gives a Valor of 66.67.
                var movimentoDeEstoque = new MovimentoDeEstoqueBO()
                {
                    CustoMedio = decimal.Round(custoMedio, 4),
                    DataEHora = DateTime.Now,
                    DataReferencia = devolucao.Data,
                    Historico = $"DEVOLUÇÃO DE { insumo.ItemDeEstoque.Nome.ToUpper() } CFME ORDEM DE SERVIÇO { Id }",
                    IdItem = item.IdItem,
                    IdLocal = local.Id,
                    IdOrigem = this.Id,
                    IdPesagem = item.IdPesagem,
                    IdUnidadeDeMedida = insumo.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = insumo.ItemDeEstoque.IdUnidade,
                    IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = 1.0M,
                    Natureza = "ENTRADA",
                    NumeroDeVolumes = item.Quantidade,
                    Origem = "Ordem de serviço",
                    Quantidade = item.Quantidade,
                    Valor = decimal.Round(item.Quantidade * custoMedio, 2),
                };
                movimentos.Add(movimentoDeEstoque);
            }

            return movimentos;
        }

        /// <summary>
        /// Single-item counterpart of DevolveEstoques for a mobile return event. It uses the same
        /// net-cost calculation, and the movement built here carries this order's repository.
        /// </summary>
        public MovimentoDeEstoqueBO DevolveEstoque(MobileDataTransfer.Events.DevolucaoDeInsumoIncluida devolucao)
        {
            if (devolucao.DataReferencia < this.DataDeEmissao)
                throw new Exception("Data da devolução inferior à data de emissão da ordem de serviço!");

            var local = repositorio.LocaisDeArmazenagem.ConsultaLocal(devolucao.IdLocalDeArmazenagem);
            local.Repositorio = repositorio;

            // Recupera os movimentos relativos a essa OS.
            var repositorioDeMovimentos = repositorio.MovimentosDeEstoque;
            var movimentos = repositorioDeMovimentos.ListaMovimentos("Ordem de serviço", Id);
            var movimentosDaOrdem = movimentos.ToLookup(m => m.IdItem);
       
            // Verifica a existência do item e devolução de quantidade superior ao que foi retirado.
            var insumo = Insumos.FirstOrDefault(i => i.IdItemDeEstoque == devolucao.IdItemDeEstoque);
            if (insumo == null)
                throw new Exception("O insumo não consta na ordem de serviço!");

            // Recupera retiradas e devoluções anteriores.
            var movimentosDotalItem = movimentosDaOrdem[devolucao.IdItemDeEstoque];
            // The same net figures as in DevolveEstoques: SAIDA adds and any other nature
            // subtracts, for both quantity and value.
            var saldoDaQuantidade = movimentosDotalItem.Sum(m => m.Natureza == "SAIDA" ? m.Quantidade : -m.Quantidade);
            var saldoDoValor = movimentosDotalItem.Sum(m => m.Natureza == "SAIDA" ? m.Valor : -m.Valor);

            // Valida a existência de algum saldo para devolução. 
            // Obs.: A validação de quantidade é executada no estoque em si, através da valericação de custo médio.
            if (saldoDaQuantidade <= 0)
                throw new Exception("Devolução do material excede a quantidade retirada!");

            // Em estoques novos (sem saldos em nenhum local de armazenagem), o custo médio será zero, 
            // pois o valor utilizado foi o valor anterior informado no NFe.
            var custoMedio = saldoDoValor / saldoDaQuantidade;
            var movimentoDeEstoque = new MovimentoDeEstoqueBO()
            {
                CustoMedio = decimal.Round(custoMedio, 4),
                DataEHora = DateTime.Now,
                DataReferencia = devolucao.DataReferencia,
                Historico = $"DEVOLUÇÃO DE { insumo.ItemDeEstoque.Nome.ToUpper() } CFME ORDEM DE SERVIÇO { Id }",
                IdItem = devolucao.IdItemDeEstoque,
                IdLocal = local.Id,
                IdOrigem = this.Id,
                IdUnidadeDeMedida = insumo.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = insumo.ItemDeEstoque.IdUnidade,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = 1.0M,
                Natureza = "ENTRADA",
                NumeroDeVolumes = devolucao.Quantidade,
                Origem = "Ordem de serviço",
                Quantidade = devolucao.Quantidade,
                Repositorio = repositorio,
                Valor = decimal.Round(devolucao.Quantidade * custoMedio, 2),
            };

            return movimentoDeEstoque;
        }

        /// <summary>
        /// Contabiliza as retiradas de estoque movimentadas num retirada de insumos.
        /// </summary>
        /// <param name="retirada">DTO com os dados da retirada.</param>
        /// <param name="movimentosDeEstoque">Lista de movimentos de estoque efetuados previamente.</param>
        public List<LancamentoContabilBO> ContabilizaRetiradasDeEstoque(MovimentacaoDeInsumosDTO retirada, IEnumerable<MovimentoDeEstoqueBO> movimentosDeEstoque)
        {
            // Expects the movements BaixaEstoques produced for the same request. Each requested
            // item must find its movement by stock item id, or the method throws before building
            // that item's entry.
            var lancamentos = new List<LancamentoContabilBO>();

            // The location supplies the company, IdEmpresa, for every entry built in this call.
            var local = repositorio.LocaisDeArmazenagem.ConsultaLocal(retirada.IdLocalDeArmazenagem);
            local.Repositorio = repositorio;

            // ToDictionary throws if two movements share an item, so each item may appear at most
            // once in movimentosDeEstoque.
            var movimentosDeEstoquePorItem = movimentosDeEstoque.ToDictionary(b => b.IdItem);

            foreach (MovimentacaoDeInsumosDTO.Item item in retirada.Itens)
            {
                // Verifica a existência do item
                var insumo = Insumos.FirstOrDefault(i => i.IdItemDeEstoque == item.IdItem);
                if (insumo == null)
                    throw new Exception($"O insumo {item.IdItem} não consta na ordem de serviço!");

                // Recupera o movimento de estoque correspondente
                if (!movimentosDeEstoquePorItem.ContainsKey(insumo.IdItemDeEstoque))
                    throw new Exception("Baixa de estoque de " + insumo.ItemDeEstoque.Nome + " não encontrada!");
                var movimentoDeEstoque = movimentosDeEstoquePorItem[insumo.IdItemDeEstoque];

                // Valida a conta de custos informada no item do insumo.
                if (!insumo.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue)
                    throw new Exception("O insumo " + insumo.ItemDeEstoque.Nome + " não está vinculado a uma conta de custos de produção!");


                // Cabeçalho do lançamento contábil.
                var lancamento = new LancamentoContabilBO()
                {
                    IdOrigem = movimentoDeEstoque.Id,
                    Origem = "MovimentoDeEstoque",
                    DataReferencia = retirada.Data,
                    Historico = ($"APLICAÇÃO DE {item.Quantidade:#,##0.####} { insumo.ItemDeEstoque.Unidade.Abreviatura} DE { item.NomeDoItem } EM { Cultura.Nome } TALHÃO { CodigosDosTalhoes }").Truncate(150),
                    IdAnoAgricola = IdAnoAgricola,
                    IdEmpresa = local.IdEmpresa,
                    NumeroDocumento = $"OS { Id }",
                    Valor = movimentoDeEstoque.Valor,
                    Repositorio = repositorio
                };

                // This check must come before the loop, because each field's share is divided by
                // Area.
                if (Area == 0)
                    throw new Exception("Área total das lavouras igual a zero!");

                // Débitos.
                foreach (var lavoura in Lavouras)
                {
                    // The split uses the summed Area of the fields, while the devolução methods
                    // divide by AreaTotal. Both hold the same total only after Atualiza has set
                    // AreaTotal from the same fields.
                    var percentagemNaLavoura = lavoura.Area / Area;
                    // decimal.Round uses banker's rounding, so 0.125 becomes 0.12. Example: three
                    // fields of 10 ha and a value of 100.00 give 33.33 three times, a total of
                    // 99.99, against a header of 100.00.
                    var partida = new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = insumo.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                        IdCentroDeCustos = lavoura.Lavoura.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lavoura.Lavoura.CentroDeCusto.IdUnidade,
                        Quantidade = decimal.Round(movimentoDeEstoque.Quantidade * percentagemNaLavoura, 2),
                        ValorDebito = decimal.Round(movimentoDeEstoque.Valor * percentagemNaLavoura, 2),
                    };
                    // Every field adds one debit line on the input's cost account, tagged with the
                    // field's cost centre and that centre's business unit.
                    lancamento.AdicionaPartida(partida);
                }
                // Each per-field debit is rounded on its own, so the debits can sum a few cents
                // away from Valor. AjustaDebitos is called with the header value so the split can
                // be brought back to that total before the single credit is added.
                lancamento.AjustaDebitos(lancamento.Valor.Value);

                // Créditos
                var partidaCredito = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = insumo.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    ValorCredito = movimentoDeEstoque.Valor
                };
                lancamento.AdicionaPartida(partidaCredito);

                // After subscribing, the entry follows changes on the stock movement, such as its
                // Id, which is assigned once the movement is saved.
                movimentoDeEstoque.PropertyChanged += lancamento.OrigemChanged;
                // Valida runs on the finished entry, after both the debits and the credit are in
                // place.
                lancamento.Valida();

                lancamentos.Add(lancamento);
            }

            return lancamentos;
        }

        /// <summary>
        /// Contabiliza as retiradas de estoque movimentadas num retirada de insumos.
        /// </summary>
        /// <param name="movimentoDeEstoque">Movimento de estoque efetuado previamente.</param>
        public LancamentoContabilBO ContabilizaRetiradaDeEstoque(MovimentoDeEstoqueBO movimentoDeEstoque)
        {
            // Single-movement counterpart built from a movement that already exists. The company
            // comes from the movement's location, and the date, quantity and unit come from the
            // movement itself.
            var local = repositorio.LocaisDeArmazenagem.ConsultaLocal(movimentoDeEstoque.IdLocal);
            if(local == null)
                throw new Exception($"Local de armazenagem {movimentoDeEstoque.IdLocal} não existe ou não permitido!");
            local.Repositorio = repositorio;

            // The cost account is read through the movement's own ItemDeEstoque rather than
            // through an input of this order, so the item need not be listed in Insumos.
            if (!movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue)
                throw new Exception("Conta de custos não parametrizada!");

            // Cabeçalho do lançamento contábil.
            var lancamento = new LancamentoContabilBO()
            {
                Origem = "MovimentoDeEstoque",
                IdOrigem = movimentoDeEstoque.Id,
                DataReferencia = movimentoDeEstoque.DataReferencia,
                Historico = ($"APLICAÇÃO DE {movimentoDeEstoque.Quantidade:#,##0.####} { movimentoDeEstoque.ItemDeEstoque.Unidade.Abreviatura} DE { movimentoDeEstoque.ItemDeEstoque.Nome } EM { Cultura.Nome } TALHÃO { CodigosDosTalhoes }").Truncate(150),
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = local.IdEmpresa,
                NumeroDocumento = $"OS { Id }",
                Valor = movimentoDeEstoque.Valor,
                Repositorio = repositorio
            };

            if (Area == 0)
                throw new Exception("Área total das lavouras igual a zero!");

            // Débitos.
            foreach (var lavoura in this.Lavouras)
            {
                // The split divides by the computed Area, as ContabilizaRetiradasDeEstoque does.
                // Example: fields of 40 and 60 take 40% and 60% of the quantity and the value.
                var percentagemNaLavoura = lavoura.Area / Area;
                var partida = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                    IdCentroDeCustos = lavoura.Lavoura.IdCentroDeCusto,
                    IdUnidadeDeNegocios = lavoura.Lavoura.CentroDeCusto.IdUnidade,
                    Quantidade = decimal.Round(movimentoDeEstoque.Quantidade * percentagemNaLavoura, 2),
                    ValorDebito = decimal.Round(movimentoDeEstoque.Valor * percentagemNaLavoura, 2),
                };
                lancamento.AdicionaPartida(partida);
            }
            lancamento.AjustaDebitos(lancamento.Valor.Value);

            // Créditos
            var partidaCredito = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorCredito = movimentoDeEstoque.Valor
            };
            lancamento.AdicionaPartida(partidaCredito);

            movimentoDeEstoque.PropertyChanged += lancamento.OrigemChanged;
            lancamento.Valida();

            return lancamento;
        }

        /// <summary>
        /// Contabiliza as devoluções de estoque movimentadas para consumo/utilização antecipada de insumos.
        /// </summary>
        /// <param name="devolucao">DTO com os dados da devolução.</param>
        /// <param name="movimentosDeEstoque">Lista de movimentos de estoque efetuados previamente.</param>
        public List<LancamentoContabilBO> ContabilizaDevolucaoDeEstoque(MovimentacaoDeInsumosDTO devolucao, IEnumerable<MovimentoDeEstoqueBO> movimentosDeEstoque)
        {
            // Expects the ENTRADA movements DevolveEstoques produced for the same request, at most
            // one per stock item, because ToDictionary throws on a repeat.
            var lancamentos = new List<LancamentoContabilBO>();

            var local = repositorio.LocaisDeArmazenagem.ConsultaLocal(devolucao.IdLocalDeArmazenagem);

            var movimentosDeEstoquePorItem = movimentosDeEstoque.ToDictionary(b => b.IdItem);

            foreach (MovimentacaoDeInsumosDTO.Item item in devolucao.Itens)
            {
                // Verifica a existência do item
                var insumo = Insumos.FirstOrDefault(i => i.IdItemDeEstoque == item.IdItem);
                if (insumo == null)
                    throw new Exception($"O insumo {item.IdItem} não consta na ordem de serviço!");

                // Recupera o movimento de estoque correspondente
                if (!movimentosDeEstoquePorItem.ContainsKey(insumo.IdItemDeEstoque))
                    throw new Exception("Devolução de estoque de " + insumo.ItemDeEstoque.Nome + " não encontrada!");
                var movimentoDeEstoque = movimentosDeEstoquePorItem[insumo.IdItemDeEstoque];

                // Valida a conta de custos informada no item do insumo.
                if (!insumo.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue)
                    throw new Exception("O insumo " + insumo.ItemDeEstoque.Nome + " não está vinculado a uma conta de custos de produção!");

                // Cabeçalho do lançamento contábil.
                var lancamento = new LancamentoContabilBO()
                {
                    Origem = "MovimentoDeEstoque",
                    IdOrigem = movimentoDeEstoque.Id,
                    DataReferencia = devolucao.Data,
                    Historico = $"DEVOLUÇÃO DE { item.Quantidade:#,##0.####} { item.AbreviaturaDaUnidade} DE { item.NomeDoItem } CFME ORDEM DE SERVIÇO { Id }",
                    IdAnoAgricola = IdAnoAgricola,
                    IdEmpresa = local.IdEmpresa,
                    NumeroDocumento = $"OS { Id }",
                    Valor = movimentoDeEstoque.Valor,
                    Repositorio = repositorio
                };

                // This divides by the stored AreaTotal, not the computed Area. The check keeps
                // that division away from zero.
                if (AreaTotal == 0)
                    throw new Exception("Área total das lavouras igual a zero!");

                // Créditos.
                foreach (var lavoura in Lavouras)
                {
                    // The devolução mirrors the withdrawal entry: the fields' cost centres are
                    // credited and the stock account is debited.
                    var percentagemNaLavoura = lavoura.Area / AreaTotal;
                    var partida = new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = insumo.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                        IdCentroDeCustos = lavoura.Lavoura.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lavoura.Lavoura.CentroDeCusto.IdUnidade,
                        Quantidade = decimal.Round(movimentoDeEstoque.Quantidade * percentagemNaLavoura, 2),
                        ValorCredito = decimal.Round(movimentoDeEstoque.Valor * percentagemNaLavoura, 2),
                    };
                    lancamento.AdicionaPartida(partida);
                }
                // The credits are rounded per field, so AjustaCreditos receives the header value
                // to reconcile them before the single debit is added.
                lancamento.AjustaCreditos(lancamento.Valor.Value);

                // Débito
                var partidaDebito = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = insumo.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    ValorDebito = movimentoDeEstoque.Valor
                };
                lancamento.AdicionaPartida(partidaDebito);

                movimentoDeEstoque.PropertyChanged += lancamento.OrigemChanged;
                lancamento.Valida();

                lancamentos.Add(lancamento);
            }

            return lancamentos;
        }

        /// <summary>
        /// Contabiliza a devolução de estoque movimentado para consumo/utilização antecipada de insumo em questão.
        /// </summary>
        /// <param name="movimentoDeEstoque">Movimento de estoque efetuado previamente para a devolução em questão.</param>
        public LancamentoContabilBO ContabilizaDevolucaoDeEstoque(MovimentoDeEstoqueBO movimentoDeEstoque)
        {
            // The company is taken from the movement's LocalDeArmazenagem navigation, not loaded
            // separately, and the date and quantity come from the movement itself.
            if (!movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue)
                throw new Exception("O insumo não está vinculado a uma conta de custos de produção!");

            // Cabeçalho do lançamento contábil.
            var lancamento = new LancamentoContabilBO()
            {
                Origem = "MovimentoDeEstoque",
                IdOrigem = movimentoDeEstoque.Id,
                DataReferencia = movimentoDeEstoque.DataReferencia,
                Historico = $"DEVOLUÇÃO DE { movimentoDeEstoque.Quantidade:#,##0.####} { movimentoDeEstoque.ItemDeEstoque.Unidade.Abreviatura} DE { movimentoDeEstoque.ItemDeEstoque.Nome } CFME ORDEM DE SERVIÇO { Id }",
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = movimentoDeEstoque.LocalDeArmazenagem.IdEmpresa,
                NumeroDocumento = $"OS { Id }",
                Valor = movimentoDeEstoque.Valor,
                Repositorio = repositorio
            };

            if (AreaTotal == 0)
                throw new Exception("Área total das lavouras igual a zero!");

            // Créditos.
            foreach (var lavoura in Lavouras)
            {
                // Example: AreaTotal 100 with fields of 25 and 75 credits 25% and 75% of the
                // movement's value, each rounded to 2 places.
                var percentagemNaLavoura = lavoura.Area / AreaTotal;
                var partida = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                    IdCentroDeCustos = lavoura.Lavoura.IdCentroDeCusto,
                    IdUnidadeDeNegocios = lavoura.Lavoura.CentroDeCusto.IdUnidade,
                    Quantidade = decimal.Round(movimentoDeEstoque.Quantidade * percentagemNaLavoura, 2),
                    ValorCredito = decimal.Round(movimentoDeEstoque.Valor * percentagemNaLavoura, 2),
                };
                lancamento.AdicionaPartida(partida);
            }
            lancamento.AjustaCreditos(lancamento.Valor.Value);

            // Débito
            var partidaDebito = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorDebito = movimentoDeEstoque.Valor
            };
            lancamento.AdicionaPartida(partidaDebito);

            movimentoDeEstoque.PropertyChanged += lancamento.OrigemChanged;
            lancamento.Valida();

            return lancamento;
        }

        /// <summary>
        /// Contabiliza a ordem de serviço, caso esteja "Fechada" e possuir ordem de compra como fonte de geração (serviço interno).
        /// </summary>
        /// <returns>Lançamento contábil.</returns>
        public LancamentoContabilBO ContabilizaPrestacaoDeServicosInterna()
        {
            // Recupera o último apontamento. Essa informação será utilizada para estabelecer a data do lançamento contábil e para buscar a medição aprovada que será utilizada como base de valor.
            var apontamento = Apontamentos
                .Where(a => a.DataEHoraTermino != null)
                .OrderByDescending(a => a.DataEHoraTermino)
                .FirstOrDefault();

            // Conta para débito padrão para contabilização dos serviços;
            var repositorioContas = repositorio.ContasContabeis;
            // Both accounts are resolved from system parameters by name. A missing account stops
            // the method before any entry is built.
            var contaDebito = repositorioContas.ConsultaContaParametrizada("CONTA_DEBITO_SERVICOS_INTERNOS");
            if (contaDebito == null)
                throw new Exception("Conta para débito do serviço prestado não encontrada!");
            // An account that already carries a repository keeps it, and only a missing one gets
            // this order's.
            contaDebito.Repositorio = contaDebito.Repositorio ?? repositorio;

            // Conta para crédito padrão para contabilização dos serviços;
            var contaCredito = repositorioContas.ConsultaContaParametrizada("CONTA_CREDITO_SERVICOS_INTERNOS");
            if (contaCredito == null)
                throw new Exception("Conta para crédito do serviço prestado não encontrada!");
            contaCredito.Repositorio = contaCredito.Repositorio ?? repositorio;


            CentroDeCustoBO centroDeCustos = null;
            // The cost centre and the business unit for the credit are looked up only when the
            // credit account requires them. A parameter value of 0 counts as not configured and
            // throws.
            if (contaCredito.ExigeCentroDeCustos)
            {
                // Centro de custos do crédito.
                var repositorioDeCentros = repositorio.CentrosDeCustos;
                var idDoCentroDeCustos = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CENTRO_DE_CUSTOS_CREDITO_SERVICOS_INTERNOS");
                if (idDoCentroDeCustos == 0)
                    throw new Exception("Centro de custos para crédito do serviço prestado não informado!");
                centroDeCustos = repositorioDeCentros.Consulta(idDoCentroDeCustos);
                if (centroDeCustos == null)
                    throw new Exception("Centro de custos para crédito do serviço prestado não encontrado!");
                centroDeCustos.Repositorio = centroDeCustos.Repositorio ?? repositorio;
            }

            UnidadeDeNegocioBO unidadeDeNegocios = null;
            if (contaCredito.ExigeUnidadeDeNegocios)
            {
                // Unidade de negócios do crédito.
                var repositorioUnidades = repositorio.UnidadesDeNegocio;
                var idDaUnidadeDeNegocios = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("UNIDADE_DE_NEGOCIO_CREDITO_SERVICOS_INTERNOS");
                if (idDaUnidadeDeNegocios == 0)
                    throw new Exception("Unidade de negócios para crédito do serviço prestado não informada!");
                unidadeDeNegocios = repositorioUnidades.ConsultaUnidade(idDaUnidadeDeNegocios);
                if (unidadeDeNegocios == null)
                    throw new Exception("Unidade de negócios para crédito do serviço prestado não encontrada!");
                unidadeDeNegocios.Repositorio = unidadeDeNegocios.Repositorio ?? repositorio;
            }

            // Recupera item correspondente na OC
            var itensDaOrdem = OrdemDeCompra.Itens.Where(i => i.IdOperacaoAgricola == IdOperacaoAgricola && i.IdCultura == IdCultura);
            var itemDaOrdemDeCompra = itensDaOrdem.FirstOrDefault();
            if(itemDaOrdemDeCompra == null)
                throw new Exception($"A ordem de compra não contém a operação {Operacao.Nome} para a cultura de {Cultura.Nome}!");

            // Recupera as medições aprovadas.
            var medicoesDaOrdem = OrdemDeCompra.Medicoes.Where(m => m.IdItemDeOrdemDeCompra == itemDaOrdemDeCompra.Id && m.IsAprovada);
            var medicoes = medicoesDaOrdem.ToList();

            // Associa a ordem de compra às medições.
            repositorio.Associa(medicoes);

            // Pega a medição aprovada mais recente com base na data da inclusão em relação à data do apontamento com maior data de término.
            var medicoesPorData = medicoes.Where(m => m.LogDaInclusao != null && 
                (apontamento.LogDaInclusao == null || m.LogDaInclusao.DataEHora <= apontamento.LogDaInclusao.DataEHora || m.QuantidadeMedida == apontamento.AreaRealizada)
            ).OrderByDescending(m => m.LogDaInclusao.DataEHora);
            // A measurement needs an inclusion log, and then either the work log has no inclusion
            // record, or the measurement was recorded no later than that log, or it measured
            // exactly that log's AreaRealizada. The newest one wins. apontamento.LogDaInclusao is
            // read inside the filter, so the logs are fetched once per measurement checked.
            var medicao = medicoesPorData.FirstOrDefault();
            if(medicao == null)
                throw new Exception("Medição não encontrada!");


            // Cabeçalho do lançamento contábil.
            var lancamento = new LancamentoContabilBO()
            {
                DataReferencia = apontamento.DataEHoraTermino.Value.Date,
                Historico = $"SERVIÇOS DE {Operacao.Nome} - {Cultura.Nome} SAFRA {AnoAgricola.AnoFormatado} {Safra}",
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = Lavouras.First().Lavoura.IdEmpresa,
                IdOrigem = Id,
                NumeroDocumento = $"OS { Id }",
                Origem = "Ordem de serviço",
                Valor = medicao.ValorTotal,
                Repositorio = repositorio
            };

            // Débitos
            foreach (var lavoura in Lavouras)
            {
                // AreaTotal is not checked for zero in this method. A zero AreaTotal would throw
                // DivideByZeroException.
                decimal percentagemNaLavoura = lavoura.Area / AreaTotal;
                // Example: AreaTotal 100 with fields of 25 and 75 and a measured total of 1000.00
                // gives debits of 250.00 and 750.00.
                var partida = new LancamentoContabilBO.Partida()
                {
                    IdCentroDeCustos = lavoura.Lavoura.IdCentroDeCusto,
                    IdContaContabil = contaDebito.Id,
                    IdUnidadeDeNegocios = lavoura.Lavoura.CentroDeCusto.IdUnidade,
                    ValorDebito = medicao.ValorTotal * percentagemNaLavoura,
                };
                lancamento.AdicionaPartida(partida);
            }
            // The debits here are not rounded. This overload of AjustaDebitos is given the
            // partidas explicitly, so that their sum matches the measured value.
            lancamento.AjustaDebitos(lancamento.Partidas.ToList(), lancamento.Valor.Value);

            // Crédito
            var partidaDeCredito = new LancamentoContabilBO.Partida()
            {
                IdCentroDeCustos = centroDeCustos?.Id,
                IdContaContabil = contaCredito.Id,
                IdUnidadeDeNegocios = unidadeDeNegocios == null ? centroDeCustos?.IdUnidade : unidadeDeNegocios.Id,
                ValorCredito = medicao.ValorTotal
            };
            lancamento.AdicionaPartida(partidaDeCredito);
            lancamento.Valida();

            return lancamento;
        }

        #endregion

        #region Internal Methods

        private void propagaId()
        {
            // Only fields and inputs are updated here. EntityChanged calls this after taking a new
            // Id.
            foreach (var lavoura in this.Lavouras)
            {
                lavoura.IdOrdemDeServico = this.Id;
            }

            foreach (var insumo in this.Insumos)
            {
                insumo.IdOrdemDeServico = this.Id;
            }
        }

        /// <summary>
        /// Consulta o balanço dos insumos da OS com as quantidades retiradas e devolvidas.
        /// </summary>
        /// <returns>DTO com o balanço.</returns>
        private BalancoDeOrdemDeServicoDTO consultaBalanco()
        {
            // The DTO is built from the in-memory inputs, plus the stored movements listed at the
            // end.
            var balanco = new BalancoDeOrdemDeServicoDTO()
            {
                IdOrdemDeServico = this.Id,
                AreaTotal = this.AreaTotal,
                NomesDoTalhoes = this.NomesDosTalhoes,
                NomesDosOperadores = this.NomesDosOperadores,
                Itens = new List<BalancoDeOrdemDeServicoDTO.Item>()
            };

            foreach (var insumo in this.Insumos)
            {
                // Both QuantidadeRetirada and ValorTotal are net of returns. Example: 60 withdrawn
                // and 10 returned, worth 600.00 and 100.00, give 50 and 500.00, while Quantidade
                // stays the planned total.
                var item = new BalancoDeOrdemDeServicoDTO.Item()
                {
                    AbreviaturaDaUnidadeDeMedida = insumo.ItemDeEstoque.Unidade.Abreviatura,
                    IdItemDeEstoque = insumo.IdItemDeEstoque,
                    NomeDoItemDeEstoque = insumo.ItemDeEstoque.Nome,
                    Quantidade = insumo.QuantidadeTotal,
                    QuantidadeRetirada = insumo.QuantidadeRetirada - insumo.QuantidadeDevolvida,
                    ValorTotal = insumo.ValorRetirado - insumo.ValorDevolvido
                };
                balanco.Itens.Add(item);
            }

            // Each read of Balanco queries the stock movements and loads every input's item again.
            balanco.Movimentos = this.repositorio.MovimentosDeEstoque.ListaMovimentosDeOrdemDeServico(this.Id);

            return balanco;
        }

        #endregion

        #region Events - Change/Populate

        public void EntityChanged(object sender, PropertyChangedEventArgs e)
        {
          // Copies Id or TimeStamp from whichever sender raised the change, and ignores any other
          // property name. A sender without such a property makes GetProperty return null, and the
          // GetValue call then throws.
          switch (e.PropertyName)
          {
            case "Id":
              // Reflection reads Id and TimeStamp, so any sender exposing those properties can
              // feed this handler.
              this.Id = (int)sender.GetType().GetProperty("Id").GetValue(sender);
              // propagaId updates only fields and inputs. Machines, operators and log entries get
              // the new Id through OrdemChanged.
              this.propagaId();
            break;
            
            case "TimeStamp":
              // The cast requires the sender's TimeStamp to be a byte array, or a null value.
              this.TimeStamp = (byte[])sender.GetType().GetProperty("TimeStamp").GetValue(sender);
            break;
          }
        }

        #endregion

        #region Aggregates

        /// <summary>
        /// Representa as áreas nas lavouras que alvo da OS.
        /// </summary>
        public class LavouraAlvoBO : BasicBO
        {
            #region Properties and Fields - Aggregates

            /// <summary>
            /// Cache for the Lavoura navigation, cleared when IdLavoura changes.
            /// </summary>
            private LavouraBO lavoura;
            private int IdOrdemDeServico0;
            private int Sequencia0;
            private int IdLavoura0;
            private decimal Area0;

            public int IdOrdemDeServico
            {
              get { return this.IdOrdemDeServico0; }
              set
              {
                if(this.IdOrdemDeServico0 == value)
                  return;
                this.IdOrdemDeServico0 = value;
                RaisePropertyChanged(() => this.IdOrdemDeServico);
              }
            }

            public int Sequencia
            {
              get { return this.Sequencia0; }
              set
              {
                if(this.Sequencia0 == value)
                  return;
                this.Sequencia0 = value;
                RaisePropertyChanged(() => this.Sequencia);
              }
            }
    
            public int IdLavoura
            {
              get { return this.IdLavoura0; }
              set
              {
                if(this.IdLavoura0 == value)
                  return;
                this.IdLavoura0 = value;
                // Here the cache is cleared before the notifications, so a listener that reads
                // Lavoura while handling them triggers a fresh load for the new id.
                this.lavoura = null;
                RaisePropertyChanged(() => this.Lavoura);
                RaisePropertyChanged(() => this.IdLavoura);
              }
            }
      
            public decimal Area
            {
              get { return this.Area0; }
              set
              {
                if(decimal.Equals(this.Area0, value))
                  return;
                this.Area0 = value;
                RaisePropertyChanged(() => this.Area);
              }
            }

            public LavouraBO Lavoura
            {
              get
              {
                if(lavoura != null)
                    return lavoura;
                // The accounting methods read Lavoura.IdCentroDeCusto, CentroDeCusto and IdEmpresa
                // through this loader, so a field whose id does not resolve stops them with this
                // exception.
                lavoura = repositorio.Lavouras.Consulta(IdLavoura);
                if (lavoura == null)
                    throw new Exception("Lavoura não encontrada!");
                lavoura.Repositorio = repositorio;
                return lavoura;
              }
            }

            #endregion

            #region Events - Change/Populate

            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
              // The sender is cast with as. Any sender that is not an OrdemDeServicoBO yields null
              // and the property read throws, so this handler belongs on an order's
              // PropertyChanged only.
              switch (e.PropertyName)
              {
                case "Id":
                  this.IdOrdemDeServico = (sender as OrdemDeServicoBO).Id;
                  break;
            
                case "Repositorio":
                  this.repositorio = (sender as OrdemDeServicoBO).Repositorio;
                  break;
              }
            }

            public void EntityChanged(object sender, PropertyChangedEventArgs e)
            {
              switch (e.PropertyName)
              {
                case "Id":
                  // Same reflection copy as the order's EntityChanged, applied to the field row's
                  // own Id and TimeStamp.
                  this.Id = (int)sender.GetType().GetProperty("Id").GetValue(sender);
                break;
            
                case "TimeStamp":
                  this.TimeStamp = (byte[])sender.GetType().GetProperty("TimeStamp").GetValue(sender);
                break;
              }
            }

            #endregion
        }
    
        /// <summary>
        /// Representa os insumos a serem movimentos na OS.
        /// </summary>
        public class InsumoBO : BasicBO
        {
            #region Properties and Fields - Aggregates

            /// <summary>
            /// Cache for ItemDeEstoque, cleared when IdItemDeEstoque changes.
            /// </summary>
            private ItemDeEstoqueBO itemDeEstoque;
            private int IdOrdemDeServico0;
            private int IdItemDeEstoque0;
            private string NomeDoAlvoBiologico0;
            private decimal Dose0;
            private decimal QuantidadeTotal0;
            private decimal DosePorTanque0;
            private decimal QuantidadeRetirada0;
            private decimal QuantidadeDevolvida0;
            private decimal ValorRetirado0;
            private decimal ValorDevolvido0;
            private short Sequencia0;
    
            public int IdOrdemDeServico
            {
              get { return this.IdOrdemDeServico0; }
              set
              {
                if(this.IdOrdemDeServico0 == value)
                  return;
                this.IdOrdemDeServico0 = value;
                RaisePropertyChanged(() => this.IdOrdemDeServico);
              }
            }
    
            public int IdItemDeEstoque
            {
              get { return this.IdItemDeEstoque0; }
              set
              {
                if(this.IdItemDeEstoque0 == value)
                  return;
                this.IdItemDeEstoque0 = value;
                // The cache is cleared before the notifications, so a listener that reads
                // ItemDeEstoque during them gets the item for the new id.
                this.itemDeEstoque = null;
                RaisePropertyChanged(() => this.ItemDeEstoque);
                RaisePropertyChanged(() => this.IdItemDeEstoque);
              }
            }
    
            public string NomeDoAlvoBiologico
            {
              get { return this.NomeDoAlvoBiologico0; }
              set
              {
                if(string.Equals(this.NomeDoAlvoBiologico0, value, StringComparison.Ordinal))
                  return;
                this.NomeDoAlvoBiologico0 = value;
                RaisePropertyChanged(() => this.NomeDoAlvoBiologico);
              }
            }
    
            public decimal Dose
            {
              get { return this.Dose0; }
              set
              {
                if(decimal.Equals(this.Dose0, value))
                  return;
                this.Dose0 = value;
                RaisePropertyChanged(() => this.Dose);
              }
            }
    
            public decimal QuantidadeTotal
            {
              get { return this.QuantidadeTotal0; }
              set
              {
                if(decimal.Equals(this.QuantidadeTotal0, value))
                  return;
                this.QuantidadeTotal0 = value;
                // SaldoARetirar is derived from this value, so its listeners are told along with
                // the total. The withdrawn and returned setters do the same.
                RaisePropertyChanged(() => this.SaldoARetirar);
                RaisePropertyChanged(() => this.QuantidadeTotal);
              }
            }
    
            public decimal DosePorTanque
            {
              get { return this.DosePorTanque0; }
              set
              {
                if(decimal.Equals(this.DosePorTanque0, value))
                  return;
                this.DosePorTanque0 = value;
                RaisePropertyChanged(() => this.DosePorTanque);
              }
            }
    
            public decimal QuantidadeRetirada
            {
              get { return this.QuantidadeRetirada0; }
              set
              {
                if(decimal.Equals(this.QuantidadeRetirada0, value))
                  return;
                this.QuantidadeRetirada0 = value;
                RaisePropertyChanged(() => this.SaldoARetirar);
                RaisePropertyChanged(() => this.QuantidadeRetirada);
              }
            }
    
            public decimal QuantidadeDevolvida
            {
              get { return this.QuantidadeDevolvida0; }
              set
              {
                if(decimal.Equals(this.QuantidadeDevolvida0, value))
                  return;
                this.QuantidadeDevolvida0 = value;
                RaisePropertyChanged(() => this.SaldoARetirar);
                RaisePropertyChanged(() => this.QuantidadeDevolvida);
              }
            }
    
            public decimal ValorRetirado
            {
              get { return this.ValorRetirado0; }
              set
              {
                if(decimal.Equals(this.ValorRetirado0, value))
                  return;
                // consultaBalanco nets this against ValorDevolvido to report the value actually
                // consumed.
                this.ValorRetirado0 = value;
                RaisePropertyChanged(() => this.ValorRetirado);
              }
            }
    
            public decimal ValorDevolvido
            {
              get { return this.ValorDevolvido0; }
              set
              {
                if(decimal.Equals(this.ValorDevolvido0, value))
                  return;
                this.ValorDevolvido0 = value;
                RaisePropertyChanged(() => this.ValorDevolvido);
              }
            }
    
            public short Sequencia
            {
              get { return this.Sequencia0; }
              set
              {
                if(this.Sequencia0 == value)
                  return;
                this.Sequencia0 = value;
                RaisePropertyChanged(() => this.Sequencia);
              }
            }
    
            public decimal SaldoARetirar
            {
              // Returns add back to the balance. Example: total 100, withdrawn 60, returned 10
              // leaves 50.
              get { return QuantidadeTotal - QuantidadeRetirada + QuantidadeDevolvida; }
            }
    
            public ItemDeEstoqueBO ItemDeEstoque
            {
              get
              {
                if(itemDeEstoque != null)
                    return itemDeEstoque;
                // A stock item that already carries a repository keeps it, and otherwise it gets
                // this input's.
                itemDeEstoque = repositorio.ItensDeEstoque.Consulta(IdItemDeEstoque);
                if (itemDeEstoque == null)
                    throw new Exception($"Item de estoque {IdItemDeEstoque} não encontrado!");
                itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                return itemDeEstoque;
              }
            }
    
            #endregion
    
            #region Events - Change/Populate
    
            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
              switch (e.PropertyName)
              {
                case "Id":
                  // Keeps the input's order id in step with the order's Id once the order raises
                  // that change.
                  this.IdOrdemDeServico = (sender as OrdemDeServicoBO).Id;
                  break;
    
                case "Repositorio":
                  this.repositorio = (sender as OrdemDeServicoBO).Repositorio;
                  break;
              }
            }
    
            public void EntityChanged(object sender, PropertyChangedEventArgs e)
            {
              switch (e.PropertyName)
              {
                case "Id":
                  this.Id = (int)sender.GetType().GetProperty("Id").GetValue(sender);
                break;
    
                case "TimeStamp":
                  this.TimeStamp = (byte[])sender.GetType().GetProperty("TimeStamp").GetValue(sender);
                break;
              }
            }
    
            #endregion
        }
    
        /// <summary>
        /// Máquinas que serão utilizadas na OS.
        /// </summary>
        public class MaquinaBO : BasicBO
        {
          #region Properties and Fields - Aggregates

          /// <summary>
          /// Machine rows hold only the order id and the asset id. Atualiza matches them by the
          /// asset id.
          /// </summary>
          private int IdOrdemDeServico0;
          private int IdItemDeImobilizado0;
  
          public int IdOrdemDeServico
          {
            get { return this.IdOrdemDeServico0; }
            set
            {
              if(this.IdOrdemDeServico0 == value)
                return;
              this.IdOrdemDeServico0 = value;
              RaisePropertyChanged(() => this.IdOrdemDeServico);
            }
          }
  
          /// <summary>
          /// This is the key Atualiza uses to reuse a machine row, so changing it on a stored row
          /// makes the next update treat that row as a different machine.
          /// </summary>
          public int IdItemDeImobilizado
          {
            get { return this.IdItemDeImobilizado0; }
            set
            {
              if(this.IdItemDeImobilizado0 == value)
                return;
              this.IdItemDeImobilizado0 = value;
              RaisePropertyChanged(() => this.IdItemDeImobilizado);
            }
          }
  
          #endregion
  
          #region Events - Change/Populate
  
          public void OrdemChanged(object sender, PropertyChangedEventArgs e)
          {
            switch (e.PropertyName)
            {
              case "Id":
                this.IdOrdemDeServico = (sender as OrdemDeServicoBO).Id;
                break;
  
              case "Repositorio":
                this.repositorio = (sender as OrdemDeServicoBO).Repositorio;
                break;
            }
          }
  
          public void EntityChanged(object sender, PropertyChangedEventArgs e)
          {
            switch (e.PropertyName)
            {
              case "Id":
                this.Id = (int)sender.GetType().GetProperty("Id").GetValue(sender);
              break;
  
              case "TimeStamp":
                this.TimeStamp = (byte[])sender.GetType().GetProperty("TimeStamp").GetValue(sender);
              break;
            }
          }
  
          #endregion
        }

        /// <summary>
        /// Operadores que serão considerados na OS.
        /// </summary>
        public class OperadorBO : BasicBO
        {
            #region Properties and Fields - Aggregates

            private int IdOrdemDeServico0;

            public int IdOrdemDeServico
            {
              get { return this.IdOrdemDeServico0; }
              set
              {
                if(this.IdOrdemDeServico0 == value)
                  return;
                this.IdOrdemDeServico0 = value;
                RaisePropertyChanged(() => this.IdOrdemDeServico);
              }
            }

            private int idOperador;
            /// <summary>
            /// The full name points to the top-level Domain.ControleAgricola.OperadorBO. Inside
            /// OrdemDeServicoBO the bare name OperadorBO would resolve to this nested class.
            /// </summary>
            private Domain.ControleAgricola.OperadorBO cadastroDoOperador;

            public int IdOperador
            {
              get { return idOperador; }
              set
              {
                if(idOperador == value)
                  return;
                this.idOperador = value;
                RaisePropertyChanged(() => this.CadastroDoOperador);
                RaisePropertyChanged(() => this.IdOperador);
                // The cache is cleared after the notifications, as in the order's id setters, so a
                // synchronous reader still sees the old record.
                this.cadastroDoOperador = null;
              }
            }

            public Domain.ControleAgricola.OperadorBO CadastroDoOperador
            {
              get
              {
                if(cadastroDoOperador != null)
                    return cadastroDoOperador;
                // The public Repositorio property is used here, not the field the other lazy
                // loaders use.
                cadastroDoOperador = Repositorio.Operadores.ConsultaOperador(idOperador);
                    if (cadastroDoOperador == null)
                    throw new Exception(string.Format("OperadorEntity {0} não encontrado!", idOperador));
                // The loaded record gets the Repositorio property value, the same one used for the
                // lookup just above.
                cadastroDoOperador.Repositorio = Repositorio;
                return cadastroDoOperador;
              }
            }

            #endregion

            #region Events - Change/Populate

            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
              switch (e.PropertyName)
              {
                case "Id":
                  this.IdOrdemDeServico = (sender as OrdemDeServicoBO).Id;
                  break;
            
                case "Repositorio":
                  this.repositorio = (sender as OrdemDeServicoBO).Repositorio;
                  break;
              }
            }

            public void EntityChanged(object sender, PropertyChangedEventArgs e)
            {
              switch (e.PropertyName)
              {
                case "Id":
                  this.Id = (int)sender.GetType().GetProperty("Id").GetValue(sender);
                break;
            
                case "TimeStamp":
                  this.TimeStamp = (byte[])sender.GetType().GetProperty("TimeStamp").GetValue(sender);
                break;
              }
            }

            #endregion
        }

        /// <summary>
        /// Apontamentos das máquinas operadas na execução da OS.
        /// </summary>
        public class ApontamentoBO : BasicBO
        {
            #region Properties and Fields - Aggregates

            /// <summary>
            /// Backing fields for the work log. Atualiza copies all of them from a DTO, and the
            /// mobile overload copies all but a few.
            /// </summary>
            private int IdOrdemDeServico0;
            private DateTime? DataEHoraInicio0;
            private DateTime? DataEHoraTermino0;
            private int? IdLavoura0;
            private int? IdOperador0;
            private int? IdImplemento10;
            private int? IdImplemento20;
            private decimal? HorimetroInicial0;
            private decimal? HorimetroFinal0;
            private decimal? HorasTrabalhadas0;
            private decimal? AreaRealizada0;
            private decimal? PercentagemRealizada0;
            private int? IdLocalDeAbastecimento0;
            private decimal? QuantidadeDeCombustivel0;
            private string Observacoes0;
            private decimal? UmidadeRelativa0;
            private decimal? Temperatura0;
            private decimal? VelocidadeDoVento0;

            public int IdOrdemDeServico
            {
              get { return this.IdOrdemDeServico0; }
              set
              {
                if(this.IdOrdemDeServico0 == value)
                  return;
                this.IdOrdemDeServico0 = value;
                RaisePropertyChanged(() => this.IdOrdemDeServico);
              }
            }
    
            public System.Nullable<System.DateTime> DataEHoraInicio
            {
              get { return this.DataEHoraInicio0; }
              set
              {
                if(System.Nullable.Equals(this.DataEHoraInicio0, value))
                  return;
                this.DataEHoraInicio0 = value;
                RaisePropertyChanged(() => this.DataEHoraInicio);
              }
            }
    
            public System.Nullable<System.DateTime> DataEHoraTermino
            {
              get { return this.DataEHoraTermino0; }
              set
              {
                if(System.Nullable.Equals(this.DataEHoraTermino0, value))
                  return;
                this.DataEHoraTermino0 = value;
                RaisePropertyChanged(() => this.DataEHoraTermino);
              }
            }
    
            public System.Nullable<System.Int32> IdLavoura
            {
              get { return this.IdLavoura0;}
              set
              {
                if(System.Nullable.Equals(this.IdLavoura0, value))
                  return;
                this.IdLavoura0 = value;
                RaisePropertyChanged(() => this.IdLavoura);
              }
            }
    
            public System.Nullable<System.Int32> IdOperador
            {
              get { return this.IdOperador0; }
              set
              {
                if(System.Nullable.Equals(this.IdOperador0, value))
                  return;
                this.IdOperador0 = value;
                RaisePropertyChanged(() => this.IdOperador);
              }
            }

            /// <summary>
            /// idMaquina pairs with the cached machine, and idCombustivel further down pairs with
            /// the cached fuel item. Each id setter clears its cache after notifying.
            /// </summary>
            private int? idMaquina;
            private ItemDeImobilizadoBO maquinaDoApontamento;

            public System.Nullable<int> IdMaquina
            {
              get { return idMaquina; }
              set
              {
                // Lifted equality on int? treats two nulls as equal, so clearing an already empty
                // machine does nothing.
                if (idMaquina == value)
                  return;
                this.idMaquina = value;
                RaisePropertyChanged(() => this.MaquinaDoApontamento);
                RaisePropertyChanged(() => this.IdMaquina);
                this.maquinaDoApontamento = null;
              }
            }
    
            public System.Nullable<System.Int32> IdImplemento1
            {
              get { return this.IdImplemento10; }
              set
              {
                if(System.Nullable.Equals(this.IdImplemento10, value))
                  return;
                this.IdImplemento10 = value;
                RaisePropertyChanged(() => this.IdImplemento1);
              }
            }
    
            public System.Nullable<System.Int32> IdImplemento2
            {
              get { return this.IdImplemento20; }
              set
              {
                if(System.Nullable.Equals(this.IdImplemento20, value))
                  return;
                this.IdImplemento20 = value;
                RaisePropertyChanged(() => this.IdImplemento2);
              }
            }
    
            public System.Nullable<System.Decimal> HorimetroInicial
            {
              get { return this.HorimetroInicial0; }
              set
              {
                if(System.Nullable.Equals(this.HorimetroInicial0, value))
                  return;
                this.HorimetroInicial0 = value;
                RaisePropertyChanged(() => this.HorimetroInicial);
              }
            }
    
            public System.Nullable<System.Decimal> HorimetroFinal
            {
              get { return this.HorimetroFinal0; }
              set
              {
                if(System.Nullable.Equals(this.HorimetroFinal0, value))
                  return;
                this.HorimetroFinal0 = value;
                RaisePropertyChanged(() => this.HorimetroFinal);
              }
            }
    
            public System.Nullable<System.Decimal> HorasTrabalhadas
            {
              get { return this.HorasTrabalhadas0; }
              set
              {
                if(System.Nullable.Equals(this.HorasTrabalhadas0, value))
                  return;
                this.HorasTrabalhadas0 = value;
                RaisePropertyChanged(() => this.HorasTrabalhadas);
              }
            }
    
            public System.Nullable<System.Decimal> AreaRealizada
            {
              get { return this.AreaRealizada0; }
              set
              {
                if(System.Nullable.Equals(this.AreaRealizada0, value))
                  return;
                this.AreaRealizada0 = value;
                RaisePropertyChanged(() => this.AreaRealizada);
              }
            }
    
            public System.Nullable<System.Decimal> PercentagemRealizada
            {
              get { return this.PercentagemRealizada0; }
              set
              {
                if(System.Nullable.Equals(this.PercentagemRealizada0, value))
                  return;
                this.PercentagemRealizada0 = value;
                RaisePropertyChanged(() => this.PercentagemRealizada);
              }
            }

            private int? idCombustivel;
            private ItemDeEstoqueBO combustivel;

            public System.Nullable<int> IdCombustivel
            {
              get { return idCombustivel; }
              set
              {
                if(idCombustivel == value)
                  return;
                this.idCombustivel = value;
                RaisePropertyChanged(() => this.Combustivel);
                RaisePropertyChanged(() => this.IdCombustivel);
                this.combustivel = null;
              }
            }
    
            public System.Nullable<System.Int32> IdLocalDeAbastecimento
            {
              get { return this.IdLocalDeAbastecimento0; }
              set
              {
                if(System.Nullable.Equals(this.IdLocalDeAbastecimento0, value))
                  return;
                this.IdLocalDeAbastecimento0 = value;
                RaisePropertyChanged(() => this.IdLocalDeAbastecimento);
              }
            }
    
            /// <summary>
            /// Valida and BaixaEstoqueDeCombustivel depend on this. Valida only checks readings
            /// when it is positive, and the stock line takes it as its quantity.
            /// </summary>
            public System.Nullable<System.Decimal> QuantidadeDeCombustivel
            {
              get { return this.QuantidadeDeCombustivel0; }
              set
              {
                if(System.Nullable.Equals(this.QuantidadeDeCombustivel0, value))
                  return;
                this.QuantidadeDeCombustivel0 = value;
                RaisePropertyChanged(() => this.QuantidadeDeCombustivel);
              }
            }
    
            public System.String Observacoes
            {
              get { return this.Observacoes0; }
              set
              {
                if(string.Equals(this.Observacoes0, value, StringComparison.Ordinal))
                  return;
                this.Observacoes0 = value;
                RaisePropertyChanged(() => this.Observacoes);
              }
            }
    
            public System.Nullable<System.Decimal> UmidadeRelativa
            {
              get { return this.UmidadeRelativa0; }
              set
              {
                if(System.Nullable.Equals(this.UmidadeRelativa0, value))
                  return;
                this.UmidadeRelativa0 = value;
                RaisePropertyChanged(() => this.UmidadeRelativa);
              }
            }
    
            public System.Nullable<System.Decimal> Temperatura
            {
              get { return this.Temperatura0; }
              set
              {
                if(System.Nullable.Equals(this.Temperatura0, value))
                  return;
                this.Temperatura0 = value;
                RaisePropertyChanged(() => this.Temperatura);
              }
            }
      
            /// <summary>
            /// Velocidade do vento em milhas por hora.
            /// </summary>
            public System.Nullable<System.Decimal> VelocidadeDoVento
            {
              get { return this.VelocidadeDoVento0; }
              set
              {
                if(System.Nullable.Equals(this.VelocidadeDoVento0, value))
                  return;
                this.VelocidadeDoVento0 = value;
                RaisePropertyChanged(() => this.VelocidadeDoVento);
              }
            }

            /// <summary>
            /// Máquina utilizada no apontamento.
            /// </summary>
            public ItemDeImobilizadoBO MaquinaDoApontamento
            {
              get
              {
                if (maquinaDoApontamento != null)
                    return maquinaDoApontamento;

                // Returns null when no machine is set. Unlike the order's loaders, this one checks
                // for a repository first and throws a named error when none is attached.
                if (this.idMaquina == null)
                    return null;

                if (repositorio == null)
                    throw new System.Exception("Sem acesso ao repositório!");

                maquinaDoApontamento = repositorio.ItensDoImobilizado.Consulta((int)this.idMaquina);
                    if (maquinaDoApontamento == null)
                    throw new System.Exception(string.Format("Máquina {0} não encontrada!", this.idMaquina));

                // A machine that already carries a repository keeps it, and otherwise it gets this
                // log's.
                maquinaDoApontamento.Repositorio = maquinaDoApontamento.Repositorio ?? repositorio;

                return maquinaDoApontamento;
              }
            }

            /// <summary>
            /// Combustível utilizado no apontamento.
            /// </summary>
            public ItemDeEstoqueBO Combustivel
            {
              get
              {
                if (combustivel != null)
                    return combustivel;

                // Returns null when no fuel is set. ContabilizaConsumoDeCombustivel reads
                // GrupoDeEstoque on the result, so it needs a fuel item.
                if (this.idCombustivel == null)
                    return null;

                if (repositorio == null)
                    throw new System.Exception("Sem acesso ao repositório!");

                combustivel = repositorio.ItensDeEstoque.Consulta((int)this.idCombustivel);
                    if (combustivel == null)
                    throw new System.Exception(string.Format("Combustível {0} não encontrado!", this.idCombustivel));
                combustivel.Repositorio = combustivel.Repositorio ?? repositorio;

                return combustivel;
              }
            }

            /// <summary>
            /// Every read queries the repository, and LogDaInclusao reads this each time.
            /// </summary>
            public List<TransacaoRealizadaBO> Logs
            {
              get { return repositorio.TransacoesRealizadas.ListaTransacoes("APONTAMENTOS EM ORDENS DE SERVIÇOS", this.Id); }
            }
                
            public TransacaoRealizadaBO LogDaInclusao
            {
              // Exact, case-sensitive match on the transaction name, taking the first such log in
              // the order ListaTransacoes returns them.
              get{ return this.Logs.FirstOrDefault(l => l.Transacao == "INCLUSÃO"); }
            }
    
            #endregion

            #region Methods

            /// <summary>
            /// Atualiza os dados de um apontamento a partir de um DTO.
            /// </summary>
            /// <param name="apontamentoDTO"></param>
            public void Atualiza(ApontamentoDeOrdemDeServicoDTO apontamentoDTO)
            {
                // Copies every editable field and the TimeStamp from the DTO, but not the log's
                // own Id.
                this.AreaRealizada = apontamentoDTO.AreaRealizada;
                this.DataEHoraInicio = apontamentoDTO.DataEHoraInicio;
                this.DataEHoraTermino = apontamentoDTO.DataEHoraTermino;
                this.HorasTrabalhadas = apontamentoDTO.HorasTrabalhadas;
                this.HorimetroFinal = apontamentoDTO.HorimetroFinal;
                this.HorimetroInicial = apontamentoDTO.HorimetroInicial;
                this.IdCombustivel = apontamentoDTO.IdCombustivel;
                this.IdImplemento1 = apontamentoDTO.IdImplemento1;
                this.IdImplemento2 = apontamentoDTO.IdImplemento2;
                this.IdLavoura = apontamentoDTO.IdLavoura;
                this.IdLocalDeAbastecimento = apontamentoDTO.IdLocalDeAbastecimento;
                this.IdMaquina = apontamentoDTO.IdMaquina;
                this.IdOperador = apontamentoDTO.IdOperador;
                this.IdOrdemDeServico = apontamentoDTO.IdOrdemDeServico;
                this.Observacoes = apontamentoDTO.Observacoes;
                this.PercentagemRealizada = apontamentoDTO.PercentagemRealizada;
                this.QuantidadeDeCombustivel = apontamentoDTO.QuantidadeDeCombustivel;
                this.Temperatura = apontamentoDTO.Temperatura;
                this.TimeStamp = apontamentoDTO.TimeStamp;
                this.UmidadeRelativa = apontamentoDTO.UmidadeRelativa;
                this.VelocidadeDoVento = apontamentoDTO.VelocidadeDoVento;
            }

            /// <summary>
            /// Atualiza os dados de um apontamento a partir de um DTO.
            /// </summary>
            /// <param name="apontamentoDTO"></param>
            public void Atualiza(MobileDataTransfer.Events.ApontamentoDeOrdemDeServicoAtualizado apontamentoDTO)
            {
                // Unlike the other overload, this one leaves TimeStamp, Temperatura,
                // UmidadeRelativa and VelocidadeDoVento untouched, and takes the order id from
                // IdOrdem.
                this.AreaRealizada = apontamentoDTO.AreaRealizada;
                this.DataEHoraInicio = apontamentoDTO.DataEHoraInicio;
                this.DataEHoraTermino = apontamentoDTO.DataEHoraTermino;
                this.HorasTrabalhadas = apontamentoDTO.HorasTrabalhadas;
                this.HorimetroFinal = apontamentoDTO.HorimetroFinal;
                this.HorimetroInicial = apontamentoDTO.HorimetroInicial;
                this.IdCombustivel = apontamentoDTO.IdCombustivel;
                this.IdImplemento1 = apontamentoDTO.IdImplemento1;
                this.IdImplemento2 = apontamentoDTO.IdImplemento2;
                this.IdLavoura = apontamentoDTO.IdLavoura;
                this.IdLocalDeAbastecimento = apontamentoDTO.IdLocalDeAbastecimento;
                this.IdMaquina = apontamentoDTO.IdMaquina;
                this.IdOperador = apontamentoDTO.IdOperador;
                this.IdOrdemDeServico = apontamentoDTO.IdOrdem;
                this.Observacoes = apontamentoDTO.Observacoes;
                this.PercentagemRealizada = apontamentoDTO.PercentagemRealizada;
                this.QuantidadeDeCombustivel = apontamentoDTO.QuantidadeDeCombustivel;
            }

            /// <summary>
            /// Valida a leitura de horímetro/odômetro em relação ao último abastecimento da máquina.
            /// </summary>
            public void Valida()
            {
                var erros = new StringBuilder();
                // A null QuantidadeDeCombustivel compares as false, so no validation runs without
                // fuel.
                if (this.QuantidadeDeCombustivel > 0)
                {
                    // Valida relação do horímetro/odômetro informado no apontamento em relação ao último abastecimento da máquina.
                    bool horimetroIsOblligatory = this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("HORIMETRO_OBRIGATORIO_ABASTECIMENTOS");
                    if(horimetroIsOblligatory)
                    {
                        if (this.HorimetroFinal == null)
                            erros.AppendLine("Leitura do horímetro/odômetro não informada!");
                        else
                        {
                            // The cast to int throws InvalidOperationException when IdMaquina is
                            // null, so a fuel log with a required reading needs a machine.
                            var historicoDaMaquina = repositorio.HistoricosDeHorimetrosOdometros.ConsultaHistorico((int)IdMaquina);
                            // With no hour-meter history for the machine, any reading is accepted.
                            if (historicoDaMaquina != null)
                            {
                                try
                                {
                                    // The end date is cast the same way and must be present. Any
                                    // rejection from the history is kept as text and rethrown
                                    // below with the other errors.
                                    historicoDaMaquina.Valida((DateTime)DataEHoraTermino, (decimal)HorimetroFinal);
                                }
                                catch (System.Exception ex)
                                {
                                    erros.AppendLine(ex.Message);
                                }
                            }
                        }
                    }

                    if (erros.Length > 0)
                        throw new System.Exception(erros.ToString());
                }
            }

            /// <summary>
            /// Gera baixa do estoque do combustível utilizado no apontamento.
            /// </summary>
            /// <param name="fichaDeEstoque">Ficha de estoque que será movimentada.</param>
            /// <returns>Lista de eventos gerados.</returns>
            public List<Evento.EventoBO> BaixaEstoqueDeCombustivel(FichaDeEstoqueBO fichaDeEstoque)
            {
                // One stock line per log entry, keyed by origin and Id. Repeating the call updates
                // that line instead of adding a second one.
                var itemExistente = fichaDeEstoque.RecuperaItem("Apontamento de OS", this.Id);
                if (itemExistente == null)
                {
                    // A new line takes IdCombustivel as its stock item, and the cast throws when
                    // it is null. Its units come from the ficha's own stock item.
                    itemExistente = new FichaDeEstoqueBO.Item()
                    {
                        IdItemDeEstoque = (int)IdCombustivel,
                        IdOrigem = Id,
                        IdUnidadeDeMedida = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                        IdUnidadeDeVolume = fichaDeEstoque.ItemDeEstoque.IdUnidade,
                        Multiplo = 1,
                        Natureza = "SAIDA",
                        NumeroDeVolumes = 1,
                        NumeroDocumento = $"OS {IdOrdemDeServico}",
                        Origem = "Apontamento de OS",
                        Repositorio = this.repositorio,
                    };
                    fichaDeEstoque.Itens.Add(itemExistente);
                }

                // These values are refreshed on new and existing lines alike, so the latest
                // quantity, end date and machine description replace earlier ones when the log is
                // reprocessed.
                itemExistente.DataEHora = DateTime.Now;
                itemExistente.DataReferencia = ((DateTime)DataEHoraTermino).Date;
                itemExistente.QuantidadeMovimento = (decimal)QuantidadeDeCombustivel;
                itemExistente.Historico = $"ABASTECIMENTO DE {MaquinaDoApontamento.Descricao} CFME OS {IdOrdemDeServico}";
                // The session user is recorded as the author of this stock line on every call.
                itemExistente.IdUsuario = UsuarioDaSessao.Id;

                var erros = new StringBuilder();
                var eventos = new List<Evento.EventoBO>();
                try
                {
                    // Recalcula may throw; its message is rethrown as a plain Exception.
                    var lista = fichaDeEstoque.Recalcula();
                    if (lista.Any())
                        eventos.AddRange(lista);
                }
                catch (Exception ex)
                {
                    erros.AppendLine(ex.Message);
                }

                if (erros.Length > 0)
                    throw new Exception(erros.ToString());

                return eventos;
            }

            /// <summary>
            /// Contabiliza baixa de estoque do combustível utilizado no apontamento.
            /// </summary>
            /// <param name="valorDoCombustivel">Valor do combustível utilizado.</param>
            /// <returns>Lançamento contábil gerado.</returns>
            public LancamentoContabilBO ContabilizaConsumoDeCombustivel(decimal valorDoCombustivel)
            {

                // Reading Combustivel first loads and caches the combustivel field. Its later uses
                // below through the field depend on this read happening first.
                if (!this.Combustivel.GrupoDeEstoque.IdCustoDespesa.HasValue)
                    throw new Exception($"Conta de custos do grupo de estoque {combustivel.GrupoDeEstoque.Nome} não parametrizada!");

                // The order is loaded from the repository by IdOrdemDeServico, since the log holds
                // only that id and no reference to its parent.
                var ordemDeServico = repositorio.OrdensDeServicos.ConsultaOrdem(IdOrdemDeServico);
                // The entry built next takes the Id of any earlier entry for this log, found by
                // origin and log Id, or 0 when there is none.
                ordemDeServico.Repositorio = repositorio;

                // Recupera lançamento existente, caso a operação tenha sido contabilizada anteriormente.
                var lancamentoExistente = repositorio.LancamentosContabeis.Consulta("Apontamento de OS", Id);

                // Cabeçalho do lançamento contábil.
                var lancamento = new LancamentoContabilBO()
                {
                    DataReferencia = ((DateTime)DataEHoraTermino).Date,
                    Historico = $"ABASTECIMENTO DE {MaquinaDoApontamento.Descricao} CFME OS {IdOrdemDeServico}",
                    Id = lancamentoExistente != null ? lancamentoExistente.Id : 0,
                    IdAnoAgricola = ordemDeServico.IdAnoAgricola,
                    IdEmpresa = ordemDeServico.Lavouras.First().Lavoura.IdEmpresa,
                    IdOrigem = Id,
                    NumeroDocumento = $"OS { IdOrdemDeServico }",
                    Origem = "Apontamento de OS",
                    Repositorio = repositorio,
                    Valor = valorDoCombustivel,
                };

                // Crédito
                var partidaDeCredito = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = Combustivel.GrupoDeEstoque.IdContaContabil,
                    ValorCredito = valorDoCombustivel
                };
                // The credit on the fuel's stock account is added first, and the per-field debits
                // on its cost account follow.
                lancamento.AdicionaPartida(partidaDeCredito);

                // Débitos.
                foreach (var lavoura in ordemDeServico.Lavouras)
                {
                    // With a zero AreaTotal each field takes 100%, so the debits exceed the value
                    // and AjustaDebitos must reconcile them.
                    decimal percentagemNaLavoura = ordemDeServico.AreaTotal == 0 ? 1 : lavoura.Area / ordemDeServico.AreaTotal;

                    // Example: AreaTotal 80 with fields of 20 and 60, and 100 litres worth 550.00,
                    // give 25.00 litres / 137.50 and 75.00 litres / 412.50.
                    var partidaDeDebito = new LancamentoContabilBO.Partida()
                    {
                        IdCentroDeCustos = lavoura.Lavoura.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lavoura.Lavoura.CentroDeCusto.IdUnidade,
                        IdContaContabil = combustivel.GrupoDeEstoque.IdCustoDespesa.Value,
                        Quantidade = decimal.Round((decimal)QuantidadeDeCombustivel * percentagemNaLavoura, 2),
                        ValorDebito = decimal.Round(valorDoCombustivel * percentagemNaLavoura, 2),
                    };
                    lancamento.AdicionaPartida(partidaDeDebito);
                }

                // The debits are reconciled to the fuel value here, and the entry is returned
                // without a call to Valida.
                lancamento.AjustaDebitos(valorDoCombustivel);

                return lancamento;
            }

            #endregion

            #region Events - Change/Populate

            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
              switch (e.PropertyName)
              {
                case "Id":
                  // Keeps the log's order id in step with the order's Id. It is also what
                  // BaixaEstoqueDeCombustivel and the fuel entry print as "OS".
                  this.IdOrdemDeServico = (sender as OrdemDeServicoBO).Id;
                  break;
            
                case "Repositorio":
                  this.repositorio = (sender as OrdemDeServicoBO).Repositorio;
                  break;
              }
            }

            public void EntityChanged(object sender, PropertyChangedEventArgs e)
            {
              switch (e.PropertyName)
              {
                case "Id":
                  // Same reflection copy as the other EntityChanged handlers, applied to the log's
                  // own Id and TimeStamp.
                  Id = (int)sender.GetType().GetProperty("Id").GetValue(sender);
                break;
            
                case "TimeStamp":
                  TimeStamp = (byte[])sender.GetType().GetProperty("TimeStamp").GetValue(sender);
                break;
              }
            }

            #endregion
        }

        #endregion
    }
}
