/*
 * Holds a requisition's header fields and its Item children as change-notifying properties, and
 * moves it through a status workflow kept as a plain string in SituacaoDaRequisicao. Setters skip
 * equal values and raise notifications through the inherited notify. Id setters also drop the
 * matching cached object, which its getter reloads from the inherited repositorio on the next
 * read. Atualiza copies a DTO onto the object and rebuilds Itens, reusing current items matched by
 * Id. The approve, reject and return-for-action methods require 'Aguardando aprovação', append the
 * evaluator's comment and return an EventoBO that is built but not saved here; the e-mail methods
 * build messages from a stored template and its account.
 */
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Evento;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Infra.Email;
using System.Linq;

namespace Domain.Compras
{
    /// <summary>
    /// Change-notifying business object; every Item added through AdicionaItem subscribes to its
    /// PropertyChanged so the item follows later changes to this object's Id and Repositorio.
    /// </summary>
    public class RequisicaoDeCompraBO : BasicBO
    {
        // Change is also the name of a property-name class (Domain.Change), so this alias of notify lives here, not in BasicBO.
        private void Change(string propertyName) => notify(propertyName);

        /// <summary>
        /// idUsuario, idEmpresa and idCentroDeCusto pair with the usuario, empresa and
        /// centroDeCusto caches declared below; a setter that changes one of these ids nulls its
        /// cache, so the next read of the object property queries the repository again.
        /// </summary>
        private Int32 idUsuario;
        private Int32 idEmpresa;
        private Int32? idCentroDeCusto;
        /// <summary>
        /// Lazily filled caches. Null means not loaded yet (or, for centroDeCusto, that no id is
        /// set), never 'not found', because a failed lookup throws instead of caching null.
        /// </summary>
        private UsuarioBO usuario;
        private EmpresaBO empresa;
        private CentroDeCustoBO centroDeCusto;
        private DateTime data;
        private string titulo;
        /// <summary>
        /// Status text that the Is* properties and the workflow methods compare by exact ordinal
        /// match, so spelling, accents and case must match those literals.
        /// </summary>
        private string situacaoDaRequisicao;
        private string nomeDoSolicitante;
        private bool isCompraEncerradaManualmente;
        private bool isAlteracaoPermitidaAposAprovacao;
        private string comentariosDoAvaliador;

        [JsonProperty]
        public DateTime Data
        {
            get => data;
            set
            {
                // DateTime.Equals compares ticks only, so a value that differs only in Kind counts
                // as equal and raises no notification.
                if (DateTime.Equals(data, value))
                {
                    return;
                }

                data = value;
                Change(PropertyNames.Data);
            }
        }

        [JsonProperty]
        public string Titulo
        {
            get => titulo;
            set
            {
                // Ordinal comparison: a change of case or of accent form counts as a change and
                // notifies, while null against null counts as equal.
                if (String.Equals(titulo, value, StringComparison.Ordinal))
                {
                    return;
                }

                titulo = value;
                Change(PropertyNames.Titulo);
            }
        }

        [JsonProperty]
        public Int32 IdUsuario 
        { 
            get => idUsuario;
            set
            {
                // The comparison is on the id alone, so setting the same id again keeps the cached
                // user and raises nothing.
                if (idUsuario == value)
                {
                    return;
                }

                idUsuario = value;
                // Both the object name and the id name are raised so bindings to Usuario and to
                // IdUsuario refresh; clearing the cache makes the next read of Usuario load the
                // user for the new id.
                Change(PropertyNames.Usuario);
                Change(PropertyNames.IdUsuario);
                usuario = null;
            }
        }

        [JsonProperty]
        public Int32 IdEmpresa
        {
            get => idEmpresa;
            set
            {
                if (idEmpresa == value)
                {
                    return;
                }

                idEmpresa = value;
                // Same pattern as IdUsuario: both names are raised and the cached company is
                // dropped so Empresa reloads for the new id.
                Change(PropertyNames.Empresa);
                Change(PropertyNames.IdEmpresa);
                empresa = null;
            }
        }

        [JsonProperty]
        public Int32? IdCentroDeCusto
        {
            get => idCentroDeCusto;
            set
            {
                // Nullable.Equals treats two nulls as equal and null against a value as different,
                // so clearing the cost center notifies once and clearing it again does nothing.
                if (Nullable.Equals(idCentroDeCusto, value))
                {
                    return;
                }

                idCentroDeCusto = value;
                Change(PropertyNames.CentroDeCusto);
                Change(PropertyNames.IdCentroDeCusto);
                centroDeCusto = null;
            }
        }

        [JsonProperty]
        public string SituacaoDaRequisicao
        {
            get => situacaoDaRequisicao;
            set
            {
                // A status change raises every derived Is* flag before the property itself,
                // because those flags are computed from this string and have no setters of their
                // own to notify.
                if (String.Equals(situacaoDaRequisicao, value, StringComparison.Ordinal))
                {
                    return;
                }

                situacaoDaRequisicao = value;
                Change(PropertyNames.IsAguardandoAprovacao);
                Change(PropertyNames.IsAguardandoProvidencias);
                Change(PropertyNames.IsAprovada);
                Change(PropertyNames.IsReprovada);
                Change(PropertyNames.IsCancelada);
                Change(PropertyNames.SituacaoDaRequisicao);
            }
        }

        [JsonProperty]
        public String NomeDoSolicitante
        {
            get => nomeDoSolicitante;

            set
            {
                if (String.Equals(nomeDoSolicitante, value, StringComparison.Ordinal))
                {
                    return;
                }

                nomeDoSolicitante = value;
                Change(PropertyNames.NomeDoSolicitante);
            }
        }

        [JsonProperty]
        public Boolean IsCompraEncerradaManualmente
        {
            get => isCompraEncerradaManualmente;

            set
            {
                // The status string is not touched here; the manual-closure flag is kept apart
                // from SituacaoDaRequisicao.
                if (isCompraEncerradaManualmente == value)
                {
                    return;
                }

                isCompraEncerradaManualmente = value;
                Change(PropertyNames.IsCompraEncerradaManualmente);
            }
        }

        [JsonProperty]
        public bool IsAlteracaoPermitidaAposAprovacao
        {
            get => isAlteracaoPermitidaAposAprovacao;

            set
            {
                if (isAlteracaoPermitidaAposAprovacao == value)
                {
                    return;
                }

                isAlteracaoPermitidaAposAprovacao = value;
                Change(PropertyNames.IsAlteracaoPermitidaAposAprovacao);
            }
        }

        [JsonProperty]
        public String ComentariosDoAvaliador
        {
            get => comentariosDoAvaliador;

            set
            {
                if (String.Equals(comentariosDoAvaliador, value, StringComparison.Ordinal))
                {
                    return;
                }

                comentariosDoAvaliador = value;
                Change(PropertyNames.ComentariosDoAvaliador);
            }
        }

        /// <summary>
        /// Getter only, so the list instance never changes; Atualiza clears and refills it in
        /// place. Items should be added through AdicionaItem so they get this Id, the repository
        /// and the change subscription.
        /// </summary>
        [JsonProperty]
        public List<Item> Itens { get; } = new List<Item>();

        public UsuarioBO Usuario
        {
            get
            {
                // Returns the cached user when present; otherwise queries by idUsuario and throws
                // when nothing is found, so an unknown id fails on first read instead of returning
                // null.
                if (usuario != null)
                    return usuario;

                usuario = repositorio.Usuarios.Consulta(idUsuario);
                if (usuario == null)
                    throw new Exception($"Usuario {idUsuario} não encontrado!");

                // Keeps a repository the loaded object already has and only supplies this one when
                // it has none.
                usuario.Repositorio = usuario.Repositorio ?? repositorio;
                return usuario;
            }
        }

        public EmpresaBO Empresa
        {
            get
            {
                if (empresa != null)
                    return empresa;

                // Same load-once rule as Usuario, keyed by idEmpresa; an unknown company id throws
                // on first read.
                empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
                if (empresa == null)
                    throw new Exception($"Empresa {idEmpresa} não encontrada!");

                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }

        public CentroDeCustoBO CentroDeCusto
        {
            get
            {
                if (centroDeCusto != null)
                    return centroDeCusto;

                // A null cost-center id is the one case where a getter here returns null without
                // querying; nothing is cached, so each read repeats this check.
                if (!idCentroDeCusto.HasValue)
                    return null;

                centroDeCusto = repositorio.CentrosDeCustos.Consulta(idCentroDeCusto.Value);
                if (centroDeCusto == null)
                    throw new Exception($"Centro de custo {idCentroDeCusto} não encontrado!");

                centroDeCusto.Repositorio = centroDeCusto.Repositorio ?? repositorio;
                return centroDeCusto;
            }
        }

        /// <summary>
        /// Each flag is an exact comparison with a literal; a null or unrecognised status makes all
        /// five false.
        /// </summary>
        public Boolean IsAguardandoAprovacao
        {
            get => SituacaoDaRequisicao == "Aguardando aprovação";
        }

        public Boolean IsAguardandoProvidencias
        {
            get => SituacaoDaRequisicao == "Aguardando providências";
        }

        public Boolean IsAprovada
        {
            get => SituacaoDaRequisicao == "Aprovada";
        }

        public Boolean IsReprovada
        {
            get => SituacaoDaRequisicao == "Reprovada";
        }

        public Boolean IsCancelada
        {
            get => SituacaoDaRequisicao == "Cancelada";
        }

        /// <summary>
        /// Appends the item as given, then stamps it with this object's Id and repository and
        /// subscribes its RequisicaoChanged, so a later Id or Repositorio change on this object
        /// reaches the item.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            Itens.Add(item);
            item.IdRequisicaoDeCompra = Id;
            item.Repositorio = repositorio;
            this.PropertyChanged += item.RequisicaoChanged;
        }

        /// <summary>
        /// Adds in enumeration order through AdicionaItem; a null sequence throws as soon as the
        /// foreach starts.
        /// </summary>
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (Item item in itens)
            {
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// All checks run before any property is written, so a rejected DTO leaves the object
        /// unchanged. Each failed check adds one line and a single exception carries them all; for
        /// example, Data left at default(DateTime) with IdEmpresa 0 gives a two-line message.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.RequisicaoDeCompraDTO requisicaoDTO)
        {
            var sb = new StringBuilder();
            // Rejects dates at or before SqlDateTime.MinValue, the lowest value a SQL Server
            // datetime column accepts; default(DateTime) falls below it and fails.
            if (requisicaoDTO.Data <= (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue)
                sb.AppendLine("Data de emissão inválida!");

            if (requisicaoDTO.IdEmpresa == 0)
                sb.AppendLine("Empresa não informada!");

            // A cancelled or rejected requisition only accepts a DTO that keeps that same status;
            // any other current status, approved included, may be overwritten by whatever status
            // the DTO carries.
            if (IsCancelada && !requisicaoDTO.IsCancelada)
                sb.AppendLine("Alteração de situação não permitida!");

            if (IsReprovada && !requisicaoDTO.IsReprovada)
                sb.AppendLine("Alteração de situação não permitida!");

            if (sb.Length > 0)
                throw new Exception(sb.ToString());

            // Values go through the setters, so only fields whose value differs raise
            // notifications; TimeStamp is taken from the DTO as well.
            ComentariosDoAvaliador = requisicaoDTO.ComentariosDoAvaliador;
            Data = requisicaoDTO.Data;
            IdEmpresa = requisicaoDTO.IdEmpresa;
            IdUsuario = requisicaoDTO.IdUsuario;
            IsAlteracaoPermitidaAposAprovacao = requisicaoDTO.IsAlteracaoPermitidaAposAprovacao;
            IsCompraEncerradaManualmente = requisicaoDTO.IsCompraEncerradaManualmente;
            NomeDoSolicitante = requisicaoDTO.NomeDoSolicitante;
            SituacaoDaRequisicao = requisicaoDTO.SituacaoDaRequisicao;
            Titulo = requisicaoDTO.Titulo;
            TimeStamp = requisicaoDTO.TimeStamp;

            // Cria um dicionário para consultar os itens da requisição pelo Id
            var itensPorId = Itens.ToDictionary(i => i.Id);

            // Add/Altera os itens
            Itens.Clear();
            // The lookup built above throws ArgumentException if two current items share an Id.
            // Itens is rebuilt in DTO order: a DTO item whose Id matches a current item reuses
            // that object, any other gets a new Item, and current items absent from the DTO are
            // left out.
            foreach (DataTransfer.DTO.RequisicaoDeCompraDTO.Item itemDTO in requisicaoDTO.Itens)
            {
                // A reused item keeps whatever is not assigned below, such as its Id; a new Item
                // starts from its defaults.
                Item item = itensPorId.ContainsKey(itemDTO.Id) ? itensPorId[itemDTO.Id] : new Item();
                item.Aplicacao = itemDTO.Aplicacao;
                item.Destino = itemDTO.Destino;
                // Only the Id of the nested cost center and debit account is taken; a missing
                // nested object yields null.
                item.IdCentroDeCusto = itemDTO.CentroDeCusto?.Id;
                item.IdContaDebito = itemDTO.ContaDebito?.Id;
                item.IdItemDeEstoque = itemDTO.IdItemDeEstoque;
                item.IdItemDeImobilizado = itemDTO.IdItemDeImobilizado;
                // AdicionaItem below overwrites this value with the requisition's own Id.
                item.IdRequisicaoDeCompra = itemDTO.IdRequisicaoDeCompra;
                item.IdUnidadeDeMedida = itemDTO.IdUnidadeDeMedida;
                item.NomeDoItem = itemDTO.NomeDoItem;
                item.Observacoes = itemDTO.Observacoes;
                item.Prioridade = itemDTO.Prioridade;
                item.Quantidade = itemDTO.Quantidade;
                item.Referencia = itemDTO.Referencia;
                item.ReferenciaAlternativa = itemDTO.ReferenciaAlternativa;
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// Builds, without saving, a version numbered one past the last number the repository
        /// reports for this Id; a reported 3 gives 4. The version holds a reference to this object
        /// and shares its repository.
        /// </summary>
        public VersaoDeRequisicaoDeCompraBO GeraVersao()
        {
            Int32 numeroDaUltimaVersao = repositorio.VersoesDeRequisicoesDeCompras.ConsultaNumeroDaUltimaVersao(Id);
            var versao = new VersaoDeRequisicaoDeCompraBO()
            {
                IdRequisicao = Id,
                NumeroDaVersao = numeroDaUltimaVersao + 1,
                Repositorio = repositorio,
                Requisicao = this
            };
            return versao;
        }

        public void Aprova()
        {
            // Only 'Aguardando aprovação' may be approved; any other status, including null,
            // throws with the current status in the message.
            if (SituacaoDaRequisicao != "Aguardando aprovação")
                throw new Exception($"Operação não permitida para requisições que se encontram na situação '{SituacaoDaRequisicao}'!");

            SituacaoDaRequisicao = "Aprovada";
        }

        /// <summary>
        /// Sets the status first, then appends the comment, then returns an EventoBO that is only
        /// built here and not saved. Blank or whitespace comments leave ComentariosDoAvaliador
        /// unchanged but still produce the event.
        /// </summary>
        public EventoBO AprovaComEvento(UsuarioBO usuarioAvaliador, String comentarios)
        {
            if (SituacaoDaRequisicao != "Aguardando aprovação")
                throw new Exception($"Operação não permitida para requisições que se encontram na situação '{SituacaoDaRequisicao}'!");

            SituacaoDaRequisicao = "Aprovada";
            if (!String.IsNullOrWhiteSpace(comentarios))
            {
                // Each entry is prefixed with the evaluator's name and the local time as dd/MM/yy
                // HH:mm, and is appended after earlier entries with a ' \n\r' separator, so
                // ComentariosDoAvaliador keeps the whole history.
                var novoComentario = $"[{usuarioAvaliador.Nome}, {DateTime.Now:dd/MM/yy HH:mm}] {comentarios}";
                ComentariosDoAvaliador = String.IsNullOrWhiteSpace(ComentariosDoAvaliador) ? novoComentario : ComentariosDoAvaliador + " \n\r" + novoComentario;
            }

            // The event payload is serialized to JSON into Dados; Classe and Origem are literal
            // strings, so renaming the event type or this class does not change what gets stored.
            var evento = new RequisicaoDeCompraAprovada()
            {
                IdRequisicao = Id,
                IdAprovador = usuarioAvaliador.Id,
                NomeDoAprovador = usuarioAvaliador.Nome,
                Comentarios = comentarios
            };
            return new EventoBO()
            {
                Classe = "RequisicaoDeCompraAprovada",
                Dados = JsonConvert.SerializeObject(evento),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuarioAvaliador.Id,
                Origem = "RequisicaoDeCompraBO",
                Repositorio = Repositorio,
            };
        }

        public EventoBO ReprovaComEvento(UsuarioBO usuarioAvaliador, String comentarios)
        {
            // Same precondition and comment handling as approval; only the target status and the
            // event type differ.
            if (SituacaoDaRequisicao != "Aguardando aprovação")
                throw new Exception($"Operação não permitida para requisições que se encontram na situação '{SituacaoDaRequisicao}'!");

            SituacaoDaRequisicao = "Reprovada";
            if (!String.IsNullOrWhiteSpace(comentarios))
            {
                var novoComentario = $"[{usuarioAvaliador.Nome}, {DateTime.Now:dd/MM/yy HH:mm}] {comentarios}";
                ComentariosDoAvaliador = String.IsNullOrWhiteSpace(ComentariosDoAvaliador) ? novoComentario : ComentariosDoAvaliador + " \n\r" + novoComentario;
            }

            var evento = new RequisicaoDeCompraReprovada()
            {
                IdRequisicao = Id,
                IdAvaliador = usuarioAvaliador.Id,
                NomeDoAvaliador = usuarioAvaliador.Nome,
                Comentarios = comentarios
            };
            return new EventoBO()
            {
                Classe = "RequisicaoDeCompraReprovada",
                Dados = JsonConvert.SerializeObject(evento),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuarioAvaliador.Id,
                Origem = "RequisicaoDeCompraBO",
                Repositorio = Repositorio,
            };
        }

        /// <summary>
        /// Unlike approval and rejection, comments are required here: blank or whitespace text
        /// throws before the status changes.
        /// </summary>
        public EventoBO SolicitaProvidenciasComEvento(UsuarioBO usuarioAvaliador, String comentarios)
        {
            if (SituacaoDaRequisicao != "Aguardando aprovação")
                throw new Exception($"Operação não permitida para requisições que se encontram na situação '{SituacaoDaRequisicao}'!");

            if (String.IsNullOrWhiteSpace(comentarios))
                throw new Exception("Informe as providências no campo 'Comentários'!");

            SituacaoDaRequisicao = "Aguardando providências";
            if (!String.IsNullOrWhiteSpace(comentarios))
            {
                var novoComentario = $"[{usuarioAvaliador.Nome}, {DateTime.Now:dd/MM/yy HH:mm}] {comentarios}";
                ComentariosDoAvaliador = String.IsNullOrWhiteSpace(ComentariosDoAvaliador) ? novoComentario : ComentariosDoAvaliador + " \n\r" + novoComentario;
            }

            var evento = new RequisicaoDeCompraRetornadaParaProvidencias()
            {
                IdRequisicao = Id,
                IdAvaliador = usuarioAvaliador.Id,
                NomeDoAvaliador = usuarioAvaliador.Nome,
                Comentarios = comentarios
            };
            return new EventoBO()
            {
                Classe = "RequisicaoDeCompraRetornadaParaProvidencias",
                Dados = JsonConvert.SerializeObject(evento),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuarioAvaliador.Id,
                Origem = "RequisicaoDeCompraBO",
                Repositorio = Repositorio,
            };
        }

        /// <summary>
        /// Allowed from any status except cancelled or rejected, including approved and 'Aguardando
        /// providências'; the manual-closure flag is left as it is.
        /// </summary>
        public void Cancela()
        {
            if (IsCancelada)
                throw new Exception("Requisição já cancelada anteriormente!");

            if (IsReprovada)
                throw new Exception("Operação não permitida para requisição reprovada!");

            SituacaoDaRequisicao = "Cancelada";
        }

        /// <summary>
        /// Only cancelled requisitions are refused; the flag is independent of the status, so it
        /// can be set on an approved, pending or rejected one. Setting it when already true raises
        /// nothing because the setter sees no change.
        /// </summary>
        public void AtribuiSituacaoDeCompraEncerrada()
        {
            if (IsCancelada)
                throw new Exception($"Operação não permitida para requisição na situação '{SituacaoDaRequisicao}'!");

            IsCompraEncerradaManualmente = true;
        }

        /// <summary>
        /// Refuses when the flag is already false, so undoing twice throws on the second call.
        /// </summary>
        public void DesfazSituacaoDeCompraEncerrada()
        {
            if (!IsCompraEncerradaManualmente)
                throw new Exception("A requisição não se encontra na situação de compra encerrada!");

            IsCompraEncerradaManualmente = false;
        }

        /// <summary>
        /// Builds one e-mail parameter set per recipient without sending anything. The template is
        /// looked up by its fixed name for IdEmpresa and the base address comes from the 'URL_BASE'
        /// system parameter; a missing template, base address or recipient throws before any
        /// message is built.
        /// </summary>
        public List<ParametrosParaEMail> GeraSolicitacoesDeAprovacao(IEnumerable<Int32> idsUsuarios)
        {
            ModeloDeEmailBO modelo = repositorio.ModelosDeEmails.Consulta("Solicitação de aprovação de requisição de compra", IdEmpresa);
            if (modelo == null)
                throw new Exception("Modelo de e-mail de solicitação não encontrado!");

            modelo.Repositorio = repositorio;
            var urlBase = repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE");
            if (String.IsNullOrEmpty(urlBase))
                throw new Exception("Url base não parametrizada!");

            // Only counts are compared: if the repository returns fewer users than ids requested,
            // the whole call fails. An empty id list passes and yields an empty result.
            List<UsuarioBO> usuarios = repositorio.Usuarios.ListaUsuarios(idsUsuarios);
            if (usuarios.Count != idsUsuarios.Count())
                throw new Exception("Usuário(s) de destino não encontrado(s)!");

            var parametros = new List<ParametrosParaEMail>();
            foreach (UsuarioBO usuario in usuarios)
            {
                // Server, port, credentials, SSL flag and reply-to come from the template's Conta;
                // each recipient gets a separate message addressed only to them, and the subject's
                // [Número da Requisição] becomes the Id, e.g. 57.
                var email = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { usuario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = modelo.Assunto.Replace("[Número da Requisição]", Id.ToString()),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + modelo.Texto
                };
                // Newlines become <br/> first so the template's line breaks render in HTML; then
                // the same placeholder as the subject is filled with the Id and [Link] becomes an
                // anchor.
                email.Texto = email.Texto.Replace("\n", "<br/>");
                email.Texto = email.Texto.Replace("[Número da Requisição]", Id.ToString());
                // The link path carries the repository's database name, this requisition's Uid and
                // the recipient's user Id, so each recipient's message has its own link.
                email.Texto = email.Texto.Replace("[Link]", $"<a href={urlBase}/Documentos/RequisicoesDeCompras/FormularioDeAprovacao/{repositorio.DatabaseName}/{Uid}/{usuario.Id}>Ver detalhes da requisição</a>");
                email.Texto = email.Texto + "</body>";
                parametros.Add(email);
            }

            return parametros;
        }

        /// <summary>
        /// E-mails whoever asked for approval: the latest 'SOLICITAÇÃO DE APROVAÇÃO' transaction
        /// for this requisition gives a user name, and that user's address is the only recipient. A
        /// missing transaction, user, address or template ends the method quietly, and the catch
        /// swallows any exception from lookup or sending, so callers never see a failure.
        /// </summary>
        public void ReportaAprovacao(String nomeDoAvaliador, string comentarios)
        {
            try
            {
                var transacoes = repositorio.TransacoesRealizadas.ListaTransacoes("REQUISIÇÕES DE COMPRAS", Id);
                // Ordering by descending Id picks the most recent request when approval was asked
                // more than once.
                var transacaoSolicitacao = transacoes.Where(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO").OrderByDescending(t => t.Id).FirstOrDefault();
                if (transacaoSolicitacao == null)
                    return;

                UsuarioBO usuario = repositorio.Usuarios.Consulta(transacaoSolicitacao.NomeDoUsuario);
                if (usuario == null || String.IsNullOrWhiteSpace(usuario.Email))
                    return;

                // Only the template's account settings are used; its subject and text are replaced
                // by the fixed status message built below.
                ModeloDeEmailBO modelo = repositorio.ModelosDeEmails.Consulta("Solicitação de aprovação de requisição de compra", IdEmpresa);
                if (modelo == null)
                    return;

                modelo.Repositorio = repositorio;
                var parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { usuario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = $"Requisição de compra {Id} aprovada",
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                parametro.Texto += $"Requisicao: {Id}<br/>";
                // Evaluator name and comments are concatenated into the HTML exactly as given.
                parametro.Texto += "Avaliador: " + nomeDoAvaliador + "<br/>";
                parametro.Texto += $"Situação: Aprovada<br/>";
                if (!String.IsNullOrWhiteSpace(comentarios))
                    parametro.Texto += "Comentários: " + comentarios + "<br/>";

                parametro.Texto += "</body>";

                // Sending happens inside the try, so a delivery error is absorbed by the catch
                // below like any other.
                var envia = new EmailSender();
                envia.Send(parametro);
            }
            catch
            {
                // Não interrompe o fluxo de execução!
            }
        }

        /// <summary>
        /// Same flow as ReportaAprovacao, differing only in the subject line and the status line of
        /// the message.
        /// </summary>
        public void ReportaReprovacao(String nomeDoAvaliador, string comentarios)
        {
            try
            {
                var transacoes = repositorio.TransacoesRealizadas.ListaTransacoes("REQUISIÇÕES DE COMPRAS", Id);
                var transacaoSolicitacao = transacoes.Where(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO").OrderByDescending(t => t.Id).FirstOrDefault();
                if (transacaoSolicitacao == null)
                    return;

                UsuarioBO usuario = repositorio.Usuarios.Consulta(transacaoSolicitacao.NomeDoUsuario);
                if (usuario == null || String.IsNullOrWhiteSpace(usuario.Email))
                    return;

                // The approval-request template is reused only for its account settings, as in
                // ReportaAprovacao.
                ModeloDeEmailBO modelo = repositorio.ModelosDeEmails.Consulta("Solicitação de aprovação de requisição de compra", IdEmpresa);
                if (modelo == null)
                    return;

                modelo.Repositorio = repositorio;
                var parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { usuario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = $"Requisição de compra {Id} reprovada",
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                parametro.Texto += $"Requisicao: {Id}<br/>";
                parametro.Texto += "Avaliador: " + nomeDoAvaliador + "<br/>";
                parametro.Texto += $"Situação: Reprovada<br/>";
                if (!String.IsNullOrWhiteSpace(comentarios))
                    parametro.Texto += "Comentários: " + comentarios + "<br/>";

                parametro.Texto += "</body>";

                var envia = new EmailSender();
                envia.Send(parametro);
            }
            catch
            {
                // Não interrompe o fluxo de execução!
            }
        }

        /// <summary>
        /// Same flow as ReportaAprovacao, differing only in the subject and the 'Retornada para
        /// providências' status line.
        /// </summary>
        public void ReportaSolicitacaoDeProvidencias(String nomeDoAvaliador, string comentarios)
        {
            try
            {
                var transacoes = repositorio.TransacoesRealizadas.ListaTransacoes("REQUISIÇÕES DE COMPRAS", Id);
                var transacaoSolicitacao = transacoes.Where(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO").OrderByDescending(t => t.Id).FirstOrDefault();
                if (transacaoSolicitacao == null)
                    return;

                UsuarioBO usuario = repositorio.Usuarios.Consulta(transacaoSolicitacao.NomeDoUsuario);
                if (usuario == null || String.IsNullOrWhiteSpace(usuario.Email))
                    return;

                // A missing template ends the method without sending, as in the other two report
                // methods.
                ModeloDeEmailBO modelo = repositorio.ModelosDeEmails.Consulta("Solicitação de aprovação de requisição de compra", IdEmpresa);
                if (modelo == null)
                    return;

                modelo.Repositorio = repositorio;
                var parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { usuario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = $"Requisição de compra {Id} retornada para providências",
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                parametro.Texto += $"Requisicao: {Id}<br/>";
                parametro.Texto += "Avaliador: " + nomeDoAvaliador + "<br/>";
                parametro.Texto += $"Situação: Retornada para providências<br/>";
                if (!String.IsNullOrWhiteSpace(comentarios))
                    parametro.Texto += "Comentários: " + comentarios + "<br/>";

                parametro.Texto += "</body>";

                var envia = new EmailSender();
                envia.Send(parametro);
            }
            catch
            {
                // Não interrompe o fluxo de execução!
            }
        }

        #region class Item

        /// <summary>
        /// A line of the requisition, using the same change-notifying property pattern as its
        /// parent; RequisicaoChanged keeps IdRequisicaoDeCompra and its repository in step with the
        /// parent it was added to.
        /// </summary>
        public class Item : BasicBO
        {
            private void Change(string propertyName) => notify(propertyName);

            /// <summary>
            /// The stock-item and fixed-asset ids are optional while the unit of measure is
            /// required; each of the three has a cached object that its id setter clears.
            /// </summary>
            private Int32? idItemDeEstoque;
            private Int32 idUnidadeDeMedida;
            private Int32? idItemDeImobilizado;
            private Estoques.ItemDeEstoqueBO itemDeEstoque;
            private Estoques.UnidadeDeMedidaBO unidadeDeMedida;
            private Imobilizado.ItemDeImobilizadoBO itemDeImobilizado;
            private Int32 idRequisicaoDeCompra;
            private string prioridade;
            private Decimal quantidade;
            private string referencia;
            private string observacoes;
            private string nomeDoItem;
            private string aplicacao;
            private string referenciaAlternativa;
            private string destino;
            /// <summary>
            /// These two ids have no cached object, so their setters raise only the id name.
            /// </summary>
            private Int32? idContaDebito;
            private Int32? idCentroDeCusto;

            [JsonProperty]
            public Int32? IdItemDeEstoque
            {
                get => idItemDeEstoque;
                set
                {
                    if (Nullable.Equals(idItemDeEstoque, value))
                    {
                        return;
                    }

                    idItemDeEstoque = value;
                    Change(PropertyNames.ItemDeEstoque);
                    Change(PropertyNames.IdItemDeEstoque);
                    itemDeEstoque = null;
                }
            }

            [JsonProperty]
            public Int32 IdRequisicaoDeCompra
            {
                get => idRequisicaoDeCompra;
                set
                {
                    // Set by AdicionaItem and by RequisicaoChanged as well as from outside, so it
                    // ends up matching the parent the item was last added to.
                    if (idRequisicaoDeCompra == value)
                    {
                        return;
                    }

                    idRequisicaoDeCompra = value;
                    Change(PropertyNames.IdRequisicaoDeCompra);
                }
            }

            [JsonProperty]
            public string Prioridade
            {
                get => prioridade;
                set
                {
                    if (String.Equals(prioridade, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    prioridade = value;
                    Change(PropertyNames.Prioridade);
                }
            }

            [JsonProperty]
            public Decimal Quantidade
            {
                get => quantidade;
                set
                {
                    // Decimal.Equals compares numeric value, so 1.0 and 1.00 count as equal and
                    // raise no notification.
                    if (Decimal.Equals(quantidade, value))
                    {
                        return;
                    }

                    quantidade = value;
                    Change(PropertyNames.Quantidade);
                }
            }

            [JsonProperty]
            public String Referencia
            {
                get => referencia;
                set
                {
                    if (String.Equals(referencia, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    referencia = value;
                    Change(PropertyNames.Referencia);
                }
            }

            [JsonProperty]
            public String Observacoes
            {
                get => observacoes;
                set
                {
                    if (String.Equals(observacoes, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    observacoes = value;
                    Change(PropertyNames.Observacoes);
                }
            }

            [JsonProperty]
            public String NomeDoItem
            {
                get => nomeDoItem;
                set
                {
                    if (String.Equals(nomeDoItem, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    nomeDoItem = value;
                    Change(PropertyNames.NomeDoItem);
                }
            }

            [JsonProperty]
            public Int32 IdUnidadeDeMedida 
            {
                get => idUnidadeDeMedida;
                set
                {
                    if (idUnidadeDeMedida == value)
                    {
                        return;
                    }

                    idUnidadeDeMedida = value;
                    // Both the object and id names are raised and the cached unit is dropped, so
                    // UnidadeDeMedida reloads for the new id.
                    Change(PropertyNames.UnidadeDeMedida);
                    Change(PropertyNames.IdUnidadeDeMedida);
                    unidadeDeMedida = null;
                }
            }

            [JsonProperty]
            public String Aplicacao
            {
                get => aplicacao;
                set
                {
                    if (String.Equals(aplicacao, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    aplicacao = value;
                    Change(PropertyNames.Aplicacao);
                }
            }

            [JsonProperty]
            public Int32? IdItemDeImobilizado
            {
                get => idItemDeImobilizado;
                set
                {
                    if (Nullable.Equals(idItemDeImobilizado, value))
                    {
                        return;
                    }

                    idItemDeImobilizado = value;
                    Change(PropertyNames.ItemDeImobilizado);
                    Change(PropertyNames.IdItemDeImobilizado);
                    itemDeImobilizado = null;
                }
            }

            [JsonProperty]
            public String ReferenciaAlternativa
            {
                get => referenciaAlternativa;
                set
                {
                    if (String.Equals(referenciaAlternativa, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    referenciaAlternativa = value;
                    Change(PropertyNames.ReferenciaAlternativa);
                }
            }

            [JsonProperty]
            public String Destino
            {
                get => destino;
                set
                {
                    if (String.Equals(destino, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    destino = value;
                    Change(PropertyNames.Destino);
                }
            }

            [JsonProperty]
            public Int32? IdContaDebito
            {
                get => idContaDebito;
                set
                {
                    if (Nullable.Equals(idContaDebito, value))
                    {
                        return;
                    }

                    idContaDebito = value;
                    Change(PropertyNames.IdContaDebito);
                }
            }

            [JsonProperty]
            public Int32? IdCentroDeCusto
            {
                get => idCentroDeCusto;
                set
                {
                    if (Nullable.Equals(idCentroDeCusto, value))
                    {
                        return;
                    }

                    idCentroDeCusto = value;
                    Change(PropertyNames.IdCentroDeCusto);
                }
            }

            /// <summary>
            /// Returns null without a query when no stock-item id is set; otherwise loads once,
            /// throws when the id is unknown, and assigns this item's repository to the loaded
            /// object whether or not it already had one.
            /// </summary>
            public Estoques.ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null)
                        return itemDeEstoque;

                    if (!idItemDeEstoque.HasValue)
                        return null;

                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque.Value);

                    if (itemDeEstoque == null)
                        throw new Exception($"Item de estoque {idItemDeEstoque} não encontrado!");

                    itemDeEstoque.Repositorio = repositorio;
                    return itemDeEstoque;
                }
            }

            /// <summary>
            /// Required link with no null-id shortcut: whatever idUnidadeDeMedida holds goes to the
            /// repository, and a missing unit throws. Unlike the stock and fixed-asset getters, it
            /// keeps a repository the loaded unit already has.
            /// </summary>
            public Estoques.UnidadeDeMedidaBO UnidadeDeMedida 
            {
                get
                {
                    if (unidadeDeMedida != null)
                        return unidadeDeMedida;

                    unidadeDeMedida = repositorio.UnidadesDeMedida.ConsultaUnidade(idUnidadeDeMedida);
                    if (unidadeDeMedida == null)
                        throw new Exception($"Unidade de medida {idUnidadeDeMedida} não encontrada!");

                    unidadeDeMedida.Repositorio = unidadeDeMedida.Repositorio ?? repositorio;
                    return unidadeDeMedida;
                }
            }

            /// <summary>
            /// Same load-once pattern as ItemDeEstoque: null id returns null, unknown id throws,
            /// and the loaded object receives this item's repository.
            /// </summary>
            public Imobilizado.ItemDeImobilizadoBO ItemDeImobilizado
            {
                get
                {
                    if (itemDeImobilizado != null)
                        return itemDeImobilizado;

                    if (!idItemDeImobilizado.HasValue)
                        return null;

                    itemDeImobilizado = repositorio.ItensDoImobilizado.Consulta(idItemDeImobilizado.Value);

                    if (itemDeImobilizado == null)
                        throw new Exception($"Item de imobilizado {idItemDeImobilizado} não encontrado!");

                    itemDeImobilizado.Repositorio = repositorio;
                    return itemDeImobilizado;
                }
            }

            /// <summary>
            /// Handler subscribed by AdicionaItem. When the parent raises a change named Id, the
            /// new Id is copied, e.g. once the parent gets Id 57 each subscribed item's
            /// IdRequisicaoDeCompra becomes 57; a Repositorio change copies the repository, and any
            /// other property name is ignored.
            /// </summary>
            public void RequisicaoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id": IdRequisicaoDeCompra = (sender as RequisicaoDeCompraBO).Id; break;
                    case "Repositorio": repositorio = (sender as RequisicaoDeCompraBO).Repositorio; break;
                }
            }
        }

        #endregion
    }
}
