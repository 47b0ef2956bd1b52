/*
 * Holds one client's integration origin. It stores the client id and the server, port, database,
 * user, password and linked-server names, three numeric settings, due-date settings, default
 * accounts, cost centers, business unit, contractual discounts and two flags. Each setter returns
 * early on an equal value, stores the field, and then reports the change through AoModificar with
 * a JsonLabels key. A derived value, Cliente or TipoDeEntrada, is reported by the setter it
 * depends on. Cliente is loaded lazily from Repositorio and cached until IdCliente changes.
 */
using System;
using System.Diagnostics;
using Constants.Enums;
using Constants.VO;
using Domain.Financeiro;
using Domain.Frotas;
using Infra;


namespace Domain.Compras
{
    /// <summary>
    /// Origem em que as informações deste cliente estão armazenadas
    /// </summary>
    public class OrigemDeIntegracaoBO : BasicBO
    {

        /// <summary>
        /// Read by Cliente to query the repository. Only the IdCliente setter writes it, which
        /// keeps the cached client matched to it.
        /// </summary>
        private int idCliente;
        public int IdCliente
        {
            // Returns the stored id even when Cliente has not yet been loaded for it.
            get { return idCliente; }
            set
            {
                if (this.idCliente == value) return;
                // The cached client belongs to the previous id. Clearing it before the notices
                // makes the next read of Cliente load the client for the new id instead of
                // returning the old one. PropertyChanged.Fody raises them right after idCliente is
                // stored, so the clear comes before the store.
                this.cliente = null;
                this.idCliente = value;
                // Cliente is reported as well because its next read loads a different client.
                this.AoModificar(JsonLabels.Cliente);
                this.AoModificar(JsonLabels.IdCliente);
            }
        }

        /// <summary>
        /// Cache for Cliente. Null means nothing is loaded yet for the current id.
        /// </summary>
        private ClienteFornecedorBO cliente;


        public ClienteFornecedorBO Cliente
        {
            get
            {
                // A cached client is returned without touching the repository.
                if (cliente != null) return cliente;
                // Without a repository there is nothing to load from, so the read fails instead of
                // returning null.
                if (Repositorio == null) throw new Exception("Repositório não encontrado!");
                cliente = Repositorio.ClientesFornecedores.Consulta(idCliente);
                // A missing client throws and leaves the cache null, so the next read queries
                // again.
                if (cliente == null) throw new Exception($"Cliente {idCliente} não encontrado!");
                // The loaded client keeps its own repository if it has one. Otherwise it gets this
                // object's repository, so its own lazy reads have one to use.
                cliente.Repositorio = cliente.Repositorio ?? Repositorio;
                return cliente;
            }
        }

        /// <summary>
        /// DebuggerBrowsable Never hides this backing field, like the others below, from debugger
        /// variable windows. The public property is still shown, so each value appears once.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoServidor;
        public string NomeDoServidor
        {
            get { return nomeDoServidor; }
            set
            {
                // String == compares values ordinally and accepts null on either side, so
                // assigning null over null reports nothing.
                if (nomeDoServidor == value) return;
                nomeDoServidor = value;
                this.AoModificar(JsonLabels.NomeDoServidor);
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int porta;
        public int Porta
        {
            get { return porta; }
            set
            {
                // Stays 0 until assigned, and any int is stored as given.
                if (porta == value) return;
                porta = value;
                this.AoModificar(JsonLabels.Porta);
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoBancoDeDados;
        public string NomeDoBancoDeDados
        {
            get { return nomeDoBancoDeDados; }
            set
            {
                // An empty string is a value distinct from null, so switching between the two
                // reports a change.
                if (nomeDoBancoDeDados == value) return;
                nomeDoBancoDeDados = value;
                this.AoModificar(JsonLabels.NomeDoBancoDeDados);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoUsuario;
        public string NomeDoUsuario
        {
            get { return nomeDoUsuario; }
            set
            {
                if (nomeDoUsuario == value) return;
                nomeDoUsuario = value;
                this.AoModificar(JsonLabels.NomeDoUsuario);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string senha;
        public string Senha
        {
            get { return senha; }
            set
            {
                if (senha == value) return;
                senha = value;
                this.AoModificar(JsonLabels.Senha);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoLinkedServer;
        public string NomeDoLinkedServer
        {
            get { return nomeDoLinkedServer; }
            set
            {
                if (nomeDoLinkedServer == value) return;
                nomeDoLinkedServer = value;
                this.AoModificar(JsonLabels.NomeDoLinkedServer);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeOrdensDeServico;
        public int NumeroDeOrdensDeServico
        {
            get { return numeroDeOrdensDeServico; }
            set
            {
                // An equal-value guard on ints: assigning 10 over 10 reports nothing.
                if (numeroDeOrdensDeServico == value) return;
                numeroDeOrdensDeServico = value;
                this.AoModificar(JsonLabels.NumeroDeOrdensDeServico);
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeOrcamentos;
        public int NumeroDeOrcamentos
        {
            get { return numeroDeOrcamentos; }
            set
            {
                // Like NumeroDeOrdensDeServico, any int is kept, including 0 and negatives.
                if (numeroDeOrcamentos == value) return;
                numeroDeOrcamentos = value;
                this.AoModificar(JsonLabels.NumeroDeOrcamentos);
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeTaxasAdm;
        public int NumeroDeTaxasAdm
        {
            get { return numeroDeTaxasAdm; }
            set
            {
                if (numeroDeTaxasAdm == value) return;
                numeroDeTaxasAdm = value;
                this.AoModificar(JsonLabels.NumeroDeTaxasAdm);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int diasVencimentoFaturas;
        public int DiasVencimentoFaturas
        {
            get { return diasVencimentoFaturas; }
            set
            {
                if (diasVencimentoFaturas == value) return;
                diasVencimentoFaturas = value;
                this.AoModificar(JsonLabels.DiasVencimentoFaturas);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string metodoDeCalculoVencimentoFaturas;
        public string MetodoDeCalculoVencimentoFaturas
        {
            get { return metodoDeCalculoVencimentoFaturas; }
            set
            {
                // Free text with no list of allowed names checked here, and a change of case alone
                // counts as a change.
                if (metodoDeCalculoVencimentoFaturas == value) return;
                metodoDeCalculoVencimentoFaturas = value;
                this.AoModificar(JsonLabels.MetodoDeCalculoVencimentoFaturas);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idContaDebito;
        public int? IdContaDebito
        {
            get { return idContaDebito; }
            set
            {
                // Uses lifted int? equality: null over null and 5 over 5 report nothing, while
                // null to 5 or 5 to null reports a change.
                if (idContaDebito == value) return;
                idContaDebito = value;
                this.AoModificar(JsonLabels.IdContaDebito);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idContaCreditoFornecedores;
        public int? IdContaCreditoFornecedores
        {
            get { return idContaCreditoFornecedores; }
            set
            {
                // Set and reported on its own label, independently of IdContaCreditoRebates.
                if (idContaCreditoFornecedores == value) return;
                idContaCreditoFornecedores = value;
                this.AoModificar(JsonLabels.IdContaCreditoFornecedores);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idContaCreditoRebates;
        public int? IdContaCreditoRebates
        {
            get { return idContaCreditoRebates; }
            set
            {
                if (idContaCreditoRebates == value) return;
                idContaCreditoRebates = value;
                this.AoModificar(JsonLabels.IdContaCreditoRebates);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idCentroDeCustos;
        public int? IdCentroDeCustos
        {
            get { return idCentroDeCustos; }
            set
            {
                if (idCentroDeCustos == value) return;
                idCentroDeCustos = value;
                this.AoModificar(JsonLabels.IdCentroDeCustos);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidadeDeNegocio;
        public int? IdUnidadeDeNegocio
        {
            get { return idUnidadeDeNegocio; }
            set
            {
                // Null is a valid state, and assigning null over an id reports a change like any
                // other value.
                if (idUnidadeDeNegocio == value) return;
                idUnidadeDeNegocio = value;
                this.AoModificar(JsonLabels.IdUnidadeDeNegocio);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idContaDebitoValorNaoReembolsavel;
        public int? IdContaDebitoValorNaoReembolsavel
        {
            get { return idContaDebitoValorNaoReembolsavel; }
            set
            {
                // Set and reported on its own, independently of
                // IdCentroDeCustoValorNaoReembolsavel below.
                if (idContaDebitoValorNaoReembolsavel == value) return;
                idContaDebitoValorNaoReembolsavel = value;
                this.AoModificar(JsonLabels.IdContaDebitoValorNaoReembolsavel);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idCentroDeCustoValorNaoReembolsavel;
        public int? IdCentroDeCustoValorNaoReembolsavel
        {
            get { return idCentroDeCustoValorNaoReembolsavel; }
            set
            {
                if (idCentroDeCustoValorNaoReembolsavel == value) return;
                idCentroDeCustoValorNaoReembolsavel = value;
                this.AoModificar(JsonLabels.IdCentroDeCustoValorNaoReembolsavel);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idTipoDeEntrada;
        public int? IdTipoDeEntrada
        {
            get { return idTipoDeEntrada; }
            set
            {
                if (idTipoDeEntrada == value) return;
                idTipoDeEntrada = value;
                // TipoDeEntrada is derived from this id, so its notice goes out alongside the id's
                // own.
                this.AoModificar(JsonLabels.TipoDeEntrada);
                this.AoModificar(JsonLabels.IdTipoDeEntrada);
            }
        }

        /// <summary>
        /// ?? binds tighter than ?:, so a null id and an id for which TipoDeEntradaVO.Tipo returns
        /// null both fall back to CompraGestaoDeFrotas. A null id never reaches the Tipo call.
        /// </summary>
        public TipoDeEntradaVO TipoDeEntrada => IdTipoDeEntrada.HasValue 
            ? TipoDeEntradaVO.Tipo(IdTipoDeEntrada.Value) 
            ?? TipoDeEntradaVO.CompraGestaoDeFrotas
            : TipoDeEntradaVO.CompraGestaoDeFrotas;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal descontoContratualPecas;
        public decimal DescontoContratualPecas
        {
            get { return descontoContratualPecas; }
            set
            {
                // Decimal == compares values, so 1.0 and 1.00 are equal and a change of scale
                // alone reports nothing.
                if (descontoContratualPecas == value) return;
                descontoContratualPecas = value;
                this.AoModificar(JsonLabels.DescontoContratualPecas);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal descontoContratualServicos;
        public decimal DescontoContratualServicos
        {
            get { return descontoContratualServicos; }
            set
            {
                // The same scale rule as DescontoContratualPecas applies: 5 followed by 5.00
                // reports nothing.
                if (descontoContratualServicos == value) return;
                descontoContratualServicos = value;
                this.AoModificar(JsonLabels.DescontoContratualServicos);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isNotificarFornecedores;
        public bool IsNotificarFornecedores
        {
            get { return isNotificarFornecedores; }
            set
            {
                // Defaults to false, and a notice goes out only when the flag flips.
                if (isNotificarFornecedores == value) return;
                isNotificarFornecedores = value;
                this.AoModificar(JsonLabels.IsNotificarFornecedores);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isNomearXmlComChaveDeAcesso;
        public bool IsNomearXmlComChaveDeAcesso
        {
            get
            {
                return isNomearXmlComChaveDeAcesso;
            }
            set
            {      
                // The same guard as the other flag: true over true returns before storing or
                // reporting.
                if (isNomearXmlComChaveDeAcesso == value)
                    return;

                isNomearXmlComChaveDeAcesso = value;
                this.AoModificar(JsonLabels.IsNomearXmlComChaveDeAcesso);
            }
        }        
    }
}
