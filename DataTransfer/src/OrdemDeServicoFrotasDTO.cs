/*
 * Holds one service order as a graph of nested objects: order, client and supplier details, order
 * and invoice item totals, the list of notes (Nota) and the pending items. Every settable property
 * keeps the same pattern: it skips a value equal to the stored one, otherwise stores it and passes
 * the property name to PropriedadeFoiAlterada, which comes from DTOBase. Derived members are
 * computed on each read and never cached: IsContemPecas and IsContemServicos from ItensDaOrdem,
 * three filtered views of Notas by TipoDeEntradaVO ids, and discount amount and percentage in
 * ItemDTO and Nota. A setter also reports the names of the derived members that read its field,
 * but changes made inside a nested object or list are reported only by that object, never by its
 * container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Constants.VO;

namespace DataTransfer.DTO
{
  /// <summary>
  /// Root object of the graph; it owns references to the detail objects and lists but does not
  /// create them, so each stays null until assigned.
  /// </summary>
  public class OrdemDeServicoFrotasDTO : DTOBase
  {
    // ReSharper disable InconsistentNaming
    public const int                                                           ArquivoAusente                      = 1;
    public const int                                                           ArquivoAusenteComJustificativa      = 2;
    public const int                                                           ArquivoPresente                     = 3;
    /// <summary>
    /// Hiding the backing fields from the debugger leaves only the properties in variable windows,
    /// so each value appears once.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DetalhesDaOrdemDTO          _detalhesDaOrdem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DetalhesDoClienteDTO        _detalhesDoCliente;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DetalhesDoFornecedorDTO     _detalhesDoFornecedor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ItensDTO                     _itensDaOrdem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ItensDTO                     _itensDasNotas;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int                          _numeroDePendencias;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool                         _isExigePdf;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool                         _isExigeXml;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool                         _isExigeRse;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool                         _isExigeAutorizacaoDeServico;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<Nota>                   _notas;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<string>                 _pendencias;
    // ReSharper restore InconsistentNaming

    public DetalhesDaOrdemDTO DetalhesDaOrdem                                     
    {
      get => _detalhesDaOrdem;
      set
      {
        // The static Equals is true when both sides are null or the same reference, and otherwise
        // defers to the instance Equals; only a different object gets through and is reported.
        if (Equals(_detalhesDaOrdem, value)) return;
        _detalhesDaOrdem = value;
        PropriedadeFoiAlterada(nameof(DetalhesDaOrdem));
      }
    }
    
    public DetalhesDoClienteDTO DetalhesDoCliente
    {
      get => _detalhesDoCliente;
      set
      {
        if (Equals(_detalhesDoCliente, value)) return;
        _detalhesDoCliente = value;
        PropriedadeFoiAlterada(nameof(DetalhesDoCliente));
      }
    }
    
    public DetalhesDoFornecedorDTO DetalhesDoFornecedor
    {
      get => _detalhesDoFornecedor;
      set
      {
        if (Equals(_detalhesDoFornecedor, value)) return;
        _detalhesDoFornecedor = value;
        PropriedadeFoiAlterada(nameof(DetalhesDoFornecedor));
      }
    }
    
    public ItensDTO ItensDaOrdem
    {
      get => _itensDaOrdem;
      set
      {
        // Replacing the whole ItensDTO is the only point where the two IsContem flags are reported
        // too, since both read from it; changing Pecas or Servicos inside the current ItensDTO
        // reports nothing at this level.
        if (Equals(_itensDaOrdem, value)) return;
        _itensDaOrdem = value;
        PropriedadeFoiAlterada(nameof(IsContemPecas));
        PropriedadeFoiAlterada(nameof(IsContemServicos));
        PropriedadeFoiAlterada(nameof(ItensDaOrdem));
      }
    }
    
    public ItensDTO ItensDasNotas
    {
      get => _itensDasNotas;
      set
      {
        if (Equals(_itensDasNotas, value)) return;
        _itensDasNotas = value;
        PropriedadeFoiAlterada(nameof(ItensDasNotas));
      }
    }
    
    public int NumeroDePendencias
    {
      get => _numeroDePendencias;
      set
      {
        if (_numeroDePendencias == value) return;
        _numeroDePendencias = value;
        PropriedadeFoiAlterada(nameof(NumeroDePendencias));
      }
    }

    /// <summary>
    /// Lifted comparison on decimal?: a null ValorBruto compares as false, so 0 and null both mean
    /// no parts. Reading needs ItensDaOrdem and its Pecas to be non-null, otherwise the member
    /// access throws.
    /// </summary>
    public bool IsContemPecas                                       => ItensDaOrdem.Pecas.ValorBruto > 0;
    /// <summary>
    /// Same rule as IsContemPecas, applied to the Servicos totals: for example ValorBruto 350 gives
    /// true, while 0 or null gives false.
    /// </summary>
    public bool IsContemServicos                                    => ItensDaOrdem.Servicos.ValorBruto > 0;
    
    public bool IsExigePdf
    {    
      get => _isExigePdf;
      set
      {
        if (_isExigePdf == value) return;
        _isExigePdf = value;
        PropriedadeFoiAlterada(nameof(IsExigePdf));
      }
    }

    public bool IsExigeXml
    {    
      get => _isExigeXml;
      set
      {
        if (_isExigeXml == value) return;
        _isExigeXml = value;
        PropriedadeFoiAlterada(nameof(IsExigeXml));
      }
    }
    
    public bool IsExigeRse
    {    
      get => _isExigeRse;
      set
      {
        if (_isExigeRse == value) return;
        _isExigeRse = value;
        PropriedadeFoiAlterada(nameof(IsExigeRse));
      }
    }

    public bool IsExigeAutorizacaoDeServico
    {    
      get => _isExigeAutorizacaoDeServico;
      set
      {
        if (_isExigeAutorizacaoDeServico == value) return;
        _isExigeAutorizacaoDeServico = value;
        PropriedadeFoiAlterada(nameof(IsExigeAutorizacaoDeServico));
      }
    }
    
    public List<Nota> Notas
    {
      get => _notas;
      set
      {
        // Reference check: a list holding the same notes is still a new value and is reported,
        // while Add or Remove on the current list never passes through here and reports nothing.
        if (Equals(_notas, value)) return;
        _notas = value;
        // The three filtered views are recomputed from Notas on every read, so their names are
        // reported together with Notas whenever the list itself is replaced.
        PropriedadeFoiAlterada(nameof(NotasDeComprasOuDespesas));
        PropriedadeFoiAlterada(nameof(NotasDePrejuizoPecas));
        PropriedadeFoiAlterada(nameof(NotasDePrejuizoServicos));
        PropriedadeFoiAlterada(nameof(Notas));
      }
    }
    
    public List<string> Pendencias
    {
      get => _pendencias;
      set
      {
        if (Equals(_pendencias, value)) return;
        _pendencias = value;
        PropriedadeFoiAlterada(nameof(Pendencias));
      }
    }

    /// <summary>
    /// Notes entered as purchases or as reimbursable expenses; each read builds a new list, so
    /// changes made to the returned list do not reach Notas.
    /// </summary>
    public List<Nota> NotasDeComprasOuDespesas
    {
      get
      {
        // A null Notas yields an empty list instead of null, so callers can enumerate the three
        // views without checking.
        if (Notas == null) return new List<Nota>();
        int[] tipos = {TipoDeEntradaVO.CompraGestaoDeFrotas.Id, TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas.Id};
        // Order is kept from Notas; a note whose IdTipoDeEntrada matches neither id is left out,
        // whatever its values.
        return Notas.Where(n => tipos.Contains(n.IdTipoDeEntrada)).ToList();
      }
    }

    public List<Nota> NotasDePrejuizoPecas
    {
      get
      {
        if (Notas == null) return new List<Nota>();
        // Non-reimbursable notes that have a parts value: a null ValorBrutoPecas compares as
        // false, so it is excluded like 0. A note with both parts and services above zero appears
        // in this view and in NotasDePrejuizoServicos.
        return Notas.Where(n => n.IdTipoDeEntrada == TipoDeEntradaVO.DespesasNaoReembolsaveisGestaoDeFrotas.Id && n.ValorBrutoPecas > 0).ToList();
      }
    }

    public List<Nota> NotasDePrejuizoServicos
    {
      get
      {
        if (Notas == null) return new List<Nota>();
        // Same filter as NotasDePrejuizoPecas, keyed on the services value: a non-reimbursable
        // note with ValorBrutoServicos 120 and ValorBrutoPecas 0 appears here only.
        return Notas.Where(n => n.IdTipoDeEntrada == TipoDeEntradaVO.DespesasNaoReembolsaveisGestaoDeFrotas.Id && n.ValorBrutoServicos > 0).ToList();
      }
    }
    
    #region Classes
    
    /// <summary>
    /// Identification and status data of the order; plain stored values with no derived members.
    /// </summary>
    public class DetalhesDaOrdemDTO : DTOBase
    {
      // ReSharper disable InconsistentNaming
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int      _id;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Guid     _uid;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int      _numero;
      /// <summary>
      /// Nullable ints use lifted equality: null against null counts as equal and is not reported,
      /// and null against 0 counts as a change.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?     _medicao; 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?     _numeroDoOrcamento;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime _dataDaEntrada;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string   _situacao;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string   _placaOuIdentificacao;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int      _idOrdemDeCompra;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?     _idItemDeOrdemDeCompraPecas;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?     _idItemDeOrdemDeCompraServicos;
      // ReSharper restore InconsistentNaming
      
      public int Id
      {
        get => _id;
        set
        {
          if (_id == value) return;
          _id = value;
          PropriedadeFoiAlterada(nameof(Id));
        }
      }

      public Guid Uid
      {
        get => _uid;
        set
        {
          if (_uid == value) return;
          _uid = value;
          PropriedadeFoiAlterada(nameof(Uid));
        }
      }
      
      public int Numero
      {
        get => _numero;
        set
        {
          if (_numero == value) return;
          _numero = value;
          PropriedadeFoiAlterada(nameof(Numero));
        }
      }
      
      public int? Medicao
      {
        get => _medicao;
        set
        {
          if (_medicao == value) return;
          _medicao = value;
          PropriedadeFoiAlterada(nameof(Medicao));
        }
      }

      public int? NumeroDoOrcamento
      {
        get => _numeroDoOrcamento;
        set
        {
          if (_numeroDoOrcamento == value) return;
          _numeroDoOrcamento = value;
          PropriedadeFoiAlterada(nameof(NumeroDoOrcamento));
        }
      }

      public DateTime DataDaEntrada
      {
        get => _dataDaEntrada;
        set
        {
          if (_dataDaEntrada == value) return;
          _dataDaEntrada = value;
          PropriedadeFoiAlterada(nameof(DataDaEntrada));
        }
      }
      
      public string Situacao
      {
        get => _situacao;
        set
        {
          // Ordinal comparison is case-sensitive, so changing only letter case counts as a change
          // and is reported; two nulls compare equal.
          if (string.Equals(_situacao, value, StringComparison.Ordinal)) return;
          _situacao = value;
          PropriedadeFoiAlterada(nameof(Situacao));
        }
      }
      
      public string PlacaOuIdentificacao
      {
        get => _placaOuIdentificacao;
        set
        {
          if (string.Equals(_placaOuIdentificacao, value, StringComparison.Ordinal)) return;
          _placaOuIdentificacao = value;
          PropriedadeFoiAlterada(nameof(PlacaOuIdentificacao));
        }
      }

      public int IdOrdemDeCompra
      {
        get => _idOrdemDeCompra;
        set
        {
          if (_idOrdemDeCompra == value) return;
          _idOrdemDeCompra = value;
          PropriedadeFoiAlterada(nameof(IdOrdemDeCompra));
        }
      }
      
      public int? IdItemDeOrdemDeCompraPecas
      {
        get => _idItemDeOrdemDeCompraPecas;
        set
        {
          if (_idItemDeOrdemDeCompraPecas == value) return;
          _idItemDeOrdemDeCompraPecas = value;
          PropriedadeFoiAlterada(nameof(IdItemDeOrdemDeCompraPecas));
        }
      }
      
      public int? IdItemDeOrdemDeCompraServicos
      {
        get => _idItemDeOrdemDeCompraServicos;
        set
        {
          if (_idItemDeOrdemDeCompraServicos == value) return;
          _idItemDeOrdemDeCompraServicos = value;
          PropriedadeFoiAlterada(nameof(IdItemDeOrdemDeCompraServicos));
        }
      }
    }
    
    /// <summary>
    /// Client data attached to the order; every setter follows the same skip-if-equal-then-report
    /// pattern.
    /// </summary>
    public class DetalhesDoClienteDTO : DTOBase
    {
      // ReSharper disable InconsistentNaming
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int    _id;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomeFantasia;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int    _idTipoDeEntrada;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomeDoOrgaoDoEmpenho;
      // ReSharper restore InconsistentNaming
      
      public int Id
      {
        get => _id;
        set
        {
          if (_id == value) return;
          _id = value;
          PropriedadeFoiAlterada(nameof(Id));
        }
      }
      
      public string NomeFantasia
      {
        get => _nomeFantasia;
        set
        {
          if (string.Equals(_nomeFantasia, value, StringComparison.Ordinal)) return;
          _nomeFantasia = value;
          PropriedadeFoiAlterada(nameof(NomeFantasia));
        }
      }

      public int IdTipoDeEntrada
      {
        get => _idTipoDeEntrada;
        set
        {
          if (_idTipoDeEntrada == value) return;
          _idTipoDeEntrada = value;
          PropriedadeFoiAlterada(nameof(IdTipoDeEntrada));
        }
      }
      
      public string NomeDoOrgaoDoEmpenho
      {
        get => _nomeDoOrgaoDoEmpenho;
        set
        {
          if (string.Equals(_nomeDoOrgaoDoEmpenho, value, StringComparison.Ordinal)) return;
          _nomeDoOrgaoDoEmpenho = value;
          PropriedadeFoiAlterada(nameof(NomeDoOrgaoDoEmpenho));
        }
      }
    }
    
    /// <summary>
    /// Supplier data; Id is nullable here, unlike the other Id members in this file, so an order
    /// can carry supplier details with no id.
    /// </summary>
    public class DetalhesDoFornecedorDTO : DTOBase
    {
      // ReSharper disable InconsistentNaming
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?    _id;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string  _nome;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string  _nomeFantasia;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string  _cnpj;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool    _isEmiteBoleto;
      // ReSharper restore InconsistentNaming
      
      public int? Id
      {
        get => _id;
        set
        {
          // Lifted comparison: assigning null over null is skipped, while null over a value, or a
          // value over null, is reported.
          if (_id == value) return;
          _id = value;
          PropriedadeFoiAlterada(nameof(Id));
        }
      }
      
      public string Nome
      {
        get => _nome;
        set
        {
          if (string.Equals(_nome, value, StringComparison.Ordinal)) return;
          _nome = value;
          PropriedadeFoiAlterada(nameof(Nome));
        }
      }
      
      public string NomeFantasia
      {
        get => _nomeFantasia;
        set
        {
          if (string.Equals(_nomeFantasia, value, StringComparison.Ordinal)) return;
          _nomeFantasia = value;
          PropriedadeFoiAlterada(nameof(NomeFantasia));
        }
      }

      public string Cnpj
      {
        get => _cnpj;
        set
        {
          if (string.Equals(_cnpj, value, StringComparison.Ordinal)) return;
          _cnpj = value;
          PropriedadeFoiAlterada(nameof(Cnpj));
        }
      }

      public bool IsEmiteBoleto
      {
        get => _isEmiteBoleto;
        set
        {
          if (_isEmiteBoleto == value) return;
          _isEmiteBoleto = value;
          PropriedadeFoiAlterada(nameof(IsEmiteBoleto));
        }
      }
    }
    
    /// <summary>
    /// A gross/net pair with two derived figures: the discount amount and the discount percentage.
    /// </summary>
    public class ItemDTO : DTOBase
    {
      // ReSharper disable InconsistentNaming
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal? _valorBruto;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal? _valorLiquido;
      // ReSharper restore InconsistentNaming
      
      public decimal? ValorBruto
      {
        get => _valorBruto;
        set
        {
          if (_valorBruto == value) return;
          _valorBruto = value;
          // Both derived members read ValorBruto, so their names are reported before this
          // property's own name whenever the stored value changes.
          PropriedadeFoiAlterada(nameof(ValorDesconto));
          PropriedadeFoiAlterada(nameof(PercentagemDesconto));
          PropriedadeFoiAlterada(nameof(ValorBruto));
        }
      }

      public decimal? ValorLiquido
      {
        get => _valorLiquido;
        set
        {
          if (_valorLiquido == value) return;
          _valorLiquido = value;
          PropriedadeFoiAlterada(nameof(ValorDesconto));
          PropriedadeFoiAlterada(nameof(PercentagemDesconto));
          PropriedadeFoiAlterada(nameof(ValorLiquido));
        }
      }

      public decimal? ValorDesconto
      {
        // A null value counts as 0, so the result is never null even though the type allows it. It
        // goes negative when net exceeds gross: gross 100 and net 110 give -10.
        get { return (ValorBruto ?? 0) - (ValorLiquido ?? 0); }
      }

      public decimal? PercentagemDesconto
      {
        get
        {
          // Guards the division below: a null or zero gross value returns 0 instead of throwing
          // DivideByZeroException.
          if (ValorBruto is null || ValorBruto == 0) return 0;
          // Example: gross 200 and net 150 give a discount of 50, and 50 / 200 * 100 = 25.00.
          // decimal.Round with two places uses banker's rounding, so 12.345 becomes 12.34 and
          // 12.355 becomes 12.36.
          return decimal.Round((ValorDesconto ?? 0) / ValorBruto.Value * 100, 2);
        }
      }
    }
    
    /// <summary>
    /// Groups five ItemDTO totals (parts, services, total, and the two loss figures); nothing here
    /// computes Total from the other entries.
    /// </summary>
    public class ItensDTO : DTOBase
    {
      // ReSharper disable InconsistentNaming
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ItemDTO _pecas;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ItemDTO _servicos;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ItemDTO _total;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ItemDTO _prejuizoPecas;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ItemDTO _prejuizoServicos;
      // ReSharper restore InconsistentNaming

      public ItemDTO Pecas
      {
        get => _pecas;
        set
        {
          // Only replacing the ItemDTO reference is reported; edits to values inside the current
          // ItemDTO are reported by that ItemDTO alone.
          if (Equals(_pecas, value)) return;
          _pecas = value;
          PropriedadeFoiAlterada(nameof(Pecas));
        }
      }
      
      public ItemDTO Servicos
      {
        get => _servicos;
        set
        {
          if (Equals(_servicos, value)) return;
          _servicos = value;
          PropriedadeFoiAlterada(nameof(Servicos));
        }
      }
      
      public ItemDTO Total
      {
        get => _total;
        set
        {
          if (Equals(_total, value)) return;
          _total = value;
          PropriedadeFoiAlterada(nameof(Total));
        }
      }
      
      public ItemDTO PrejuizoPecas
      {
        get => _prejuizoPecas;
        set
        {
          if (Equals(_prejuizoPecas, value)) return;
          _prejuizoPecas = value;
          PropriedadeFoiAlterada(nameof(PrejuizoPecas));
        }
      }
      
      public ItemDTO PrejuizoServicos
      {
        get => _prejuizoServicos;
        set
        {
          if (Equals(_prejuizoServicos, value)) return;
          _prejuizoServicos = value;
          PropriedadeFoiAlterada(nameof(PrejuizoServicos));
        }
      }
    }
    
    /// <summary>
    /// One note of the order, with separate gross/net values for parts and for services, overall
    /// gross/net values, file and annotation ids per document kind, and the owning order id.
    /// </summary>
    public class Nota : DTOBase
    {
      // ReSharper disable InconsistentNaming
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int       _idNota;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int       _idTipoDeEntrada;
      private DateTime  _dataDeEntrada;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int       _numeroNotaFiscal;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal?  _valorBrutoPecas;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal?  _valorBrutoServicos;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal?  _valorLiquidoPecas;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal?  _valorLiquidoServicos;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal?  _valorBruto;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal?  _valorLiquido;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?      _idArquivoPdf;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?      _idArquivoXml;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?      _idArquivoRse;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?      _idAnotacaoPdf;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?      _idAnotacaoXml;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?      _idAnotacaoRse;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int       _idOrdem;
      // ReSharper restore InconsistentNaming

      public int IdNota
      {
        get => _idNota;
        set
        {
          if (_idNota == value) return;
          _idNota = value;
          PropriedadeFoiAlterada(nameof(IdNota));
        }
      }
      
      public int IdTipoDeEntrada
      {
        get => _idTipoDeEntrada;
        set
        {
          if (_idTipoDeEntrada == value) return;
          _idTipoDeEntrada = value;
          PropriedadeFoiAlterada(nameof(IdTipoDeEntrada));
        }
      }
      
      /// <summary>
      /// DateTime == compares ticks only and ignores Kind, so a value with the same ticks but a
      /// different Kind is skipped and the stored Kind stays as it was.
      /// </summary>
      public DateTime DataDeEntrada
      {
        get { return _dataDeEntrada; }
        set
        {
          if (_dataDeEntrada == value) return;
          // SpecifyKind relabels the value as UTC without converting it: a local 10:00 is stored
          // as 10:00 UTC. Until the first assignment the field holds default(DateTime), whose Kind
          // is Unspecified.
          _dataDeEntrada = DateTime.SpecifyKind(value, DateTimeKind.Utc);
          PropriedadeFoiAlterada(nameof(DataDeEntrada));
        }
      }

      public int NumeroNotaFiscal
      {
        get => _numeroNotaFiscal;
        set
        {
          if (_numeroNotaFiscal == value) return;
          _numeroNotaFiscal = value;
          PropriedadeFoiAlterada(nameof(NumeroNotaFiscal));
        }
      }

      public decimal? ValorBrutoPecas
      {
        get => _valorBrutoPecas;
        set
        {
          if (_valorBrutoPecas == value) return;
          _valorBrutoPecas = value;
          // The parts discount amount and percentage both read this value, so their names are
          // reported ahead of ValorBrutoPecas itself.
          PropriedadeFoiAlterada(nameof(ValorDescontoPecas));
          PropriedadeFoiAlterada(nameof(PercentagemDescontoPecas));
          PropriedadeFoiAlterada(nameof(ValorBrutoPecas));
        }
      }

      public decimal? ValorBrutoServicos
      {
        get => _valorBrutoServicos;
        set
        {
          if (_valorBrutoServicos == value) return;
          _valorBrutoServicos = value;
          PropriedadeFoiAlterada(nameof(ValorDescontoServicos));
          PropriedadeFoiAlterada(nameof(PercentagemDescontoServicos));
          PropriedadeFoiAlterada(nameof(ValorBrutoServicos));
        }
      }

      public decimal? ValorLiquidoPecas
      {
        get => _valorLiquidoPecas;
        set
        {
          if (_valorLiquidoPecas == value) return;
          _valorLiquidoPecas = value;
          PropriedadeFoiAlterada(nameof(ValorDescontoPecas));
          PropriedadeFoiAlterada(nameof(PercentagemDescontoPecas));
          PropriedadeFoiAlterada(nameof(ValorLiquidoPecas));
        }
      }

      public decimal? ValorLiquidoServicos
      {
        get => _valorLiquidoServicos;
        set
        {
          if (_valorLiquidoServicos == value) return;
          _valorLiquidoServicos = value;
          PropriedadeFoiAlterada(nameof(ValorDescontoServicos));
          PropriedadeFoiAlterada(nameof(PercentagemDescontoServicos));
          PropriedadeFoiAlterada(nameof(ValorLiquidoServicos));
        }
      }

      public decimal? ValorDescontoPecas
      {
        // Nulls count as 0: gross 80 with a null net gives a discount of 80, which is 100.00
        // percent in PercentagemDescontoPecas.
        get { return (ValorBrutoPecas ?? 0) - (ValorLiquidoPecas ?? 0); }
      }
      
      public decimal? ValorDescontoServicos
      {
        get { return (ValorBrutoServicos ?? 0) - (ValorLiquidoServicos ?? 0); }
      }

      public decimal? PercentagemDescontoPecas
      {
        get
        {
          // A null or zero gross parts value returns 0 and skips the division; otherwise the
          // result is rounded to two places the same way as in ItemDTO.
          if (ValorBrutoPecas is null || ValorBrutoPecas == 0) return 0;
          return decimal.Round((ValorDescontoPecas ?? 0) / ValorBrutoPecas.Value * 100, 2);
        }
      }
      
      public decimal? PercentagemDescontoServicos
      {
        get
        {
          if (ValorBrutoServicos is null || ValorBrutoServicos == 0) return 0;
          return decimal.Round((ValorDescontoServicos ?? 0) / ValorBrutoServicos.Value * 100, 2);
        }
      }

      /// <summary>
      /// Stored on its own: nothing in this class derives it from the parts and services values or
      /// keeps them in step, and its setter reports only its own name.
      /// </summary>
      public decimal? ValorBruto
      {
        get => _valorBruto;
        set
        {
          if (_valorBruto == value) return;
          _valorBruto = value;
          PropriedadeFoiAlterada(nameof(ValorBruto));
        }
      }

      public decimal? ValorLiquido
      {
        get => _valorLiquido;
        set
        {
          if (_valorLiquido == value) return;
          _valorLiquido = value;
          PropriedadeFoiAlterada(nameof(ValorLiquido));
        }
      }

      public int? IdArquivoPdf
      {
        get => _idArquivoPdf;
        set
        {
          if (_idArquivoPdf == value) return;
          _idArquivoPdf = value;
          PropriedadeFoiAlterada(nameof(IdArquivoPdf));
        }
      }
      
      public int? IdArquivoXml
      {
        get => _idArquivoXml;
        set
        {
          if (_idArquivoXml == value) return;
          _idArquivoXml = value;
          PropriedadeFoiAlterada(nameof(IdArquivoXml));
        }
      }
      
      public int? IdArquivoRse
      {
        get => _idArquivoRse;
        set
        {
          if (_idArquivoRse == value) return;
          _idArquivoRse = value;
          PropriedadeFoiAlterada(nameof(IdArquivoRse));
        }
      }
      public int? IdAnotacaoPdf
      {
        get => _idAnotacaoPdf;
        set
        {
          if (_idAnotacaoPdf == value) return;
          _idAnotacaoPdf = value;
          PropriedadeFoiAlterada(nameof(IdAnotacaoPdf));
        }
      }

      public int? IdAnotacaoXml
      {
        get => _idAnotacaoXml;
        set
        {
          if (_idAnotacaoXml == value) return;
          _idAnotacaoXml = value;
          PropriedadeFoiAlterada(nameof(IdAnotacaoXml));
        }
      }

      public int? IdAnotacaoRse
      {
        get => _idAnotacaoRse;
        set
        {
          if (_idAnotacaoRse == value) return;
          _idAnotacaoRse = value;
          PropriedadeFoiAlterada(nameof(IdAnotacaoRse));
        }
      }

      /// <summary>
      /// Serializers that honor IgnoreDataMember leave this property out, so after a round trip it
      /// holds 0 until it is set again.
      /// </summary>
      [IgnoreDataMember]
      public int IdOrdem
      {
        get => _idOrdem;
        set
        {
          if (_idOrdem == value) return;
          _idOrdem = value;
          PropriedadeFoiAlterada(nameof(IdOrdem));
        }
      }
    }
    
    #endregion
  }
}
