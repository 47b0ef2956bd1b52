/*
 * Holds a cost centre's fields and fills them either from a DTO or from a livestock location. It
 * loads its business unit from the repository on first read and caches it. Any assignment to
 * IdUnidade drops that cache, so the next read queries the unit again.
 */
using DataTransfer.DTO;

namespace Domain.ContabilidadeGerencial
{
    /// <summary> Cost centre of a business unit (IdUnidade). </summary>
    public class CentroDeCustoBO : BasicBO
    {
        private int? idUnidade;
        /// <summary>
        /// Cached result of UnidadeDeNegocio; the IdUnidade setter resets it to null.
        /// </summary>
        private UnidadeDeNegocioBO unidadeDeNegocio;

        public string Nome { get; set; }
        public string Tipo { get; set; }
        public bool Ativo { get; set; }
        /// <summary>
        /// Assigning even the same value clears the cached unit, so each Atualiza call forces a
        /// fresh query on the next read.
        /// </summary>
        public int? IdUnidade { get { return idUnidade; } set { idUnidade = value; unidadeDeNegocio = null; notify(nameof(IdUnidade)); } }
        public int? IdUnidadeDeMedida { get; set; }
        public decimal? Capacidade { get; set; }
        public decimal? QuantidadeProduzida { get; set; }
        public string Origem { get; set; }
        public int? IdOrigem { get; set; }
        public int? IdEmpresa { get; set; }
        public int? IdItemDeEstoque { get; set; }
        public int? IdLavoura { get; set; }
        public string Periodo { get; set; }

        /// <summary>
        /// Copies every data field but leaves Id and TimeStamp untouched.
        /// </summary>
        public void Atualiza(CentroDeCustoDTO dto)
        {
            Nome = dto.Nome;
            Tipo = dto.Tipo;
            Ativo = dto.Ativo;
            IdUnidade = dto.IdUnidade;
            IdUnidadeDeMedida = dto.IdUnidadeDeMedida;
            Capacidade = dto.Capacidade;
            QuantidadeProduzida = dto.QuantidadeProduzida;
            Origem = dto.Origem;
            IdOrigem = dto.IdOrigem;
            IdEmpresa = dto.IdEmpresa;
            IdItemDeEstoque = dto.IdItemDeEstoque;
            IdLavoura = dto.IdLavoura;
            Periodo = dto.Periodo;
        }

        /// <summary>
        /// The productive cost centre of a livestock location, found again by its origin
        /// ("Local de pecuária") and the location's Id, so local.Id must already be set.
        /// </summary>
        public void Atualiza(Domain.Pecuaria.LocalDePecuariaBO local)
        {
            // QuantidadeProduzida, IdLavoura and Periodo are not set here, so they keep whatever
            // values they already had.
            Nome = local.Nome;
            Tipo = "Produtivo";
            Ativo = local.Ativo;
            IdUnidade = local.IdUnidadeDeNegocio;
            IdUnidadeDeMedida = local.IdUnidadeDeMedidaDaCapacidade;
            Capacidade = local.Capacidade;
            Origem = "Local de pecuária";
            IdOrigem = local.Id;
            IdEmpresa = local.IdEmpresa;
            IdItemDeEstoque = local.IdItemDeEstoque;
        }

        public UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                // Queries only when nothing is cached, a repository is attached and IdUnidade has
                // a value; otherwise it returns the cache or null. A null query result is not
                // cached, so each read queries again.
                if (unidadeDeNegocio == null && repositorio != null && IdUnidade.HasValue)
                    unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(IdUnidade.Value);
                return unidadeDeNegocio;
            }
        }
    }
}
