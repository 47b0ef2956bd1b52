/*
 * Builds display rows for farms, resolving the company and business-unit names and showing the
 * active flag as Sim or Não. It also switches a farm's active flag between 1 and 0.
 */
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using System.Linq;

namespace BusinessObjects.manager
{
    public class FazendasManager
    {
        public FazendasDTO.FazendaDTO ConsultaFazendaDTO(int idFazenda) 
        {
            var retorno = new FazendasDTO.FazendaDTO();

            var fazenda = new FazendaDAO().Consulta(idFazenda);
            var empresa = new EmpresaRepository().ConsultaEmpresa(fazenda.IdEmpresa);
            var unidade = new UnidadeDeNegocioReader().ConsultaUnidade(fazenda.IdUnidadeDeNegocio);

            retorno.IdFazenda = fazenda.Id;
            retorno.NomeDaEmpresa = empresa.Nome;
            retorno.NomeDaUnidade = unidade.Nome;
            retorno.NomeDaFazenda = fazenda.Nome;
            retorno.InscricaoEstadual = fazenda.InscricaoEstadual;
            retorno.Ativa = fazenda.Ativa == 1 ? "Sim" : "Não";

            return retorno;
        }

        /// <summary>
        /// The rows of every farm, built as ConsultaFazendaDTO builds one.
        /// </summary>
        public FazendasDTO ListaFazendasDTO()
        {
            // Each listed farm is loaded again by id, and its company and unit are looked up one
            // at a time, so a single list call makes several reads per farm.
            return new FazendasDTO { Fazendas = new FazendaDAO().Lista().Select(f => ConsultaFazendaDTO(f.Id)).ToList() };
        }

        /// <summary>
        /// Ativa and Desativa both load the farm, set only the flag and save the whole entity.
        /// </summary>
        public void Ativa(int idFazenda)
        {
            var fazenda = new FazendaDAO().Consulta(idFazenda);
            fazenda.Ativa = 1;
            new FazendaDAO().Salva(fazenda);
        }

        public void Desativa(int idFazenda)
        {
            var fazenda = new FazendaDAO().Consulta(idFazenda);
            fazenda.Ativa = 0;
            new FazendaDAO().Salva(fazenda);
        }
    }
}
