/*
 * Assembles the fleet integration settings into one DTO. It combines flags, intervals, recipients
 * and ids read from DORNEVO_* system parameters through ParametroDeSistemaRepository, the names of
 * the stock items and e-mail account those ids point at, and the list of integration origins. Each
 * name lookup and the origins list are separate queries, run while the DTO is built.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The fleet-system (DORNEVO) integration settings: the DORNEVO_* system parameters and the
    /// clients' origins.
    /// </summary>
    public class ParametrosDeIntegracaoFrotasReader : BasicReader
    {
        /// <summary>
        /// Nothing is cached, so every call reads the parameters and tables again.
        /// </summary>
        public ParametrosDeIntegracaoFrotasDTO ConsultaParametros()
        {
            // A new repository is created on each call, and every value is read from it by
            // parameter name.
            var parametros = new ParametroDeSistemaRepository();
            // The three ids are kept as nullable ints and used both as DTO fields and as keys for
            // the name lookups.
            var idPecas = parametros.ValorDeParametroAsNulableInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS");
            var idServicos = parametros.ValorDeParametroAsNulableInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS");
            var idContaDeEmail = parametros.ValorDeParametroAsNulableInt("DORNEVO_ID_CONTA_DE_EMAIL");

            // Each name is the first match for its id, or null when no row has that id, so a
            // parameter pointing at an absent row leaves the id set and the name null.
            return new ParametrosDeIntegracaoFrotasDTO
            {
                IdItemDeEstoquePecas = idPecas,
                NomeDoItemDeEstoquePecas = Db.GetTable<ItemDeEstoqueEntity>().Where(i => i.Id == idPecas).Select(i => i.Nome).FirstOrDefault(),
                IdItemDeEstoqueServicos = idServicos,
                NomeDoItemDeEstoqueServicos = Db.GetTable<ItemDeEstoqueEntity>().Where(i => i.Id == idServicos).Select(i => i.Nome).FirstOrDefault(),
                LeituraAtiva = parametros.ValorDeParametroAsBool("DORNEVO_LEITURA_ATIVA"),
                IntervaloEntreLeituras = parametros.ValorDeParametroAsInt("DORNEVO_INTERVALO_ENTRE_LEITURAS"),
                NotificacaoAtiva = parametros.ValorDeParametroAsBool("DORNEVO_NOTIFICACAO_ATIVA"),
                IdContaDeEmail = idContaDeEmail,
                NomeDaContaDeEmail = Db.GetTable<ContaDeEmailEntity>().Where(c => c.Id == idContaDeEmail).Select(c => c.Descricao).FirstOrDefault(),
                EmailsANotificar = parametros.ValorDeParametro("DORNEVO_EMAILS_A_NOTIFICAR"),
                RetornoFornecedoresAtivo = parametros.ValorDeParametroAsBool("DORNEVO_RETORNO_FORNECEDORES_ATIVO"),
                IntervaloEntreRetornosFornecedores = parametros.ValorDeParametroAsInt("DORNEVO_INTERVALO_ENTRE_RETORNOS_FORNECEDORES"),
                RetornoClientesAtivo = parametros.ValorDeParametroAsBool("DORNEVO_RETORNO_CLIENTES_ATIVO"),
                IntervaloEntreRetornosClientes = parametros.ValorDeParametroAsInt("DORNEVO_INTERVALO_ENTRE_RETORNOS_CLIENTES"),
                Origens = (from o in Db.GetTable<OrigemDeIntegracaoEntity>()
                           orderby o.Id
                           select new ParametrosDeIntegracaoFrotasDTO.Origem
                           {
                               // This is the same field-for-field copy of each origin as in
                               // OrigemDeIntegracaoReader.ListaOrigens, ordered by id, so both
                               // need the same change when an origin field is added.
                               Id = o.Id,
                               IdCliente = o.IdCliente,
                               NomeDoServidor = o.NomeDoServidor,
                               Porta = o.Porta,
                               NomeDoBancoDeDados = o.NomeDoBancoDeDados,
                               NomeDoUsuario = o.NomeDoUsuario,
                               Senha = o.Senha,
                               DiasVencimentoFaturas = o.DiasVencimentoFaturas,
                               MetodoDeCalculoVencimentoFaturas = o.MetodoDeCalculoVencimentoFaturas,
                               IdContaDebito = o.IdContaDebito,
                               IdContaCreditoFornecedores = o.IdContaCreditoFornecedores,
                               IdContaCreditoRebates = o.IdContaCreditoRebates,
                               IdCentroDeCustos = o.IdCentroDeCustos,
                               IdUnidadeDeNegocio = o.IdUnidadeDeNegocio,
                               IdContaDebitoValorNaoReembolsavel = o.IdContaDebitoValorNaoReembolsavel,
                               IdCentroDeCustoValorNaoReembolsavel = o.IdCentroDeCustoValorNaoReembolsavel,
                               DescontoContratualPecas = o.DescontoContratualPecas,
                               DescontoContratualServicos = o.DescontoContratualServicos,
                               IsNotificarFornecedores = o.IsNotificarFornecedores,
                               IsNomearXmlComChaveDeAcesso = o.IsNomearXmlComChaveDeAcesso,
                               NumeroDeOrdensDeServico = o.NumeroDeOrdensDeServico,
                               NumeroDeOrcamentos = o.NumeroDeOrcamentos,
                               NumeroDeTaxasAdm = o.NumeroDeTaxasAdm
                           }).ToList()
            };
        }
    }
}
