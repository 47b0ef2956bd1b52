/*
 * LeituraFrotasBO records one import run for a client, with counts of service orders, quotes and
 * maintenance fees. It also holds a list of nested Excecao events. Each added Excecao subscribes
 * to the run's PropertyChanged, so later changes to the run's Id or Repositorio are copied into
 * it. NotificacaoDeExcecaoFrotasFactory turns a set of runs into one HTML e-mail body, with a
 * header table and an exception table for each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra;
using DataTransfer.DTO;
using Constants.VO;

namespace Domain.Frotas
{
  public class LeituraFrotasBO : BasicBO
  {

    private int idCliente;
    private Financeiro.ClienteFornecedorBO cliente;
    private DateTime dataEHora;
    private int numeroDeOrdensDeServico;
    private int numeroDeOrcamentos;
    private int numeroDeTaxasDeManutencao;

    public DateTime DataEHora
    {
      get { return dataEHora; }
      set
      {
        if (DateTime.Equals(dataEHora, value)) return;
        dataEHora = value;
        Changed(PropertyNames.DataEHora);
      }
    }

    public int IdCliente
    {
      get
      {
        return this.idCliente;
      }
      set
      {
        if (this.idCliente == value) return;
        this.idCliente = value;
        // Cliente is derived from IdCliente. The cached client is dropped so the next read fetches
        // the one for the new id.
        Changed((PropertyNames.Cliente));
        Changed(PropertyNames.IdCliente);
        this.cliente = null;
      }
    }

    public int NumeroDeOrdensDeServico
    {
      get { return numeroDeOrdensDeServico; }
      set
      {
        if (numeroDeOrdensDeServico == value) return;
        numeroDeOrdensDeServico = value;
        Changed(PropertyNames.NumeroDeOrdensDeServico);
      }
    }

    public int NumeroDeOrcamentos
    {
      get { return numeroDeOrcamentos; }
      set
      {
        if (numeroDeOrcamentos == value) return;
        numeroDeOrcamentos = value;
        Changed(PropertyNames.NumeroDeOrcamentos);
      }
    }

    public int NumeroDeTaxasDeManutencao
    {
      get { return numeroDeTaxasDeManutencao; }
      set
      {
        if (numeroDeTaxasDeManutencao == value) return;
        numeroDeTaxasDeManutencao = value;
        Changed(PropertyNames.NumeroDeTaxasDeManutencao);
      }
    }

    public Financeiro.ClienteFornecedorBO Cliente
    {
      get
      {
        // After the first successful load, the cached client is reused without touching the
        // repository.
        if (this.cliente != null) 
          return this.cliente;
        if (this.repositorio == null) 
          throw new Exception("Repositório não encontrado!");
        this.cliente = this.repositorio.ClientesFornecedores.Consulta(this.idCliente);
        if (this.cliente == null) 
          throw new Exception(string.Format("Cliente {0} não encontrado!", this.idCliente));
        // A repository already set on the client is kept; a missing one is taken from this run.
        this.cliente.Repositorio = this.cliente.Repositorio ?? this.repositorio;
        return this.cliente;
      }
    }

    /// <summary>
    /// Descrições de eventos que ocorrem durante a importação de OS's.
    /// </summary>
    public List<Excecao> Excecoes { get; } = new List<Excecao>();

    /// <summary>
    /// The exception gets the run's current repository at once. From then on it follows later Id
    /// and Repositorio changes through the event. Adding the same instance twice lists it twice and
    /// subscribes it twice.
    /// </summary>
    public void AdicionaExcecao(Excecao excecao)
    {
      Excecoes.Add(excecao);
      excecao.Repositorio = this.repositorio;
      this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(excecao.LeituraChanged);
    }

    public void AdicionaExcecoes(IEnumerable<Excecao> excecoes)
    {
      foreach(Excecao excecao in excecoes)
      {
        this.AdicionaExcecao(excecao);
      }
    }

    public void RemoveExcecao(Excecao excecao)
    {
      // A new delegate for the same method and target is equal to the one added, so this removes
      // one subscription. List.Remove then drops only the first occurrence.
      this.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(excecao.LeituraChanged);
      Excecoes.Remove(excecao);
    }

    public void RemoveExcecoes()
    {
      // Iterates over a copy because RemoveExcecao changes Excecoes, and changing a List<T> while
      // enumerating it would throw.
      List<Excecao> excecoes = Excecoes.ToList();
      foreach(Excecao excecao in excecoes)
      {
        this.RemoveExcecao(excecao);
      }
    }

    /// <summary>
    /// Tabela que descreve os eventos que ocorreram durante a leitura de Ordens de Serviço.
    /// </summary>
    public class Excecao : BasicBO
    {

      private int idLeitura;
      private string objeto;
      private int idObjeto;
      private int numero;
      private string descricao;
      private int? numeroDaOS;
      private int? numeroDoOrcamento;

      public int IdLeitura
      {
        get { return idLeitura; }
        set
        {
          if (idLeitura == value) return;
          idLeitura = value;
          Changed(PropertyNames.IdLeitura);
        }
      }

      public string Objeto
      {
        get { return objeto; }
        set
        {
          if (string.Equals(objeto, value, StringComparison.Ordinal)) return;
          objeto = value;
          Changed(PropertyNames.Objeto);
        }
      }

      /// <summary>
      /// Cada objeto pode estar associado a uma OS diferente.
      /// </summary>
      public int IdObjeto
      {
        get { return idObjeto; }
        set
        {
          if (idObjeto == value) return;
          idObjeto = value;
          Changed(PropertyNames.IdObjeto);
        }
      }

      /// <summary>
      /// Código da exceção.
      /// </summary>
      public int Numero
      {
        get { return numero; }
        set
        {
          if (numero == value) return;
          numero = value;
          Changed(PropertyNames.Numero);
        }
      }

      /// <summary>
      /// Texto com explicações mais objetivas sobre a exceção.
      /// </summary>
      public string Descricao
      {
        get { return descricao; }
        set
        {
          if (string.Equals(descricao, value, StringComparison.Ordinal)) return;
          descricao = value;
          Changed(PropertyNames.Descricao);
        }
      }

      public int? NumeroDaOS
      {
        get { return numeroDaOS; }
        set
        {
          if (int.Equals(numeroDaOS, value)) return;
          numeroDaOS = value;
          // NumeroDoObjeto is built from NumeroDaOS, so it is announced whenever this changes.
          Changed(PropertyNames.NumeroDoObjeto);
          Changed(PropertyNames.NumeroDaOS);
        }
      }

      public int? NumeroDoOrcamento
      {
        get { return numeroDoOrcamento; }
        set
        {
          if (int.Equals(numeroDoOrcamento, value)) return;
          numeroDoOrcamento = value;
          Changed(PropertyNames.NumeroDoObjeto);
          Changed(PropertyNames.NumeroDoOrcamento);
        }
      }

      public string NumeroDoObjeto
      {
        get
        {
          // With no OS number the result is empty, even if a quote number is set.
          if (!this.NumeroDaOS.HasValue) return string.Empty;
          // OS 12345 without a quote gives "12,345" (the group separator follows the current
          // culture). With quote 7 it gives "12,345/7".
          return this.NumeroDoOrcamento == null ? this.NumeroDaOS.Value.ToString("#,##0") : string.Format("{0:#,##0}/{1:#,##0}", this.NumeroDaOS.Value, this.NumeroDoOrcamento.Value);
        }
      }

      /// <summary>
      /// Método para simplificar qualquer alteração envolvendo os dois objetos.
      /// </summary>
      public void LeituraChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
        var leitura = sender as LeituraFrotasBO;
        // Property names are matched as literal strings. Only "Id" and "Repositorio" are copied
        // from the run; every other change is ignored.
        switch(e.PropertyName)
        {
          case("Id"):
            this.IdLeitura = leitura.Id;
            break;
          case("Repositorio"):
            this.Repositorio = leitura.Repositorio;
            break;
        }
      }

    }

  }

  public class NotificacaoDeExcecaoFrotasFactory
  {

    /// <summary>
    /// Builds a single notification: a fixed subject, an intro paragraph, and then one block per
    /// run in the order the runs are enumerated.
    /// </summary>
    public NotificacaoDeExcecaoDTO CriaNotificacao(string destinatarios, IEnumerable<LeituraFrotasBO> leituras)
    {
      NotificacaoDeExcecaoDTO notificacao = new NotificacaoDeExcecaoDTO();
      notificacao.Destinatarios = destinatarios;
      notificacao.Assunto = "Gerente Global - Notificação de exceções";
      notificacao.Texto = "<p style='font-family: Calibri, Tahoma, Arial; font-size: 10pt'>O processo de importação de ordens de serviços encontrou as seguintes exceções:</p>";
      foreach(var leitura in leituras)
      {
        string cabecalho = string.Empty;
        cabecalho += "<table style='font-family: Calibri, Tahoma, Arial; font-size: 10pt; border-style: none'>";
        cabecalho += "<tr>";
        cabecalho += "<td style='text-align: left; white-space: nowrap'>";
        cabecalho += "Leitura:";
        cabecalho += "</td>";
        cabecalho += "<td style='text-align: left; white-space: nowrap'>";
        cabecalho += leitura.Id.ToString();
        cabecalho += "</td>";
        cabecalho += "</tr>";
        cabecalho += "<tr>";
        cabecalho += "<td style='text-align: left; white-space: nowrap'>";
        cabecalho += "Data:";
        cabecalho += "</td>";
        cabecalho += "<td style='text-align: left; white-space: nowrap'>";
        cabecalho += leitura.DataEHora.ToString("dd/MM/yyyy HH:mm");
        cabecalho += "</td>";
        cabecalho += "</tr>";
        cabecalho += "<tr>";
        cabecalho += "<td style='text-align: left; white-space: nowrap'>";
        cabecalho += "Cliente:";
        cabecalho += "</td>";
        cabecalho += "<td style='text-align: left; white-space: nowrap'>";
        // Reading Cliente may query the repository. It throws if the repository or the client is
        // missing, which stops the whole notification.
        cabecalho += leitura.Cliente == null ? string.Empty : leitura.Cliente.Nome;
        cabecalho += "</td>";
        cabecalho += "</tr>";
        cabecalho += "</table>";

        string texto = string.Empty;
        texto += "<table style='font-family: Calibri, Tahoma, Arial; font-size: 10pt; border-collapse: collapse'>";
        texto += "<tr style='font-weight: bold'>";
        texto += "<td style='text-align: center; padding-left: 4; padding-right: 4; border: 1px solid black; background-color: Gainsboro'>";
        texto += "Exceção";
        texto += "</td>";
        texto += "<td style='text-align: left; padding-left: 4; padding-right: 4; border: 1px solid black; background-color: Gainsboro'>";
        texto += "Documento";
        texto += "</td>";
        texto += "<td style='text-align: left; padding-left: 4; padding-right: 4; border: 1px solid black; background-color: Gainsboro'>";
        texto += "Descrição";
        texto += "</td>";
        texto += "</tr>";
        // A run with no exceptions still gets its header and a table holding only the title row.
        foreach(var excecao in leitura.Excecoes)
        {
          texto += "<tr>";
          texto += "<td style='text-align: center; padding-left: 4; padding-right: 4; border: 1px solid black'>";
          texto += excecao.Numero.ToString();
          texto += "</td>";
          texto += "<td style='text-align: left; padding-left: 4; padding-right: 4; border: 1px solid black; white-space: nowrap'>";
          // The document cell joins the object kind and its formatted number, for example the kind
          // followed by "12,345/7".
          texto += excecao.Objeto + " " + excecao.NumeroDoObjeto;
          texto += "</td>";
          texto += "<td style='text-align: left; padding-left: 4; padding-right: 4; border: 1px solid black; white-space: nowrap'>";
          texto += excecao.Descricao;
          texto += "</td>";
          texto += "</tr>";
        }
        texto += "</table>";

        // Each run's header and table are appended, then two line breaks to separate it from the
        // next run.
        notificacao.Texto += cabecalho + texto + "<br><br>";
      }
      return notificacao;
    }

  }

}
