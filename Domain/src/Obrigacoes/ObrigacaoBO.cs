/*
 * Models an obligation with its scheduling, notice and weekend settings plus a list of linked
 * clients, each an ObrigacaoBO.ClienteVinculado business object. Setters store and report a value
 * through AtualizaPropriedade only when it changes, and changing Periodicidade also reports the
 * values derived from it, which map the period name to a step in days or months. Linked clients
 * are attached through AdicionaClienteVinculado, which copies the obligation's Id and repository
 * into them and subscribes them to its PropertyChanged event so later changes to Id or Repositorio
 * flow down; the Remove methods undo that subscription.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Domain.Obrigacoes
{
    public class ObrigacaoBO : BasicBO
    {
        /// <summary>
        /// Link between an obligation and one client, with an optional per-client day, start month
        /// and year, user and e-mail; it keeps IdObrigacao and its repository in step with the
        /// owning ObrigacaoBO through ObrigacaoChanged.
        /// </summary>
        public class ClienteVinculado : BasicBO
        {
            private int idObrigacao;

            private int idCliente;

            /// <summary>
            /// These nullable fields let a link leave a value unset; their setters use lifted
            /// comparison, so going from null to a number, or back, counts as a change.
            /// </summary>
            private int? idUsuario;

            private int? dia;

            private int? mesInicial;

            private int? anoInicial;

            private string email;

            public int IdObrigacao { get { return idObrigacao; } set { if (idObrigacao != value) { idObrigacao = value; AtualizaPropriedade(PropertyNames.IdObrigacao); } } }
            public int IdCliente { get { return idCliente; } set { if (idCliente != value) { idCliente = value; AtualizaPropriedade(PropertyNames.IdCliente); } } }
            public int? IdUsuario { get { return idUsuario; } set { if (idUsuario != value) { idUsuario = value; AtualizaPropriedade(PropertyNames.IdUsuario); } } }
            public int? Dia { get { return dia; } set { if (dia != value) { dia = value; AtualizaPropriedade(PropertyNames.Dia); } } }
            public int? MesInicial { get { return mesInicial; } set { if (mesInicial != value) { mesInicial = value; AtualizaPropriedade(PropertyNames.MesInicial); } } }
            public int? AnoInicial { get { return anoInicial; } set { if (anoInicial != value) { anoInicial = value; AtualizaPropriedade(PropertyNames.AnoInicial); } } }
            public string Email { get { return email; } set { if (email != value) { email = value; AtualizaPropriedade(PropertyNames.Email); } } }

            /// <summary>
            /// Handler subscribed to the owner's PropertyChanged by AdicionaClienteVinculado; it
            /// acts only on the names "Id" and "Repositorio", ignores all others, and expects the
            /// sender to be an ObrigacaoBO because the cast result is used without a check.
            /// </summary>
            public void ObrigacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdObrigacao = (sender as ObrigacaoBO).Id;
                        break;

                    case "Repositorio":
                        // Writes the inherited field directly, so the link follows the obligation
                        // whenever the obligation reports a Repositorio change after the link was
                        // added.
                        repositorio = (sender as ObrigacaoBO).Repositorio;
                        break;
                }
            }
        }
        
        private string nome;

        private bool recorrente;

        private string periodicidade;

        private bool diaUtil;

        private int dia;

        private int mesInicial;

        private int anoInicial;

        private bool anteciparDiasNaoUteis;

        private bool documentoObrigatorio;

        private string observacao;

        private bool ativo;

        private string tipo;

        private bool prazoPorCliente;

        private bool avisarCliente;

        private bool avisarUsuario;

        private int diasPrimeiroAviso;

        private int diasSegundoAviso;

        private bool avisarClienteAposVencimento;

        private bool avisarUsuarioAposVencimento;

        private bool isIncluirSabados;

        private bool isIncluirDomingos;

        public string Nome { get { return nome; } set { if (nome != value) { nome = value; AtualizaPropriedade(PropertyNames.Nome); } } }
        public bool Recorrente { get { return recorrente; } set { if (recorrente != value) { recorrente = value; AtualizaPropriedade(PropertyNames.Recorrente); } } }
        /// <summary>
        /// Besides its own name, a period change reports the five derived properties, since each is
        /// computed from Periodicidade on read and has no field of its own to update.
        /// </summary>
        public string Periodicidade { get { return periodicidade; } set { if (periodicidade != value) { periodicidade = value; AtualizaPropriedade(PropertyNames.IsDiaria); AtualizaPropriedade(PropertyNames.IsIncrementoDiario); AtualizaPropriedade(PropertyNames.IsIncrementoMensal); AtualizaPropriedade(PropertyNames.IncrementoDiario); AtualizaPropriedade(PropertyNames.IncrementoMensal); AtualizaPropriedade(PropertyNames.Periodicidade); } } }
        public bool DiaUtil { get { return diaUtil; } set { if (diaUtil != value) { diaUtil = value; AtualizaPropriedade(PropertyNames.DiaUtil); } } }
        public int Dia { get { return dia; } set { if (dia != value) { dia = value; AtualizaPropriedade(PropertyNames.Dia); } } }
        public int MesInicial { get { return mesInicial; } set { if (mesInicial != value) { mesInicial = value; AtualizaPropriedade(PropertyNames.MesInicial); } } }
        public int AnoInicial { get { return anoInicial; } set { if (anoInicial != value) { anoInicial = value; AtualizaPropriedade(PropertyNames.AnoInicial); } } }
        public bool AnteciparDiasNaoUteis { get { return anteciparDiasNaoUteis; } set { if (anteciparDiasNaoUteis != value) { anteciparDiasNaoUteis = value; AtualizaPropriedade(PropertyNames.AnteciparDiasNaoUteis); } } }
        public bool DocumentoObrigatorio { get { return documentoObrigatorio; } set { if (documentoObrigatorio != value) { documentoObrigatorio = value; AtualizaPropriedade(PropertyNames.DocumentoObrigatorio); } } }
        public string Observacao { get { return observacao; } set { if (observacao != value) { observacao = value; AtualizaPropriedade(PropertyNames.Observacao); } } }
        public bool Ativo { get { return ativo; } set { if (ativo != value) { ativo = value; AtualizaPropriedade(PropertyNames.Ativo); } } }
        public string Tipo { get { return tipo; } set { if (tipo != value) { tipo = value; AtualizaPropriedade(PropertyNames.Tipo); } } }
        public bool PrazoPorCliente { get { return prazoPorCliente; } set { if (prazoPorCliente != value) { prazoPorCliente = value; AtualizaPropriedade(PropertyNames.PrazoPorCliente); } } }
        public bool AvisarCliente { get { return avisarCliente; } set { if (avisarCliente != value) { avisarCliente = value; AtualizaPropriedade(PropertyNames.AvisarCliente); } } }
        public bool AvisarUsuario { get { return avisarUsuario; } set { if (avisarUsuario != value) { avisarUsuario = value; AtualizaPropriedade(PropertyNames.AvisarUsuario); } } }
        public int DiasPrimeiroAviso { get { return diasPrimeiroAviso; } set { if (diasPrimeiroAviso != value) { diasPrimeiroAviso = value; AtualizaPropriedade(PropertyNames.DiasPrimeiroAviso); } } }
        public int DiasSegundoAviso { get { return diasSegundoAviso; } set { if (diasSegundoAviso != value) { diasSegundoAviso = value; AtualizaPropriedade(PropertyNames.DiasSegundoAviso); } } }
        public bool AvisarClienteAposVencimento { get { return avisarClienteAposVencimento; } set { if (avisarClienteAposVencimento != value) { avisarClienteAposVencimento = value; AtualizaPropriedade(PropertyNames.AvisarClienteAposVencimento); } } }
        public bool AvisarUsuarioAposVencimento { get { return avisarUsuarioAposVencimento; } set { if (avisarUsuarioAposVencimento != value) { avisarUsuarioAposVencimento = value; AtualizaPropriedade(PropertyNames.AvisarUsuarioAposVencimento); } } }
        public bool IsIncluirSabados { get { return isIncluirSabados; } set { if (isIncluirSabados != value) { isIncluirSabados = value; AtualizaPropriedade(PropertyNames.IsIncluirSabados); } } }
        public bool IsIncluirDomingos { get { return isIncluirDomingos; } set { if (isIncluirDomingos != value) { isIncluirDomingos = value; AtualizaPropriedade(PropertyNames.IsIncluirDomingos); } } }

        /// <summary>
        /// True only for the exact text "Diária"; the comparison is ordinal, so other casing or a
        /// missing accent gives false.
        /// </summary>
        public bool IsDiaria
        {
            get
            {
                return (Periodicidade == "Diária");
            }
        }

        /// <summary>
        /// Membership in the constant set of day-stepped periods; IsIncrementoMensal does the same
        /// against the month-stepped set, and a period in neither set makes both false.
        /// </summary>
        public bool IsIncrementoDiario
        {
            get
            {
                return (Constants.Constants.PeriodicidadeDeObrigacao.PeriodicidadesDeIncrementoDiario.Contains(Periodicidade));
            }
        }

        public bool IsIncrementoMensal
        {
            get
            {
                return (Constants.Constants.PeriodicidadeDeObrigacao.PeriodicidadesDeIncrementoMensal.Contains(Periodicidade));
            }
        }

        /// <summary>
        /// Step in days: "Semanal" gives 7, while "Diária" and any other value, including null,
        /// give 1.
        /// </summary>
        public int IncrementoDiario
        {
            get
            {
                switch (Periodicidade)
                {
                    case "Diária":
                        return 1;

                    case "Semanal":
                        return 7;

                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// Step in months, e.g. "Bimestral" gives 2 and "Semestral" gives 6; any unlisted value,
        /// including null or a day-stepped period such as "Semanal", falls back to 12, the same as
        /// "Anual".
        /// </summary>
        public int IncrementoMensal
        {
            get
            {
                switch (Periodicidade)
                {
                    case "Mensal":
                        return 1;

                    case "Bimestral":
                        return 2;

                    case "Trimestral":
                        return 3;

                    case "Semestral":
                        return 6;

                    case "Anual":
                        return 12;

                    default:
                        return 12;
                }
            }
        }

        /// <summary>
        /// Copies the current Id and repository into the link before subscribing, so the link is
        /// correct at once and then follows later changes through ObrigacaoChanged. Adding the same
        /// link twice subscribes it twice and lists it twice.
        /// </summary>
        public void AdicionaClienteVinculado(ClienteVinculado clienteVinculado)
        {
            clienteVinculado.IdObrigacao = this.Id;
            clienteVinculado.Repositorio = this.repositorio;
            this.PropertyChanged += clienteVinculado.ObrigacaoChanged;
            ClientesVinculados.Add(clienteVinculado);
        }

        public void AdicionaClientesVinculados(IEnumerable<ClienteVinculado> clientesVinculados)
        {
            foreach (var clienteVinculado in clientesVinculados)
                this.AdicionaClienteVinculado(clienteVinculado);
        }

        /// <summary>
        /// Unsubscribes one handler and removes the first matching entry; a link that was never
        /// added is simply not found, and its IdObrigacao is left as it was.
        /// </summary>
        public void RemoveClienteVinculado(ClienteVinculado clienteVinculado)
        {
            this.PropertyChanged -= clienteVinculado.ObrigacaoChanged;
            ClientesVinculados.Remove(clienteVinculado);
        }

        /// <summary>
        /// The argument must not be ClientesVinculados itself, because each removal changes that
        /// list while the loop is still reading it.
        /// </summary>
        public void RemoveClientesVinculados(IEnumerable<ClienteVinculado> clientesVinculados)
        {
            foreach (ClienteVinculado clienteVinculado in clientesVinculados)
                this.RemoveClienteVinculado(clienteVinculado);
        }

        /// <summary>
        /// Unsubscribes every listed link before clearing the list, so the removed links stop
        /// receiving the obligation's changes, though the IdObrigacao each one copied stays set.
        /// </summary>
        public void RemoveClientesVinculados()
        {
            foreach (var clienteVinculado in ClientesVinculados)
                this.PropertyChanged -= clienteVinculado.ObrigacaoChanged;

            ClientesVinculados.Clear();
        }

        /// <summary>
        /// The list itself is open for changes; an item added to it or removed from it directly
        /// skips the id, repository and subscription handling done by the Adiciona and Remove
        /// methods.
        /// </summary>
        public List<ClienteVinculado> ClientesVinculados { get; } = new List<ClienteVinculado>();

    }
}
