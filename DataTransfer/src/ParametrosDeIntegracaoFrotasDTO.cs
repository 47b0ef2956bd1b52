/*
 * Serializable settings record: parts and services stock items, on/off switches with intervals for
 * reading and for supplier and client returns, an email account with a recipient string, and a
 * list of Origem entries. Each Origem describes one source database connection, invoice due-date
 * rules, accounting and cost-centre ids, contractual discounts and a few locally kept counters.
 * Every stored property uses the same setter: compare with the current value, return if equal,
 * otherwise store it and call OnPropertyChanged with an entry from PropertyChangedEventArgsCache.
 * Origem adds Copia and Clona for working copies and Valida, which collects all errors and throws
 * them as one exception.
 */
namespace DataTransfer.DTO {
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Runtime.Serialization;
  using System.Text;

  /// <summary>
  /// The contract name and the one-letter DataMember names fix the serialized shape: renaming a C#
  /// property leaves the wire format alone, but changing a Name breaks compatibility with data or
  /// peers using this contract, and names must stay unique within the class.
  /// </summary>
  [DataContract( Name = "DC038" )]
  public class ParametrosDeIntegracaoFrotasDTO : DTOBase {
    /// <summary>
    /// Backing fields are hidden from the debugger, so watch windows show only the notifying
    /// properties.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private int? _idItemDeEstoquePecas;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private string _nomeDoItemDeEstoquePecas;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private int? _idItemDeEstoqueServicos;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool _leituraAtiva;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private string _nomeDoItemDeEstoqueServicos;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private int _intervaloEntreLeituras;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool _notificacaoAtiva;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private int? _idContaDeEmail;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private string _nomeDaContaDeEmail;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private string _emailsANotificar;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool _retornoFornecedoresAtivo;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private int _intervaloEntreRetornosFornecedores;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool _retornoClientesAtivo;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private int _intervaloEntreRetornosClientes;
    /// <summary>
    /// The class never creates this list itself, so Origens stays null until it is assigned or
    /// deserialized.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private List<Origem> _origens;

    /// <summary>
    /// Setting a property to the value it already holds returns early, so repeated assignments
    /// raise no notification; only a real change stores the value and notifies.
    /// </summary>
    [DataMember( Name = "A" )]
    public int? IdItemDeEstoquePecas {
      get => _idItemDeEstoquePecas;
      set
      {
        // Object.Equals on two nullable ints compares their values and treats two nulls as equal,
        // so setting null over null does nothing.
        if ( Equals( _idItemDeEstoquePecas, value ) )
          return;
        _idItemDeEstoquePecas = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.IdItemDeEstoquePecas );
      }
    }

    /// <summary>
    /// With no Order set, members are serialized in alphabetical order of their Name values, so the
    /// letters A to O also fix the element order.
    /// </summary>
    [DataMember( Name = "B" )]
    public string NomeDoItemDeEstoquePecas {
      get => _nomeDoItemDeEstoquePecas;
      set
      {
        // The static string.Equals is ordinal and null-safe; null and an empty string count as
        // different, so switching between them still notifies.
        if ( string.Equals( _nomeDoItemDeEstoquePecas, value ) )
          return;
        _nomeDoItemDeEstoquePecas = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.NomeDoItemDeEstoquePecas );
      }
    }

    /// <summary>
    /// The services stock item id and its name (member E) are separate properties, like the parts
    /// pair; setting one leaves the other untouched.
    /// </summary>
    [DataMember( Name = "C" )]
    public int? IdItemDeEstoqueServicos {
      get => _idItemDeEstoqueServicos;
      set
      {
        if ( Equals( _idItemDeEstoqueServicos, value ) )
          return;
        _idItemDeEstoqueServicos = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.IdItemDeEstoqueServicos );
      }
    }

    [DataMember( Name = "D" )]
    public bool LeituraAtiva {
      get => _leituraAtiva;
      set
      {
        if ( _leituraAtiva == value )
          return;
        _leituraAtiva = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.LeituraAtiva );
      }
    }

    [DataMember( Name = "E" )]
    public string NomeDoItemDeEstoqueServicos {
      get => _nomeDoItemDeEstoqueServicos;
      set
      {
        if ( string.Equals( _nomeDoItemDeEstoqueServicos, value ) )
          return;
        _nomeDoItemDeEstoqueServicos = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.NomeDoItemDeEstoqueServicos );
      }
    }

    /// <summary>
    /// The setter applies no range check, so any int, including 0 or a negative, is stored.
    /// </summary>
    [DataMember( Name = "F" )]
    public int IntervaloEntreLeituras {
      get => _intervaloEntreLeituras;
      set
      {
        if ( _intervaloEntreLeituras == value )
          return;
        _intervaloEntreLeituras = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.IntervaloEntreLeituras );
      }
    }

    /// <summary>
    /// The email account and recipient string that follow are separate members and keep their
    /// values when this switch is turned off.
    /// </summary>
    [DataMember( Name = "G" )]
    public bool NotificacaoAtiva {
      get => _notificacaoAtiva;
      set
      {
        if ( _notificacaoAtiva == value )
          return;
        _notificacaoAtiva = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.NotificacaoAtiva );
      }
    }

    /// <summary>
    /// Setting this id leaves NomeDaContaDeEmail untouched, and the reverse is also true.
    /// </summary>
    [DataMember( Name = "H" )]
    public int? IdContaDeEmail {
      get => _idContaDeEmail;
      set
      {
        if ( Equals( _idContaDeEmail, value ) )
          return;
        _idContaDeEmail = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.IdContaDeEmail );
      }
    }

    [DataMember( Name = "I" )]
    public string NomeDaContaDeEmail {
      get => _nomeDaContaDeEmail;
      set
      {
        if ( string.Equals( _nomeDaContaDeEmail, value ) )
          return;
        _nomeDaContaDeEmail = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.NomeDaContaDeEmail );
      }
    }

    [DataMember( Name = "J" )]
    public string EmailsANotificar {
      get => _emailsANotificar;
      set
      {
        if ( string.Equals( _emailsANotificar, value ) )
          return;
        _emailsANotificar = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.EmailsANotificar );
      }
    }

    /// <summary>
    /// Supplier returns and client returns each have their own switch and interval, stored
    /// independently of the reading switch and interval.
    /// </summary>
    [DataMember( Name = "K" )]
    public bool RetornoFornecedoresAtivo {
      get => _retornoFornecedoresAtivo;
      set
      {
        if ( _retornoFornecedoresAtivo == value )
          return;
        _retornoFornecedoresAtivo = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.RetornoFornecedoresAtivo );
      }
    }


    [DataMember( Name = "L" )]
    public int IntervaloEntreRetornosFornecedores {
      get => _intervaloEntreRetornosFornecedores;
      set
      {
        if ( _intervaloEntreRetornosFornecedores == value )
          return;
        _intervaloEntreRetornosFornecedores = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.IntervaloEntreRetornosFornecedores );
      }
    }

    [DataMember( Name = "M" )]
    public bool RetornoClientesAtivo {
      get => _retornoClientesAtivo;
      set
      {
        if ( _retornoClientesAtivo == value )
          return;
        _retornoClientesAtivo = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.RetornoClientesAtivo );
      }
    }

    [DataMember( Name = "N" )]
    public int IntervaloEntreRetornosClientes {
      get => _intervaloEntreRetornosClientes;
      set
      {
        if ( _intervaloEntreRetornosClientes == value )
          return;
        _intervaloEntreRetornosClientes = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.IntervaloEntreRetornosClientes );
      }
    }


    [DataMember( Name = "O" )]
    public List<Origem> Origens {
      get => _origens;
      set
      {
        // List equality is by reference: assigning a different list with the same items still
        // notifies, while adding to or removing from the current list raises nothing.
        if ( Equals( _origens, value ) )
          return;
        _origens = value;
        OnPropertyChanged( PropertyChangedEventArgsCache.Origens );
      }
    }

    /// <summary>
    /// Origem has its own contract, so its member letters A to T restart independently of the outer
    /// class's letters.
    /// </summary>
    [DataContract( Name = "DC039" )]
    public class Origem : DTOBase {
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int _id;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int _idCliente;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private string _nomeDoServidor;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int _porta;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private string _nomeDoBancoDeDados;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private string _nomeDoUsuario;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private string _senha;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int _diasVencimentoFaturas;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private string _metodoDeCalculoVencimentoFaturas;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int? _idContaDebito;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int? _idContaCreditoFornecedores;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int? _idContaCreditoRebates;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int? _idCentroDeCustos;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int? _idUnidadeDeNegocio;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int? _idContaDebitoValorNaoReembolsavel;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int? _idCentroDeCustoValorNaoReembolsavel;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private decimal _descontoContratualPecas;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private decimal _descontoContratualServicos;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private bool _isNotificarFornecedores;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private bool _isNomearXmlComChaveDeAcesso;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int _numeroDeOrdensDeServico;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int _numeroDeOrcamentos;
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private int _numeroDeTaxasAdm;
      /// <summary>
      /// Setting IdCliente does not change Cliente, nor the reverse.
      /// </summary>
      [DebuggerBrowsable( DebuggerBrowsableState.Never )]
      private ClienteFornecedorDTO _cliente;

      [DataMember( Name = "A" )]
      public int Id {
        get => _id;
        set
        {
          if ( _id == value )
            return;
          _id = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.Id );
        }
      }

      [DataMember( Name = "B" )]
      public int IdCliente {
        get => _idCliente;
        set
        {
          if ( _idCliente == value )
            return;
          _idCliente = value;
          // IsSegmentarPecasEServicos is computed from IdCliente, so its notification is raised
          // here as well, after the new IdCliente is already stored.
          OnPropertyChanged( PropertyChangedEventArgsCache.IsSegmentarPecasEServicos );
          OnPropertyChanged( PropertyChangedEventArgsCache.IdCliente );
        }
      }

      /// <summary>
      /// Derived, get-only and without DataMember, so it is never serialized; it is true only for
      /// IdCliente 727.
      /// </summary>
      public bool IsSegmentarPecasEServicos {
        get => IdCliente == 727;
      }

      [DataMember( Name = "C" )]
      public string NomeDoServidor {
        get => _nomeDoServidor;
        set
        {
          if ( string.Equals( _nomeDoServidor, value ) )
            return;
          _nomeDoServidor = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.NomeDoServidor );
        }
      }

      /// <summary>
      /// Valida accepts 1 through 65536 here; the setter itself accepts any int.
      /// </summary>
      [DataMember( Name = "D" )]
      public int Porta {
        get => _porta;
        set
        {
          if ( _porta == value )
            return;
          _porta = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.Porta );
        }
      }

      [DataMember( Name = "E" )]
      public string NomeDoBancoDeDados {
        get => _nomeDoBancoDeDados;
        set
        {
          if ( string.Equals( _nomeDoBancoDeDados, value ) )
            return;
          _nomeDoBancoDeDados = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.NomeDoBancoDeDados );
        }
      }

      [DataMember( Name = "F" )]
      public string NomeDoUsuario {
        get => _nomeDoUsuario;
        set
        {
          if ( string.Equals( _nomeDoUsuario, value ) )
            return;
          _nomeDoUsuario = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.NomeDoUsuario );
        }
      }

      [DataMember( Name = "G" )]
      public string Senha {
        get => _senha;
        set
        {
          if ( string.Equals( _senha, value ) )
            return;
          _senha = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.Senha );
        }
      }

      /// <summary>
      /// Valida requires 1 to 90: 0 is reported as not informed and 91 as above the limit.
      /// </summary>
      [DataMember( Name = "H" )]
      public int DiasVencimentoFaturas {
        get => _diasVencimentoFaturas;
        set
        {
          if ( _diasVencimentoFaturas == value )
            return;
          _diasVencimentoFaturas = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.DiasVencimentoFaturas );
        }
      }

      [DataMember( Name = "I" )]
      public string MetodoDeCalculoVencimentoFaturas {
        get => _metodoDeCalculoVencimentoFaturas;
        set
        {
          if ( string.Equals( _metodoDeCalculoVencimentoFaturas, value ) )
            return;
          _metodoDeCalculoVencimentoFaturas = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.MetodoDeCalculoVencimentoFaturas );
        }
      }

      /// <summary>
      /// For the nullable account and cost-centre ids, Valida treats null and 0 alike as not
      /// informed.
      /// </summary>
      [DataMember( Name = "J" )]
      public int? IdContaDebito {
        get => _idContaDebito;
        set
        {
          if ( Equals( _idContaDebito, value ) )
            return;
          _idContaDebito = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IdContaDebito );
        }
      }

      [DataMember( Name = "K" )]
      public int? IdContaCreditoFornecedores {
        get => _idContaCreditoFornecedores;
        set
        {
          if ( Equals( _idContaCreditoFornecedores, value ) )
            return;
          _idContaCreditoFornecedores = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IdContaCreditoFornecedores );
        }
      }

      [DataMember( Name = "L" )]
      public int? IdContaCreditoRebates {
        get => _idContaCreditoRebates;
        set
        {
          if ( Equals( _idContaCreditoRebates, value ) )
            return;
          _idContaCreditoRebates = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IdContaCreditoRebates );
        }
      }

      [DataMember( Name = "M" )]
      public int? IdCentroDeCustos {
        get => _idCentroDeCustos;
        set
        {
          if ( Equals( _idCentroDeCustos, value ) )
            return;
          _idCentroDeCustos = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IdCentroDeCustos );
        }
      }

      [DataMember( Name = "N" )]
      public int? IdUnidadeDeNegocio {
        get => _idUnidadeDeNegocio;
        set
        {
          if ( Equals( _idUnidadeDeNegocio, value ) )
            return;
          _idUnidadeDeNegocio = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IdUnidadeDeNegocio );
        }
      }

      [DataMember( Name = "O" )]
      public int? IdContaDebitoValorNaoReembolsavel {
        get => _idContaDebitoValorNaoReembolsavel;
        set
        {
          if ( Equals( _idContaDebitoValorNaoReembolsavel, value ) )
            return;
          _idContaDebitoValorNaoReembolsavel = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IdContaDebitoValorNaoReembolsavel );
        }
      }


      [DataMember( Name = "P" )]
      public int? IdCentroDeCustoValorNaoReembolsavel {
        get => _idCentroDeCustoValorNaoReembolsavel;
        set
        {
          if ( Equals( _idCentroDeCustoValorNaoReembolsavel, value ) )
            return;
          _idCentroDeCustoValorNaoReembolsavel = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IdCentroDeCustoValorNaoReembolsavel );
        }
      }


      /// <summary>
      /// Equals on boxed decimals compares numeric value, so setting 1.00m after 1.0m counts as no
      /// change and the stored scale stays that of 1.0m.
      /// </summary>
      [DataMember( Name = "Q" )]
      public decimal DescontoContratualPecas {
        get => _descontoContratualPecas;
        set
        {
          if ( Equals( _descontoContratualPecas, value ) )
            return;
          _descontoContratualPecas = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.DescontoContratualPecas );
        }
      }

      [DataMember( Name = "R" )]
      public decimal DescontoContratualServicos {
        get => _descontoContratualServicos;
        set
        {
          if ( Equals( _descontoContratualServicos, value ) )
            return;
          _descontoContratualServicos = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.DescontoContratualServicos );
        }
      }

      [DataMember( Name = "S" )]
      public bool IsNotificarFornecedores {
        get => _isNotificarFornecedores;
        set
        {
          if ( Equals( _isNotificarFornecedores, value ) )
            return;
          _isNotificarFornecedores = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IsNotificarFornecedores );
        }
      }



      [DataMember( Name = "T" )]
      public bool IsNomearXmlComChaveDeAcesso {
        get => _isNomearXmlComChaveDeAcesso;
        set
        {
          if ( Equals( _isNomearXmlComChaveDeAcesso, value ) )
            return;
          _isNomearXmlComChaveDeAcesso = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.IsNomearXmlComChaveDeAcesso );
        }
      }


      /// <summary>
      /// IgnoreDataMember keeps this counter, the next two and Cliente out of serialization, so a
      /// deserialized Origem holds 0 and null for them until they are set locally.
      /// </summary>
      [IgnoreDataMember]
      public int NumeroDeOrdensDeServico {
        get => _numeroDeOrdensDeServico;
        set
        {
          if ( Equals( _numeroDeOrdensDeServico, value ) )
            return;
          _numeroDeOrdensDeServico = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.NumeroDeOrdensDeServico );
        }
      }

      [IgnoreDataMember]
      public int NumeroDeOrcamentos {
        get => _numeroDeOrcamentos;
        set
        {
          if ( Equals( _numeroDeOrcamentos, value ) )
            return;
          _numeroDeOrcamentos = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.NumeroDeOrcamentos );
        }
      }


      [IgnoreDataMember]
      public int NumeroDeTaxasAdm {
        get => _numeroDeTaxasAdm;
        set
        {
          if ( Equals( _numeroDeTaxasAdm, value ) )
            return;
          _numeroDeTaxasAdm = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.NumeroDeTaxasAdm );
        }
      }

      [IgnoreDataMember]
      public ClienteFornecedorDTO Cliente {
        get => _cliente;
        set
        {
          if ( Equals( _cliente, value ) )
            return;
          _cliente = value;
          OnPropertyChanged( PropertyChangedEventArgsCache.Cliente );
        }
      }

	  /// <summary>
	  /// Copies every stored member, including the ignored counters and Cliente, through the public
	  /// setters; each differing value raises a notification on destino, and
	  /// IsSegmentarPecasEServicos follows the copied IdCliente.
	  /// </summary>
	  public static void Copia( Origem origem, Origem destino ) {
        destino.Cliente = origem.Cliente;
        destino.DescontoContratualPecas = origem.DescontoContratualPecas;
        destino.DescontoContratualServicos = origem.DescontoContratualServicos;
        destino.Id = origem.Id;
        destino.IdCliente = origem.IdCliente;
        destino.NomeDoBancoDeDados = origem.NomeDoBancoDeDados;
        destino.NomeDoServidor = origem.NomeDoServidor;
        destino.NomeDoUsuario = origem.NomeDoUsuario;
        destino.Porta = origem.Porta;
        destino.Senha = origem.Senha;
        destino.NumeroDeOrcamentos = origem.NumeroDeOrcamentos;
        destino.NumeroDeOrdensDeServico = origem.NumeroDeOrdensDeServico;
        destino.NumeroDeTaxasAdm = origem.NumeroDeTaxasAdm;
        destino.DiasVencimentoFaturas = origem.DiasVencimentoFaturas;
        destino.MetodoDeCalculoVencimentoFaturas = origem.MetodoDeCalculoVencimentoFaturas;
        destino.IdCentroDeCustos = origem.IdCentroDeCustos;
        destino.IdContaCreditoFornecedores = origem.IdContaCreditoFornecedores;
        destino.IdContaCreditoRebates = origem.IdContaCreditoRebates;
        destino.IdContaDebito = origem.IdContaDebito;
        destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
        destino.IdContaDebitoValorNaoReembolsavel = origem.IdContaDebitoValorNaoReembolsavel;
        destino.IdCentroDeCustoValorNaoReembolsavel = origem.IdCentroDeCustoValorNaoReembolsavel;
        destino.IsNotificarFornecedores = origem.IsNotificarFornecedores;
        destino.IsNomearXmlComChaveDeAcesso = origem.IsNomearXmlComChaveDeAcesso;
      }

      /// <summary>
      /// Starts from a default Origem and runs Copia, so the clone notifies for each non-default
      /// member as it is built, and its own fields can then be changed without altering this
      /// instance's.
      /// </summary>
      public Origem Clona() {
        Origem x = new Origem();
        Copia( this, x );
        return x;
      }

      /// <summary>
      /// Valida informações do tipo <see cref="Origem"/>!
      /// </summary>
      /// <param name="exigeCentroDeCustos">Se centro de custo é um campo obrigatório?</param>
      /// <param name="exigeUnidadeDeNegocio">
      /// Se a unidade de negócio é um campo obrigatório?
      /// </param>
      public void Valida(bool exigeCentroDeCustos, bool exigeUnidadeDeNegocio) {
        // Messages accumulate line by line so one call reports every problem; e.g. IdCliente 0 and
        // Porta 0 give two lines in a single exception.
        var xe = new StringBuilder();

        // 0 is the unset value for the non-nullable client id.
        if ( IdCliente == 0 )
          xe.AppendLine( "Cliente não informado!" );

        // Text fields are checked with IsNullOrEmpty, so null and an empty string both fail.
        if ( string.IsNullOrEmpty( NomeDoServidor ) )
          xe.AppendLine( "Endereço do servidor não informado!" );

        // The range is inclusive: 1 and 65536 pass, 0 and 65537 fail.
        if ( Porta <= 0 || Porta > 65536 )
          xe.AppendLine( "Porta fora da faixa permitida (1 a 65536" );

        if ( string.IsNullOrEmpty( NomeDoBancoDeDados ) )
          xe.AppendLine( "Nome do banco de dados não informado!" );

        if ( string.IsNullOrEmpty( NomeDoUsuario ) )
          xe.AppendLine( "Nome do usuário não informado!" );

        if ( string.IsNullOrEmpty( Senha ) )
          xe.AppendLine( "Senha não informada!" );

        // Two separate checks bound the day count: 0 is missing and more than 90 is over the
        // limit, while 30 passes both.
        if ( DiasVencimentoFaturas == 0 )
          xe.AppendLine( "Dias após emissão para vencimento das faturas não informado!" );

        if ( DiasVencimentoFaturas > 90 )
          xe.AppendLine( "Dias após emissão para vencimento das faturas acima do limite máximo de 90!" );

        if ( string.IsNullOrEmpty( MetodoDeCalculoVencimentoFaturas ) )
          xe.AppendLine( "Método a considerar para o cálculo do vencimento das faturas não informado!" );

        // The debit account and both credit accounts are always required, and null and 0 both
        // fail.
        if ( IdContaDebito == null || IdContaDebito == 0 )
          xe.AppendLine( "Conta débito não informada!" );

        // The cost centre and business unit are required only when the caller's flags are true;
        // with a flag false, any value, null included, passes.
        if ( exigeCentroDeCustos && ( IdCentroDeCustos == null || IdCentroDeCustos == 0 ) )
          xe.AppendLine( "Centro de custos não informado!" );

        if ( IdContaCreditoFornecedores == null || IdContaCreditoFornecedores == 0 )
          xe.AppendLine( "Conta crédito fornecedores não informada!" );

        if ( IdContaCreditoRebates == null || IdContaCreditoRebates == 0 )
          xe.AppendLine( "Conta crédito rebates não informada!" );

        if ( exigeUnidadeDeNegocio && ( IdUnidadeDeNegocio == null || IdUnidadeDeNegocio == 0 ) )
          xe.AppendLine( "Unidade de negócio não informada!" );

        // Throws a plain Exception whose message is all the collected lines; with no messages the
        // method returns normally and the object is left unchanged.
        if ( xe.Length > 0 )
          throw new Exception( xe.ToString() );
      }
    }
  }
}
