using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.IRPF;

namespace DataAccess.Cache
{
    /// <summary>
    /// The lists of one database kept between requests. A list is dropped by setting it to null
    /// once its data changed, and reloaded by whoever needs it next. Each list has a version that
    /// counts its changes, so that clients holding a copy can tell whether it is still current
    /// (ListaCacheInfos).
    /// </summary>
    public class CacheContext
    {
        private readonly ConcurrentDictionary<string, object> listas = new ConcurrentDictionary<string, object>();
        private readonly ConcurrentDictionary<string, long> versoes = new ConcurrentDictionary<string, long>();

        private T obtem<T>([CallerMemberName] string nome = null) where T : class
        {
            object lista;
            return listas.TryGetValue(nome, out lista) ? (T)lista : null;
        }

        private void define(object lista, [CallerMemberName] string nome = null)
        {
            listas[nome] = lista;
            versoes.AddOrUpdate(nome, 1, (n, versao) => versao + 1);
        }

        public List<AnoAgricolaBO> AnosAgricolas { get { return obtem<List<AnoAgricolaBO>>(); } set { define(value); } }

        public List<ClienteFornecedorBO> ClientesFornecedores { get { return obtem<List<ClienteFornecedorBO>>(); } set { define(value); } }

        public List<ContaContabilBO> ContasContabeis { get { return obtem<List<ContaContabilBO>>(); } set { define(value); } }

        public List<ContaCorrenteBO> ContasCorrentes { get { return obtem<List<ContaCorrenteBO>>(); } set { define(value); } }

        public List<ContaIRPFBO> ContasIRPF { get { return obtem<List<ContaIRPFBO>>(); } set { define(value); } }

        public List<EmpresaBO> Empresas { get { return obtem<List<EmpresaBO>>(); } set { define(value); } }

        public List<GrupoDeEstoqueBO> GruposDeEstoque { get { return obtem<List<GrupoDeEstoqueBO>>(); } set { define(value); } }

        public List<ItemDeEstoqueBO> ItensDeEstoque { get { return obtem<List<ItemDeEstoqueBO>>(); } set { define(value); } }

        public List<LocalDeArmazenagemBO> LocaisDeArmazenagem { get { return obtem<List<LocalDeArmazenagemBO>>(); } set { define(value); } }

        public List<MunicipioBO> Municipios { get { return obtem<List<MunicipioBO>>(); } set { define(value); } }

        public List<ParametroDeSistemaBO> ParametrosDeSistema { get { return obtem<List<ParametroDeSistemaBO>>(); } set { define(value); } }

        public List<UnidadeDaFederacaoBO> UnidadesDaFederacao { get { return obtem<List<UnidadeDaFederacaoBO>>(); } set { define(value); } }

        public List<UnidadeDeMedidaBO> UnidadesDeMedida { get { return obtem<List<UnidadeDeMedidaBO>>(); } set { define(value); } }

        public List<UnidadeDeNegocioBO> UnidadesDeNegocio { get { return obtem<List<UnidadeDeNegocioBO>>(); } set { define(value); } }

        /// <summary>
        /// The version of each named list (0 for a list never set).
        /// </summary>
        public List<CacheInfoDTO> ListaCacheInfos(IEnumerable<string> cacheNames)
        {
            return cacheNames.Select(nome =>
            {
                long versao;
                versoes.TryGetValue(nome, out versao);
                return new CacheInfoDTO { Nome = nome, Versao = versao };
            }).ToList();
        }
    }
}
